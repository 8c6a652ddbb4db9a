// Stand-in for Unity's 2D physics: bodies move by their velocity (no gravity); new contacts send
// OnCollisionEnter2D / OnTriggerEnter2D, lasting trigger contacts OnTriggerStay2D; a dynamic body
// is pushed out along the shallower axis and its velocity reflected on that axis, on every step
// that it overlaps a solid collider. A frame moves in steps of at most MaxStep, so no body passes
// a collider within one frame. Rotation is ignored. Two dynamic bodies pass through each other
// (the game's axes share one layer).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        /// <summary>Half extents of the shape's box.</summary>
        internal virtual Vector2 Half => Vector2.zero;
        internal virtual float Radius => -1f;
        internal Rigidbody2D body => gameObject.GetComponent<Rigidbody2D>();

        internal bool Holds(Vector2 p)
        {
            Vector2 c = Center;
            if (Radius >= 0) return (p - c).magnitude <= Radius;
            return Math.Abs(p.x - c.x) <= Half.x && Math.Abs(p.y - c.y) <= Half.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Half { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }

    /// <summary>Stands for a box of the size the host gives it.</summary>
    public class PolygonCollider2D : BoxCollider2D { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override Vector2 Half => new Vector2(Radius, Radius);
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint2D[] contacts;
    }

    public struct Ray2D
    {
        public Vector2 origin, direction;
        public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics2D
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { colliders.Clear(); ClearContacts(); }
        internal static void ClearContacts() { touching.Clear(); }

        static bool Live(Collider2D c) => c.enabled && c.gameObject.activeInHierarchy && !c.destroyed;

        /// <summary>A zero direction tests the point: every collider holding it, topmost first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            var hits = new List<RaycastHit2D>();
            // The direction is never read: only colliders that hold the origin are hit, in reverse
            // order of registration, unlike Unity, which casts along the direction and sorts hits
            // by distance.
            for (int i = colliders.Count - 1; i >= 0; i--)
                if (Live(colliders[i]) && colliders[i].Holds(origin))
                    hits.Add(new RaycastHit2D { collider = colliders[i], point = origin });
            return hits.ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hits = RaycastAll(origin, direction);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 ca = a.Center, cb = b.Center;
            if (a.Radius >= 0 && b.Radius >= 0) return (ca - cb).magnitude < a.Radius + b.Radius;
            if (a.Radius >= 0 || b.Radius >= 0)
            {
                Collider2D circle = a.Radius >= 0 ? a : b, box = circle == a ? b : a;
                Vector2 cc = circle.Center, bc = box.Center, h = box.Half;
                var nearest = new Vector2(Math.Clamp(cc.x, bc.x - h.x, bc.x + h.x), Math.Clamp(cc.y, bc.y - h.y, bc.y + h.y));
                return (nearest - cc).magnitude < circle.Radius;
            }
            return Math.Abs(ca.x - cb.x) < a.Half.x + b.Half.x && Math.Abs(ca.y - cb.y) < a.Half.y + b.Half.y;
        }

        /// <summary>The farthest a body moves between two contact checks.</summary>
        const float MaxStep = 0.25f;

        internal static void Step()
        {
            var moving = colliders.FindAll(c => c.body != null && !c.body.isKinematic && c.gameObject.activeInHierarchy && c.gameObject.GetComponent<Collider2D>() == c);
            float farthest = 0;
            foreach (var col in moving) farthest = Math.Max(farthest, col.body.velocity.magnitude * Time.deltaTime);
            int steps = Math.Max(1, (int)Math.Ceiling(farthest / MaxStep));
            var before = touching;
            for (int s = 1; s <= steps; s++)
            {
                // Physics runs once per frame on deltaTime, split into equal sub-steps, unlike
                // Unity's fixed timestep; at speed 10 and deltaTime 0.1 the farthest move is 1, so
                // there are 4 steps of 0.025 s.
                float dt = Time.deltaTime / steps;
                foreach (var col in moving)
                    if (col.gameObject.activeInHierarchy)
                        col.transform.position = col.transform.position + (Vector3)(col.body.velocity * dt);
                Contacts(before, s == steps);
            }
        }

        /// <summary>Sends the new contacts (and, on the frame's last step, the lasting trigger ones)
        /// and pushes dynamic bodies out of solid colliders.</summary>
        static void Contacts(HashSet<(Collider2D, Collider2D)> before, bool last)
        {
            var live = colliders.FindAll(Live);
            var bodies = live.ConvertAll(c => c.body);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null) continue;
                    if (ra != null && rb != null && !ra.isKinematic && !rb.isKinematic) continue;
                    if (!Live(a) || !Live(b) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger)
                    {
                        // No exit or collision-stay messages are ever sent here, unlike Unity,
                        // which also sends OnTriggerExit2D, OnCollisionStay2D and
                        // OnCollisionExit2D.
                        string message = !touching.Contains((a, b)) ? "OnTriggerEnter2D" : last && before.Contains((a, b)) ? "OnTriggerStay2D" : null;
                        if (message == null) continue;
                        Engine.SendToObject(a.gameObject, message, b);
                        Engine.SendToObject(b.gameObject, message, a);
                        continue;
                    }
                    Vector2 point = Bounce(a, b, ra, rb);
                    if (touching.Contains((a, b))) continue;
                    var contacts = new[] { new ContactPoint2D { point = point } };
                    Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = contacts });
                    Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = contacts });
                }
            touching = now;
        }

        /// <summary>Pushes the dynamic body out of the other shape; returns a point in the overlap.</summary>
        static Vector2 Bounce(Collider2D a, Collider2D b, Rigidbody2D ra, Rigidbody2D rb)
        {
            // Circles are treated as their bounding boxes here, so pushing out and contact points
            // are worked out as for two boxes.
            Vector2 ca = a.Center, cb = b.Center, ha = a.Half, hb = b.Half;
            float minX = Math.Max(ca.x - ha.x, cb.x - hb.x), maxX = Math.Min(ca.x + ha.x, cb.x + hb.x);
            float minY = Math.Max(ca.y - ha.y, cb.y - hb.y), maxY = Math.Min(ca.y + ha.y, cb.y + hb.y);
            var point = new Vector2((minX + maxX) / 2, (minY + maxY) / 2);

            Collider2D mover = ra != null && !ra.isKinematic ? a : rb != null && !rb.isKinematic ? b : null;
            if (mover == null) return point;
            Rigidbody2D body = mover.body;
            Collider2D other = mover == a ? b : a;
            Vector2 d = mover.Center - other.Center;
            // How far the mover must go, along each axis, to clear the other shape.
            float depthX = mover.Half.x + other.Half.x - Math.Abs(d.x), depthY = mover.Half.y + other.Half.y - Math.Abs(d.y);
            Vector3 pos = mover.transform.position;
            Vector2 v = body.velocity;
            if (depthX < depthY)
            {
                float sign = d.x >= 0 ? 1 : -1;
                mover.transform.position = new Vector3(pos.x + sign * depthX, pos.y, pos.z);
                // The velocity on that axis is reversed at full speed, unlike Unity's default
                // material, whose zero bounciness stops the body along the contact normal.
                if (v.x * sign < 0) v.x = -v.x;
            }
            else
            {
                float sign = d.y >= 0 ? 1 : -1;
                mover.transform.position = new Vector3(pos.x, pos.y + sign * depthY, pos.z);
                if (v.y * sign < 0) v.y = -v.y;
            }
            body.velocity = v;
            return point;
        }
    }
}
