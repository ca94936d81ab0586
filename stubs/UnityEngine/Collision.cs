// Stand-in for the Unity engine: Collision, what OnCollisionEnter/Stay/Exit receive.
using System;

namespace UnityEngine
{
    public class Collision
    {
        private Collider m_Collider;
        private ContactPoint[] m_Contacts;
        private Vector3 m_RelativeVelocity;

        // What self's side sees of touching other: one contact in the middle of the overlap,
        // its normal pointing from other toward self along the axis of least overlap (none on exit).
        internal Collision(Collider self, Collider other, bool touching)
        {
            m_Collider = other;
            m_Contacts = new ContactPoint[0];
            if (!touching)
            {
                return;
            }
            // The overlap comes from axis-aligned bounds even for spheres and capsules, so the
            // contact sits inside the box overlap rather than on the curved surface as in Unity.
            Bounds a = self.bounds, b = other.bounds;
            Vector3 lo = Vector3.Max(a.min, b.min), hi = Vector3.Min(a.max, b.max);
            Vector3 overlap = hi - lo;
            int axis = 0;
            for (int i = 1; i < 3; i++)
            {
                if (overlap[i] < overlap[axis])
                {
                    axis = i;
                }
            }
            Vector3 normal = Vector3.zero;
            normal[axis] = a.center[axis] >= b.center[axis] ? 1f : -1f;
            ContactPoint contact = new ContactPoint();
            contact.m_Point = (lo + hi) * 0.5f;
            contact.m_Normal = normal;
            contact.m_ThisCollider = self;
            contact.m_OtherCollider = other;
            m_Contacts = new ContactPoint[] { contact };
            m_RelativeVelocity = Velocity(self) - Velocity(other);
        }

        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider.attachedRigidbody; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : m_Collider.transform; } }
        public GameObject gameObject { get { return transform.gameObject; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
        public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }

        private static Vector3 Velocity(Collider c)
        {
            CharacterController controller = c as CharacterController;
            if (controller != null)
            {
                return controller.velocity;
            }
            Rigidbody body = c.attachedRigidbody;
            return body != null ? body.velocity : Vector3.zero;
        }
    }
}
