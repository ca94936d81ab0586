// Stand-in for the Unity engine: Collider, the base of the shapes (world bounds from the transform).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return WorldBounds(); } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return RayTest(ray.origin, ray.direction, distance, out hitInfo);
        }

        // A shape without its own (a mesh): the transform's box.
        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.position, Abs(transform.lossyScale));
        }

        // True for spheres, which test as spheres; everything else tests as its bounds.
        internal virtual bool IsSphere(out Vector3 center, out float radius)
        {
            center = Vector3.zero;
            radius = 0f;
            return false;
        }

        // A ray that starts inside the shape does not hit it, as in Unity.
        internal bool RayTest(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 dir = direction.normalized;
            Vector3 center;
            float radius, distance;
            Vector3 normal;
            if (IsSphere(out center, out radius))
            {
                Vector3 toOrigin = origin - center;
                float b = Vector3.Dot(toOrigin, dir);
                float c = toOrigin.sqrMagnitude - radius * radius;
                if (c <= 0f || b > 0f || b * b - c < 0f)
                {
                    return false;
                }
                distance = -b - Mathf.Sqrt(b * b - c);
                normal = (origin + dir * distance - center).normalized;
            }
            else
            {
                Bounds box = WorldBounds();
                // Boxes, capsules and meshes are tested as their axis-aligned world bounds, so a
                // rotated shape can be hit or missed where Unity's oriented shape would not be.
                if (box.Contains(origin) || !box.RayEntry(origin, dir, out distance, out normal))
                {
                    return false;
                }
            }
            if (distance > maxDistance)
            {
                return false;
            }
            hit.point = origin + dir * distance;
            hit.normal = normal;
            hit.distance = distance;
            hit.m_Collider = this;
            return true;
        }

        // Shape against shape: sphere with sphere, sphere with box, box with box.
        internal bool Overlaps(Collider other)
        {
            Vector3 c1, c2;
            float r1, r2;
            bool sphere1 = IsSphere(out c1, out r1);
            bool sphere2 = other.IsSphere(out c2, out r2);
            if (sphere1 && sphere2)
            {
                return (c1 - c2).sqrMagnitude <= (r1 + r2) * (r1 + r2);
            }
            if (sphere1)
            {
                return (other.WorldBounds().ClosestPoint(c1) - c1).sqrMagnitude <= r1 * r1;
            }
            if (sphere2)
            {
                return (WorldBounds().ClosestPoint(c2) - c2).sqrMagnitude <= r2 * r2;
            }
            return WorldBounds().Intersects(other.WorldBounds());
        }

        internal static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }
    }
}
