// Stand-in for the Unity engine: SphereCollider.
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        private float m_Radius = 0.5f;

        public Vector3 center { get; set; }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override Bounds WorldBounds()
        {
            Vector3 c;
            float r;
            IsSphere(out c, out r);
            return new Bounds(c, Vector3.one * (2f * r));
        }

        internal override bool IsSphere(out Vector3 worldCenter, out float worldRadius)
        {
            Vector3 scale = Abs(transform.lossyScale);
            worldCenter = transform.TransformPoint(center);
            worldRadius = m_Radius * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
            return true;
        }
    }
}
