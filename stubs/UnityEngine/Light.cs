// Stand-in for the Unity engine: Light, which keeps its settings and lights nothing.
using System;

namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        private Color m_Color = Color.white;
        private float m_Intensity = 1f;
        private float m_Range = 10f;

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
        public float range { get { return m_Range; } set { m_Range = value; } }
    }
}
