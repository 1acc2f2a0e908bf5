// Stand-in for the Unity engine (UnityEngine): plain physics of rigidbodies, sphere and box colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        internal bool sleeping;

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;

        /// <summary>
        /// Sleep only sets a flag that only WakeUp clears here, while Unity also wakes a sleeping
        /// body when something hits it.
        /// </summary>
        public void Sleep()
        {
            sleeping = true;
        }

        public void WakeUp()
        {
            sleeping = false;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Vector3 center;

        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

        internal Vector3 worldCenter { get { return transform.position + center; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get { Vector3 s = transform.localScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Boxes stay axis-aligned here whatever the rotation, while Unity's BoxCollider turns with
        /// its transform.
        /// </summary>
        internal Vector3 halfSize
        {
            get { Vector3 s = transform.localScale; return new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) / 2; }
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    /// <summary>Moves bodies, then reports pairs of colliders that start to overlap: a trigger on either side
    /// calls OnTriggerEnter on both; else a body meeting a collider without one bounces off it and both get
    /// OnCollisionEnter. Bodies don't meet each other.</summary>
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step(float dt)
        {
            if (dt <= 0)
            {
                return;
            }
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body != null && !body.isKinematic && !body.sleeping)
                {
                    if (body.useGravity)
                    {
                        body.velocity += gravity * dt;
                    }
                    go.transform.position += body.velocity * dt;
                    go.transform.eulerAngles += body.angularVelocity * (dt * 180 / Mathf.PI);
                }
                colliders.AddRange(go.components.OfType<Collider>().Where(c => c.enabled));
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra != null && rb != null) || a.gameObject == b.gameObject)
                    {
                        continue;
                    }
                    // A pair where neither collider has a Rigidbody still gets tested and reported
                    // here, while Unity sends no collision or trigger messages unless one side has
                    // a Rigidbody.
                    if (ra == null)
                    {
                        (a, b, ra) = (b, a, rb);
                    }
                    if (!Overlap(a, b, out Vector3 normal, out float depth))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    bool solid = !a.isTrigger && !b.isTrigger;
                    if (solid && ra != null && !ra.isKinematic)
                    {
                        // Elastic bounce: the body is mirrored out of the surface and its velocity reflected.
                        float into = Vector3.Dot(ra.velocity, normal);
                        // Bounces keep the full speed along the normal here, while Unity's default
                        // physic material has zero bounciness.
                        if (into < 0)
                        {
                            ra.velocity -= normal * (2 * into);
                            a.transform.position += normal * (2 * depth);
                        }
                        else
                        {
                            a.transform.position += normal * depth;
                        }
                    }
                    if (!touching.Contains((a, b)))
                    {
                        // Only enter messages are sent here, while Unity also sends the Stay and
                        // Exit messages for collisions and triggers.
                        Report(a, b, solid);
                    }
                }
            }
            touching = now;
        }

        static void Report(Collider a, Collider b, bool solid)
        {
            if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (solid)
            {
                a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
                b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a });
            }
            else
            {
                a.gameObject.SendMessage("OnTriggerEnter", b);
                if (b.gameObject.activeInHierarchy)
                {
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
            }
        }

        /// <summary>Whether a and b overlap; normal points from b toward a, depth is how far they sink in.</summary>
        static bool Overlap(Collider a, Collider b, out Vector3 normal, out float depth)
        {
            normal = Vector3.up;
            depth = 0;
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                Vector3 d = sa.worldCenter - sb.worldCenter;
                depth = sa.worldRadius + sb.worldRadius - d.magnitude;
                normal = d.magnitude > 1e-6f ? d.normalized : Vector3.up;
                return depth > 0;
            }
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                Vector3 d = ba.worldCenter - bb.worldCenter, h = ba.halfSize + bb.halfSize;
                float px = h.x - Mathf.Abs(d.x), py = h.y - Mathf.Abs(d.y), pz = h.z - Mathf.Abs(d.z);
                if (px <= 0 || py <= 0 || pz <= 0)
                {
                    return false;
                }
                depth = Mathf.Min(px, Mathf.Min(py, pz));
                normal = depth == px ? new Vector3(d.x < 0 ? -1 : 1, 0, 0) : depth == py ? new Vector3(0, d.y < 0 ? -1 : 1, 0) : new Vector3(0, 0, d.z < 0 ? -1 : 1);
                return true;
            }
            bool flip = a is BoxCollider;
            SphereCollider s = (SphereCollider)(flip ? b : a);
            BoxCollider box = (BoxCollider)(flip ? a : b);
            bool hit = SphereBox(s.worldCenter, s.worldRadius, box.worldCenter, box.halfSize, out normal, out depth);
            if (flip)
            {
                normal = -normal;
            }
            return hit;
        }

        static bool SphereBox(Vector3 c, float r, Vector3 bc, Vector3 h, out Vector3 normal, out float depth)
        {
            Vector3 d = c - bc;
            Vector3 q = new Vector3(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y), Mathf.Clamp(d.z, -h.z, h.z));
            Vector3 off = d - q;
            if (off.magnitude > 1e-6f)
            {
                normal = off.normalized;
                depth = r - off.magnitude;
                return depth > 0;
            }
            // The centre is inside the box: push out through the nearest face.
            float px = h.x - Mathf.Abs(d.x), py = h.y - Mathf.Abs(d.y), pz = h.z - Mathf.Abs(d.z);
            float m = Mathf.Min(px, Mathf.Min(py, pz));
            normal = m == px ? new Vector3(d.x < 0 ? -1 : 1, 0, 0) : m == py ? new Vector3(0, d.y < 0 ? -1 : 1, 0) : new Vector3(0, 0, d.z < 0 ? -1 : 1);
            depth = m + r;
            return true;
        }
    }
}
