// Stand-in for the Unity engine: Renderer, which keeps its materials and draws nothing.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material sharedMaterial { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, Collider.Abs(transform.lossyScale)); } }

        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.m_Owner != this)
                {
                    Material copy = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    copy.m_Owner = this;
                    sharedMaterial = copy;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
            }
        }

        public Material[] materials
        {
            get { return new Material[] { material }; }
            set { sharedMaterial = value.Length > 0 ? value[0] : null; }
        }
    }
}
