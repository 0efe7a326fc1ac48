// Stand-in for the Unity engine: rigidbodies and sphere colliders. Each fixed step moves the bodies
// and sends trigger and collision messages for pairs that stop (first) or begin to overlap.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public bool detectCollisions = true;
        public float drag;
        public float mass = 1;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal Vector3 Centre => transform.position + transform.rotation * center;

        internal float Radius
        {
            get
            {
                Vector3 s = transform.localScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        /// <summary>The impulse that this object gives the other to part them.</summary>
        public Vector3 impulse;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        static IEnumerable<SphereCollider> Colliders() =>
            Object.FindObjectsOfType<SphereCollider>().Where(c => c.enabled && c.GetComponent<Rigidbody>()?.detectCollisions != false);

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
                if (!rb.isKinematic)
                {
                    if (rb.useGravity)
                        rb.velocity += gravity * dt;
                    rb.velocity *= Mathf.Max(0, 1 - rb.drag * dt);
                    // Bodies that meet are never pushed apart or bounced here; Unity's solver
                    // resolves the contact.
                    rb.position += rb.velocity * dt;
                }
            SphereCollider[] all = Colliders().ToArray();
            HashSet<(SphereCollider, SphereCollider)> now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    SphereCollider a = all[i], b = all[j];
                    // Pairs are found with no Rigidbody on either side, where Unity sends these
                    // messages only when at least one of the two has one.
                    if (a.gameObject != b.gameObject && (a.Centre - b.Centre).sqrMagnitude < (a.Radius + b.Radius) * (a.Radius + b.Radius))
                        now.Add((a, b));
                }
            // Only trigger exits are sent: OnTriggerStay, OnCollisionStay and OnCollisionExit
            // never arrive, though Unity sends them.
            foreach ((SphereCollider a, SphereCollider b) in touching.Where(p => !now.Contains(p)).ToList())
                if ((a.isTrigger || b.isTrigger) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Send(a.gameObject, "OnTriggerExit", b);
                    Send(b.gameObject, "OnTriggerExit", a);
                }
            foreach ((SphereCollider a, SphereCollider b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                if (!a || !b || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                    continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTriggerEnter", b);
                    Send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Send(a.gameObject, "OnCollisionEnter", Hit(a, b, 1));
                    Send(b.gameObject, "OnCollisionEnter", Hit(b, a, -1));
                }
            }
            touching = now;
        }

        static void Send(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                b.Send(message, argument);
        }

        /// <summary>The collision as `self` sees it: the normal points from the other object to it
        /// (along x, one way for each, when their centres meet).</summary>
        static Collision Hit(SphereCollider self, SphereCollider other, float side)
        {
            Vector3 normal = self.Centre == other.Centre ? Vector3.right * side : (self.Centre - other.Centre).normalized;
            Vector3 relative = (self.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero) - (other.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero);
            float depth = self.Radius + other.Radius - (self.Centre - other.Centre).magnitude;
            float mass = self.GetComponent<Rigidbody>()?.mass ?? 1;
            return new Collision
            {
                gameObject = other.gameObject,
                impulse = -normal * mass * (Mathf.Max(0, -Vector3.Dot(relative, normal)) + depth / Time.fixedDeltaTime),
                contacts = new[] { new ContactPoint { point = other.Centre + normal * other.Radius, normal = normal } },
            };
        }

        /// <summary>The nearest collider that the ray enters within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (SphereCollider c in Colliders())
            {
                Vector3 m = origin - c.Centre;
                float b = Vector3.Dot(m, d), disc = b * b - (m.sqrMagnitude - c.Radius * c.Radius);
                if (m.sqrMagnitude <= c.Radius * c.Radius || disc < 0)
                    continue;
                float t = -b - Mathf.Sqrt(disc);
                if (t >= 0 && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, point = origin + d * t };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
