// Stand-in for the Unity engine: Component (a part of a GameObject; shortcuts to its other components).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool awoken;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        internal virtual bool IsEnabled { get { return true; } }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        public bool CompareTag(string tag)
        {
            // This is a plain string comparison, so a tag that is not defined gives false here,
            // while Unity raises an error for it.
            return m_gameObject.tag == tag;
        }

        public T GetComponent<T>() where T : Component
        {
            return m_gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_gameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return m_gameObject.GetComponent(type);
        }

        public Component[] GetComponents(Type type)
        {
            return m_gameObject.GetComponents(type);
        }

        public T[] GetComponents<T>() where T : Component
        {
            return m_gameObject.GetComponents<T>();
        }

        public Component GetComponentInChildren(Type type)
        {
            return m_gameObject.GetComponentInChildren(type);
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return m_gameObject.GetComponentsInChildren(type, includeInactive);
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return m_gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_gameObject.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            m_gameObject.SendMessage(methodName, null, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_gameObject.SendMessageUpwards(methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            m_gameObject.SendMessageUpwards(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_gameObject.BroadcastMessage(methodName, parameter, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            m_gameObject.BroadcastMessage(methodName, null, options);
        }
    }
}
