// Stand-in for the Unity engine's 2D physics (UnityEngine.Collider2D, CircleCollider2D, BoxCollider2D, Rigidbody2D,
// Collision2D, Physics2D, RaycastHit2D): trigger and collision messages from overlaps each fixed step, bodies moved by
// their velocity, dynamic bodies pushed out of solid colliders that no dynamic body carries (walls), and ray casts.
// Shapes are circles and axis-aligned boxes; no collision matrix.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The world centre: the offset placed by the transform.</summary>
        internal Vector2 Center
        {
            get { return transform.TransformPoint(offset); }
        }

        /// <summary>Half the world size of the shape's box.</summary>
        internal virtual Vector2 Extents
        {
            get { return Vector2.zero; }
        }

        public Bounds bounds
        {
            get { return new Bounds(Center, (Vector3)Extents * 2f); }
        }

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }

        internal override Vector2 Extents
        {
            get { return new Vector2(WorldRadius, WorldRadius); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 Extents
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y)) * 0.5f;
            }
        }
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public enum RigidbodySleepMode2D
    {
        NeverSleep,
        StartAwake
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float drag;
        public RigidbodySleepMode2D sleepMode = RigidbodySleepMode2D.StartAwake;
    }

    public class Collision2D
    {
        internal Collider2D other;

        public Transform transform
        {
            get { return other.transform; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        internal float distance;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics2D
    {
        /// <summary>Pairs in contact since an earlier step, and whether they touch as triggers.</summary>
        private static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        [ModuleInitializer]
        internal static void Register()
        {
            Host.FixedStep += Step;
            Host.Cleared += contacts.Clear;
        }

        private static List<Collider2D> Live()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider2D col && col.enabled && !col.destroyed) list.Add(col);
                }
            }
            return list;
        }

        /// <summary>One fixed step: moves the bodies, then sends enter/stay/exit for the pairs that touch.</summary>
        private static void Step()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                // No gravity is applied: a body moves only by the velocity it is given, where
                // Unity also pulls Dynamic bodies by Physics2D.gravity times their gravityScale.
                if (body != null && go.activeInHierarchy && body.bodyType != RigidbodyType2D.Static && body.velocity != Vector2.zero)
                {
                    go.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                    if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity *= 1 / (1 + Time.deltaTime * body.drag);
                }
            }
            List<Collider2D> live = Live();
            Separate(live);
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            Rigidbody2D[] bodies = new Rigidbody2D[live.Count];
            for (int i = 0; i < live.Count; i++) bodies[i] = live[i].Body;
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    // Any pair in which at least one collider has a body is tested, whatever the
                    // body types; Unity makes no collision contacts between two Static bodies, nor
                    // between a Kinematic body and a Static or Kinematic one unless full kinematic
                    // contacts are switched on.
                    if (bodies[i] == null && bodies[j] == null || bodies[i] == bodies[j]) continue;
                    if (Overlap(live[i], live[j])) touching.Add((live[i], live[j]));
                }
            }
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> pair in new List<KeyValuePair<(Collider2D, Collider2D), bool>>(contacts))
            {
                if (touching.Contains(pair.Key)) continue;
                contacts.Remove(pair.Key);
                // Exit is sent only for trigger pairs; Unity also sends OnCollisionExit2D when
                // solid colliders part.
                if (pair.Value) Notify(pair.Key, "OnTriggerExit2D");
            }
            foreach ((Collider2D, Collider2D) pair in touching)
            {
                if (pair.Item1.destroyed || pair.Item2.destroyed) continue;
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                if (contacts.ContainsKey(pair))
                {
                    // Stay is sent only for triggers; Unity also sends OnCollisionStay2D each step
                    // while solid colliders touch.
                    if (trigger) Notify(pair, "OnTriggerStay2D");
                    continue;
                }
                contacts[pair] = trigger;
                Notify(pair, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
            }
        }

        /// <summary>Moves each dynamic body's solid colliders out of the solid colliders of static or body-less objects.</summary>
        private static void Separate(List<Collider2D> live)
        {
            foreach (Collider2D a in live)
            {
                Rigidbody2D body = a.Body;
                if (a.isTrigger || body == null || body.bodyType != RigidbodyType2D.Dynamic) continue;
                foreach (Collider2D b in live)
                {
                    Rigidbody2D other = b.Body;
                    if (b.isTrigger || other != null && other.bodyType == RigidbodyType2D.Dynamic || !Overlap(a, b)) continue;
                    // Only the position is moved and the velocity into the wall is kept, so the
                    // body presses in again on the next step, where Unity's solver takes away the
                    // velocity along the contact normal.
                    body.transform.position += (Vector3)Push(a, b);
                }
            }
        }

        /// <summary>The shortest move that takes a out of b.</summary>
        private static Vector2 Push(Collider2D a, Collider2D b)
        {
            Vector2 d = a.Center - b.Center;
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                float r = ca.WorldRadius + cb.WorldRadius;
                return d == Vector2.zero ? new Vector2(r, 0f) : d.normalized * (r - d.magnitude);
            }
            if (a is CircleCollider2D circle)
            {
                Vector2 e = b.Extents;
                Vector2 closest = new Vector2(Mathf.Clamp(d.x, -e.x, e.x), Mathf.Clamp(d.y, -e.y, e.y));
                Vector2 out_ = d - closest;
                if (out_ != Vector2.zero) return out_.normalized * (circle.WorldRadius - out_.magnitude);
            }
            Vector2 sum = a.Extents + b.Extents;
            float x = sum.x - Math.Abs(d.x);
            float y = sum.y - Math.Abs(d.y);
            return x < y ? new Vector2(d.x < 0 ? -x : x, 0f) : new Vector2(0f, d.y < 0 ? -y : y);
        }

        private static void Notify((Collider2D a, Collider2D b) pair, string message)
        {
            bool collision = message == "OnCollisionEnter2D";
            // The Collision2D carries only the other collider, where Unity's also holds contact
            // points and relative velocity.
            Send(pair.a, collision ? new Collision2D { other = pair.b } : (object)pair.b, message);
            Send(pair.b, collision ? new Collision2D { other = pair.a } : (object)pair.a, message);
        }

        /// <summary>Calls the message on every MonoBehaviour of the collider's object and of its body's object.</summary>
        private static void Send(Collider2D to, object other, string message)
        {
            GameObject go = to.gameObjectValue;
            if (go.destroyed) return;
            Send(go, other, message);
            Rigidbody2D body = to.Body;
            if (body != null && body.gameObject != go) Send(body.gameObject, other, message);
        }

        private static void Send(GameObject go, object other, string message)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed) Host.Send(c, message, other);
            }
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                float r = ca.WorldRadius + cb.WorldRadius;
                return (ca.Center - cb.Center).sqrMagnitude < r * r;
            }
            if (a is CircleCollider2D circle) return CircleBox(circle, b);
            if (b is CircleCollider2D circle2) return CircleBox(circle2, a);
            Vector2 d = a.Center - b.Center;
            Vector2 e = a.Extents + b.Extents;
            return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y;
        }

        private static bool CircleBox(CircleCollider2D circle, Collider2D box)
        {
            Vector2 c = circle.Center;
            Vector2 center = box.Center;
            Vector2 e = box.Extents;
            Vector2 closest = new Vector2(Mathf.Clamp(c.x, center.x - e.x, center.x + e.x), Mathf.Clamp(c.y, center.y - e.y, center.y + e.y));
            float r = circle.WorldRadius;
            return (c - closest).sqrMagnitude < r * r;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        /// <summary>Every collider on the masked layers the ray meets, nearest first; a ray starting inside one meets it at once.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float? t = c is CircleCollider2D circle ? RayCircle(origin, dir, circle) : RayBox(origin, dir, c);
                if (t == null || t.Value > distance) continue;
                Vector2 point = origin + dir * t.Value;
                hits.Add(new RaycastHit2D { collider = c, point = point, distance = t.Value, normal = Normal(c, point, dir, t.Value) });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        private static float? RayCircle(Vector2 origin, Vector2 dir, CircleCollider2D circle)
        {
            Vector2 m = origin - circle.Center;
            float r = circle.WorldRadius;
            float c = m.sqrMagnitude - r * r;
            if (c <= 0f) return 0f;
            float b = Vector2.Dot(m, dir);
            float disc = b * b - c;
            if (b > 0f || disc < 0f) return null;
            return -b - (float)Math.Sqrt(disc);
        }

        private static float? RayBox(Vector2 origin, Vector2 dir, Collider2D box)
        {
            Vector2 min = box.Center - box.Extents;
            Vector2 max = box.Center + box.Extents;
            float near = 0f;
            float far = float.PositiveInfinity;
            if (!Slab(origin.x, dir.x, min.x, max.x, ref near, ref far) || !Slab(origin.y, dir.y, min.y, max.y, ref near, ref far)) return null;
            return near;
        }

        private static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d;
            float t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        private static Vector2 Normal(Collider2D c, Vector2 point, Vector2 dir, float t)
        {
            if (t == 0f) return -dir;
            Vector2 d = point - c.Center;
            if (c is CircleCollider2D) return d.normalized;
            Vector2 e = c.Extents;
            float x = e.x > 0f ? Math.Abs(d.x) / e.x : 0f;
            float y = e.y > 0f ? Math.Abs(d.y) / e.y : 0f;
            return x >= y ? new Vector2(Math.Sign(d.x), 0f) : new Vector2(0f, Math.Sign(d.y));
        }
    }
}
