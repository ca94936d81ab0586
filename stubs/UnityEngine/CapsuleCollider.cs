// Stand-in for the Unity engine: CapsuleCollider (tested as its axis-aligned bounds).
using System;

namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        private float m_Radius = 0.5f;
        private float m_Height = 2f;
        private int m_Direction = 1;

        public Vector3 center { get; set; }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        internal override Bounds WorldBounds()
        {
            return CapsuleBounds(this, center, m_Radius, m_Height, m_Direction);
        }

        internal static Bounds CapsuleBounds(Collider c, Vector3 center, float radius, float height, int direction)
        {
            Vector3 size = Vector3.one * (2f * radius);
            size[direction] = Mathf.Max(height, 2f * radius);
            // Rotation is ignored and each axis scales alone, while Unity's bounds follow the
            // rotated capsule.
            return new Bounds(c.transform.TransformPoint(center), Abs(Vector3.Scale(size, c.transform.lossyScale)));
        }
    }
}
