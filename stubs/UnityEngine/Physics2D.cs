// Stand-in for Unity's 2D physics: axis-aligned boxes, bodies integrated each fixed step, push-out
// from solid boxes, trigger and collision messages, and ray casts. Plain; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public sealed class Rigidbody2D : Component
    {
        internal Vector2 force;
        internal float torque;

        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force)
        {
            // An angular impulse is divided by mass here, unlike Unity, which divides it by the
            // body's rotational inertia.
            if (mode == ForceMode2D.Impulse) angularVelocity += t / mass;
            else torque += t;
        }
    }

    /// <summary>Marks a body held at its place: it turns but does not move.</summary>
    public sealed class HingeJoint2D : Component { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        public override Bounds bounds
        {
            get
            {
                // Rotation is ignored, so a turned box keeps its unrotated extent, unlike Unity,
                // whose bounds enclose the rotated shape.
                Vector3 scale = transform.lossyScale;
                Vector3 center = transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0);
                return new Bounds(center, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0));
            }
        }
    }

    public sealed class Collision2D
    {
        public Collider2D collider;

        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> _triggers = new HashSet<(Collider2D, Collider2D)>();

        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static void Reset()
        {
            gravity = new Vector2(0, -9.81f);
            _contacts.Clear();
            _triggers.Clear();
        }

        static List<Collider2D> ActiveColliders()
        {
            return Object.FindObjectsOfType(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToList();
        }

        /// <summary>All colliders the ray crosses, triggers included, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in ActiveColliders())
            {
                Bounds b = c.bounds;
                float near = 0;
                float far = distance;
                // Near and far are measured in lengths of direction, which is not normalized, so a
                // direction of length 2 doubles the reach and halves the reported distance
                // compared with world units, unlike Unity, which normalizes it.
                if (!Slab(origin.x, direction.x, b.min.x, b.max.x, ref near, ref far)) continue;
                if (!Slab(origin.y, direction.y, b.min.y, b.max.y, ref near, ref far)) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = near });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float origin, float dir, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(dir) < 1e-9f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir;
            float t2 = (max - origin) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;
        }

        internal static void Simulate(float dt)
        {
            List<Collider2D> colliders = ActiveColliders();
            foreach (Rigidbody2D body in Object.FindObjectsOfType(typeof(Rigidbody2D)).Cast<Rigidbody2D>())
            {
                bool hinged = body.GetComponent<HingeJoint2D>() != null;
                body.angularVelocity += body.torque / body.mass * dt;
                if (body.angularVelocity != 0) body.transform.rotation *= Quaternion.Euler(0, 0, body.angularVelocity * dt);
                if (!body.isKinematic && !hinged)
                {
                    body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
                }
                body.force = Vector2.zero;
                body.torque = 0;
                if (!hinged) body.transform.position += (Vector3)(body.velocity * dt);
                if (!body.isKinematic && !hinged) Solve(body, colliders);
            }
            var triggers = new HashSet<(Collider2D, Collider2D)>();
            Dictionary<Collider2D, Rigidbody2D> bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            Dictionary<Collider2D, Bounds> bounds = colliders.ToDictionary(c => c, c => c.bounds);
            foreach (Collider2D a in colliders.Where(c => bodies[c] != null))
            {
                foreach (Collider2D b in colliders)
                {
                    if (a == b || (!a.isTrigger && !b.isTrigger) || bodies[a] == bodies[b]) continue;
                    if (!Overlap(bounds[a], bounds[b])) continue;
                    var pair = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    if (!triggers.Add(pair) || _triggers.Contains(pair)) continue;
                    // Only enter messages exist here, unlike Unity, which also sends stay and exit
                    // messages.
                    Deliver(a, "OnTriggerEnter2D", b);
                    Deliver(b, "OnTriggerEnter2D", a);
                }
            }
            _triggers = triggers;
        }

        /// <summary>Pushes the body out of the solid boxes it overlaps and reports new contacts.</summary>
        static void Solve(Rigidbody2D body, List<Collider2D> colliders)
        {
            foreach (Collider2D own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
            {
                foreach (Collider2D other in colliders)
                {
                    if (other.isTrigger || other.attachedRigidbody == body || other.destroyed) continue;
                    Bounds a = own.bounds;
                    Bounds b = other.bounds;
                    if (!Overlap(a, b))
                    {
                        _contacts.Remove((own, other));
                        continue;
                    }
                    float pushX = a.center.x < b.center.x ? b.min.x - a.max.x : b.max.x - a.min.x;
                    float pushY = a.center.y < b.center.y ? b.min.y - a.max.y : b.max.y - a.min.y;
                    // Pushes out along the axis of smaller overlap and zeroes only the velocity
                    // into the box, with no bounce, friction or push on the other body, unlike
                    // Unity's solver.
                    if (Math.Abs(pushX) < Math.Abs(pushY))
                    {
                        body.transform.position += new Vector3(pushX, 0, 0);
                        if (body.velocity.x * pushX < 0) body.velocity.x = 0;
                    }
                    else
                    {
                        body.transform.position += new Vector3(0, pushY, 0);
                        if (body.velocity.y * pushY < 0) body.velocity.y = 0;
                    }
                    if (!_contacts.Add((own, other))) continue;
                    Deliver(own, "OnCollisionEnter2D", new Collision2D { collider = other });
                    Deliver(other, "OnCollisionEnter2D", new Collision2D { collider = own });
                }
            }
        }

        static void Deliver(Collider2D target, string message, object argument)
        {
            if (!target) return;
            foreach (MonoBehaviour mb in target.gameObject.GetComponents<MonoBehaviour>())
            {
                // Only enabled behaviours on the collider's own object are reached, unlike Unity,
                // which also delivers to disabled behaviours and to the object holding the
                // attached Rigidbody2D.
                if (mb.enabled) Engine.Send(mb, message, argument);
            }
        }
    }
}
