// Stand-in for UnityEngine.Physics, Rigidbody, Collider, BoxCollider, SphereCollider, Collision and
// RaycastHit (Unity engine), plain: a Rigidbody that is not kinematic falls with Physics.gravity and
// moves its transform by its velocity each physics step; colliders overlap by their world bounds in
// x and y only; there is no collision response. When a collider with a Rigidbody starts to overlap
// another, both sides get OnTriggerEnter(Collider) if either is a trigger, else OnCollisionEnter(Collision)
// (which needs a Rigidbody that is not kinematic, as in Unity), and the matching Exit when they part.
// Raycast hits the nearest enabled collider the ray crosses (x and y inside, nearest along the ray).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    // What a side of a collision hears of the other side.
    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; private set; }
        public GameObject gameObject => collider.gameObject;
    }

    public class Rigidbody : Component
    {
        Vector3 pendingAcceleration;
        bool sleeping;

        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public bool freezeRotation;   // rotation is not simulated here

        // Force and Acceleration act over the next physics step; Impulse and VelocityChange at once.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            WakeUp();
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / mass; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        public void WakeUp() { sleeping = false; }

        internal void Step(float dt)
        {
            Vector3 acceleration = pendingAcceleration + (useGravity ? Physics.gravity : Vector3.zero);
            pendingAcceleration = Vector3.zero;
            if (isKinematic || sleeping)
            {
                return;
            }
            velocity = (velocity + acceleration * dt) * Mathf.Max(0f, 1f - drag * dt);
            transform.position = transform.position + velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The Rigidbody on this object or the nearest parent that has one.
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

        // World bounds of the shape; the base is a unit box around the object.
        public virtual Bounds bounds => WorldBox(Vector3.zero, Vector3.one);

        // A local box (center, size) in world space: the box around its corners.
        protected Bounds WorldBox(Vector3 center, Vector3 size)
        {
            var box = new Bounds(transform.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f);
                box.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
            }
            return box;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => WorldBox(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        // As in Unity, the sphere scales by the largest axis of the object's scale.
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = Physics.LossyScale(transform);
                float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, 2f * r, 2f * r));
            }
        }
    }

    public static class Physics
    {
        // Pairs in contact (lower instance id first), and whether each is a trigger contact.
        static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            contacts = new Dictionary<(Collider, Collider), bool>();
        }

        internal static Vector3 LossyScale(Transform t)
        {
            Vector3 scale = Vector3.one;
            for (; t != null; t = t.parent)
            {
                scale = Vector3.Scale(scale, t.localScale);
            }
            return scale;
        }

        static bool Live(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        // Enabled colliders on active objects of the scene.
        static List<Collider> LiveColliders() => Object.FindObjectsOfType(typeof(Collider)).OfType<Collider>().Where(Live).ToList();

        // One physics step: bodies move, then contacts begin and end.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)).OfType<Rigidbody>())
            {
                body.Step(dt);
            }
            List<Collider> colliders = LiveColliders();
            colliders.Sort((p, q) => p.GetInstanceID().CompareTo(q.GetInstanceID()));
            Rigidbody[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            Bounds[] boxes = colliders.Select(c => c.bounds).ToArray();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    Bounds p = boxes[i], q = boxes[j];
                    bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
                    bool moving = (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
                    if (ra != rb && (trigger || moving)
                        && p.min.x <= q.max.x && p.max.x >= q.min.x && p.min.y <= q.max.y && p.max.y >= q.min.y)
                    {
                        now[(colliders[i], colliders[j])] = trigger;
                    }
                }
            }
            var before = contacts;
            contacts = now;
            foreach (var pair in before)
            {
                if (!now.ContainsKey(pair.Key) && Live(pair.Key.Item1) && Live(pair.Key.Item2))
                {
                    Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, pair.Value ? "OnTriggerExit" : "OnCollisionExit");
                }
            }
            foreach (var pair in now)
            {
                bool known = before.TryGetValue(pair.Key, out bool wasTrigger) && wasTrigger == pair.Value;
                if (!known && Live(pair.Key.Item1) && Live(pair.Key.Item2))
                {
                    Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, pair.Value ? "OnTriggerEnter" : "OnCollisionEnter");
                }
            }
        }

        // Each side hears of the other: on its collider's object and, if elsewhere, its Rigidbody's object.
        static void Notify(Collider a, Collider b, bool trigger, string message)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                object argument = trigger ? (object)other : new Collision(other);
                Messages.Send(self.gameObject, message, argument);
                Rigidbody body = self.attachedRigidbody;
                if (body != null && body.gameObject != self.gameObject)
                {
                    Messages.Send(body.gameObject, message, argument);
                }
            }
        }

        // The ray goes through each collider's bounds in z; it hits where it enters them if x and y are
        // inside there; the nearest hit wins.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity)
        {
            hitInfo = default(RaycastHit);
            Vector3 o = ray.origin, d = ray.direction;
            bool found = false;
            foreach (Collider c in d.z == 0f ? new List<Collider>() : LiveColliders())
            {
                Bounds b = c.bounds;
                float t0 = (b.min.z - o.z) / d.z, t1 = (b.max.z - o.z) / d.z;
                float enter = Mathf.Max(0f, Mathf.Min(t0, t1));
                Vector3 p = o + d * enter;
                if (Mathf.Max(t0, t1) >= 0f && enter <= distance && (!found || enter < hitInfo.distance)
                    && p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y)
                {
                    hitInfo = new RaycastHit { collider = c, point = p, distance = enter };
                    found = true;
                }
            }
            return found;
        }
    }
}
