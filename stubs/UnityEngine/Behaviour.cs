// Stand-in for the Unity engine: Behaviour (a component that can be enabled and disabled).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool started;

        internal override bool IsEnabled { get { return m_enabled; } }

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                if (awoken && !destroyed && gameObject.Live)
                    Host.Message(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }
}
