// A plain stand-in for the game engine, which cannot be had here: rigid bodies and colliders as
// axis-aligned boxes (turns are left out), their contacts and ray casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float drag;

        // Mass 1: the force changes the velocity over one physics step.
        public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal virtual Vector3 Size { get { return new Vector3(1, 1, 1); } }

        internal Vector3 Min { get { return BoxCenter - BoxExtents; } }
        internal Vector3 Max { get { return BoxCenter + BoxExtents; } }
        internal Vector3 BoxCenter { get { return transform.position + Vector3.Scale(transform.lossyScale, Center); } }
        internal Vector3 BoxExtents
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, Size) / 2;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Size { get { return size; } }
    }

    /// <summary>
    /// A mesh collider here is a unit box scaled by its transform, whatever mesh it has, unlike
    /// Unity, which collides with the shape of the mesh.
    /// </summary>
    public class MeshCollider : Collider { }

    public class Collision
    {
        /// <summary>
        /// Only the other collider is filled in here, while Unity's Collision also gives contact
        /// points, impulse, relative velocity and the other object.
        /// </summary>
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        const float Touch = 1e-4f;
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            // With no mask given, this stub hits every layer, while Unity's overloads use its
            // default raycast layers, which leave out the Ignore Raycast layer.
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, ~0);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, ~0);
        }

        // The nearest enabled collider box on the ray, triggers too, but not one that the ray starts inside.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                float near = 0, far = maxDistance;
                Vector3 min = c.Min, max = c.Max;
                bool inside = true;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = Axis(origin, i), v = Axis(d, i), lo = Axis(min, i), hi = Axis(max, i);
                    inside &= o > lo && o < hi;
                    if (Math.Abs(v) < 1e-8f) { if (o < lo || o > hi) far = -1; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (inside || near > far || near >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { point = origin + d * near, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }

        static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        static Vector3 Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return new Vector3(Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x),
                               Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y),
                               Math.Min(amax.z, bmax.z) - Math.Max(amin.z, bmin.z));
        }

        internal static IEnumerable<Collider> Colliders() { return Engine.Components().OfType<Collider>().Where(c => c.enabled); }

        internal static void Reset() { contacts.Clear(); }

        // One physics step: bodies move and stop at solid colliders, then contacts are sent.
        internal static void Step(float dt)
        {
            List<Collider> colliders = Colliders().ToList();
            Dictionary<Collider, Rigidbody> attached = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            foreach (Rigidbody body in Engine.Components().OfType<Rigidbody>().ToList())
            {
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += Vector3.down * 9.81f * dt;
                body.velocity *= Math.Max(0, 1 - body.drag * dt);
                body.transform.position += body.velocity * dt;
                foreach (Collider own in colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
                    foreach (Collider other in colliders)
                    {
                        if (other.isTrigger || other.gameObject == body.gameObject || attached[other] == body) continue;
                        Vector3 o = Overlap(own, other);
                        if (o.x <= Touch || o.y <= Touch || o.z <= Touch) continue;
                        // Pushed out along the axis of least overlap, and stopped on it.
                        Vector3 away = own.BoxCenter - other.BoxCenter;
                        Vector3 push = o.x <= o.y && o.x <= o.z ? new Vector3(away.x < 0 ? -o.x : o.x, 0, 0)
                                     : o.y <= o.z ? new Vector3(0, away.y < 0 ? -o.y : o.y, 0)
                                     : new Vector3(0, 0, away.z < 0 ? -o.z : o.z);
                        body.transform.position += push;
                        body.velocity = new Vector3(push.x != 0 ? 0 : body.velocity.x, push.y != 0 ? 0 : body.velocity.y, push.z != 0 ? 0 : body.velocity.z);
                    }
            }

            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = attached[a], rb = attached[b];
                    if (a.gameObject == b.gameObject || (ra == null && rb == null) || ra == rb) continue;
                    Vector3 o = Overlap(a, b);
                    if (o.x < -Touch || o.y < -Touch || o.z < -Touch) continue;
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                        Engine.SendToObject(a.gameObject, message, b);
                        Engine.SendToObject(b.gameObject, message, a);
                    }
                    else if (!contacts.Contains((a, b)))
                    {
                        // Only OnCollisionEnter is sent, once for each new pair, and a kinematic
                        // body counts too; Unity also sends OnCollisionStay and OnCollisionExit,
                        // and it gives collision messages only when a non-kinematic body takes
                        // part.
                        Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            // A contact that ends between two colliders still enabled gets OnTriggerExit.
            foreach ((Collider a, Collider b) in contacts)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a != null && b != null && a.enabled && b.enabled)
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerExit", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerExit", a);
                }
            contacts = now;
        }
    }
}
