// Stand-in for the Unity engine: CharacterController (moves by the motion given; always grounded).
using System;

namespace UnityEngine
{
    public class CharacterController : Collider
    {
        private float m_Radius = 0.5f;
        private float m_Height = 2f;
        private float m_SlopeLimit = 45f;
        private float m_StepOffset = 0.3f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public Vector3 center { get; set; }
        public float slopeLimit { get { return m_SlopeLimit; } set { m_SlopeLimit = value; } }
        public float stepOffset { get { return m_StepOffset; } set { m_StepOffset = value; } }
        public bool isGrounded { get { return true; } }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            // The full motion is applied straight through any collider and Below is always
            // reported, whereas Unity stops or slides at colliders and reports the sides actually
            // hit.
            transform.position = transform.position + motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            collisionFlags = CollisionFlags.Below;
            return collisionFlags;
        }

        public bool SimpleMove(Vector3 speed)
        {
            Move(speed * Time.deltaTime);
            return true;
        }

        internal override Bounds WorldBounds()
        {
            return CapsuleCollider.CapsuleBounds(this, center, m_Radius, m_Height, 1);
        }
    }
}
