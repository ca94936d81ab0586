// Stand-in for the Unity engine: Physics (ray and sphere queries, and the step that moves
// rigidbodies and reports trigger and collision contacts; no gravity, no collision response).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private class Pair
        {
            public Collider a;
            public Collider b;
            public bool trigger;
        }

        private static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
        private static List<Pair> s_Pairs = new List<Pair>();
        private static List<Pair> s_Ignored = new List<Pair>();

        public static Vector3 gravity { get { return s_Gravity; } set { s_Gravity = value; } }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in LiveColliders())
            {
                RaycastHit hit;
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.RayTest(origin, direction, distance, out hit)
                    && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }

        // As in Unity 3/4, this tests the colliders' bounding boxes.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0
                    && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            s_Ignored.RemoveAll(p => Same(p, collider1, collider2));
            if (ignore)
            {
                Pair pair = new Pair();
                pair.a = collider1;
                pair.b = collider2;
                s_Ignored.Add(pair);
            }
        }

        // Called by the host each frame after FixedUpdate.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody body in (Rigidbody[])Object.FindObjectsOfType(typeof(Rigidbody)))
            {
                if (body != null && body.gameObject.activeInHierarchy)
                {
                    body.Step(dt);
                }
            }

            List<Collider> live = LiveColliders();
            List<Pair> current = new List<Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    // A CharacterController counts as moving here, so its contact with a collider
                    // that has no rigidbody raises OnCollision or OnTrigger messages; Unity
                    // reports a controller's non-trigger hits through OnControllerColliderHit
                    // instead.
                    bool moving = bodyA != null || bodyB != null || a is CharacterController || b is CharacterController;
                    if (moving && (bodyA == null || !ReferenceEquals(bodyA, bodyB))
                        && !s_Ignored.Exists(p => Same(p, a, b)) && a.Overlaps(b))
                    {
                        Pair pair = new Pair();
                        pair.a = a;
                        pair.b = b;
                        pair.trigger = a.isTrigger || b.isTrigger;
                        current.Add(pair);
                    }
                }
            }

            List<Pair> previous = s_Pairs;
            s_Pairs = current;
            foreach (Pair pair in current)
            {
                Send(pair, previous.Exists(p => Same(p, pair.a, pair.b)) ? "Stay" : "Enter");
            }
            foreach (Pair pair in previous)
            {
                if (!current.Exists(p => Same(p, pair.a, pair.b)))
                {
                    Send(pair, "Exit");
                }
            }
        }

        internal static void Reset()
        {
            s_Pairs = new List<Pair>();
            s_Ignored = new List<Pair>();
            s_Gravity = new Vector3(0f, -9.81f, 0f);
        }

        private static List<Collider> LiveColliders()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
            {
                if (c != null && c.enabled && c.gameObject.activeInHierarchy)
                {
                    live.Add(c);
                }
            }
            return live;
        }

        private static bool Same(Pair p, Collider a, Collider b)
        {
            return (ReferenceEquals(p.a, a) && ReferenceEquals(p.b, b)) || (ReferenceEquals(p.a, b) && ReferenceEquals(p.b, a));
        }

        private static void Send(Pair pair, string phase)
        {
            SendTo(pair.a, pair.b, pair.trigger, phase);
            SendTo(pair.b, pair.a, pair.trigger, phase);
        }

        // To self's object, and to its rigidbody's object when that is a parent; a destroyed
        // collider gets nothing.
        private static void SendTo(Collider self, Collider other, bool trigger, string phase)
        {
            if (self == null)
            {
                return;
            }
            List<GameObject> receivers = new List<GameObject>();
            receivers.Add(self.gameObject);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                receivers.Add(body.gameObject);
            }
            object argument = trigger ? (object)other : new Collision(self, other, phase != "Exit");
            foreach (GameObject receiver in receivers)
            {
                receiver.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase, argument, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
