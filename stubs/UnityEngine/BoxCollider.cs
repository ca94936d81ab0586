// Stand-in for the Unity engine: BoxCollider (an axis-aligned box; rotation is ignored).
using System;

namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        private Vector3 m_Size = Vector3.one;

        public Vector3 center { get; set; }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Bounds WorldBounds()
        {
            return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(m_Size, transform.lossyScale)));
        }
    }
}
