// Stand-in for Unity's UnityEngine.Physics2D, RaycastHit2D and Collision2D (the engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Contacts between axis-aligned collider bounds; a dynamic body is pushed out of solid colliders.
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            var r = new List<Collider2D>();
            foreach (var c in Engine.AllComponents())
                if (c is Collider2D col && col.enabled && col.gameObject.activeInHierarchy) r.Add(col);
            return r;
        }

        static bool Overlap(Bounds a, Bounds b)
            => a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;

        static bool IsDynamic(Rigidbody2D rb) => rb != null && rb.simulated && rb.bodyType == RigidbodyType2D.Dynamic;

        internal static void Simulate(float dt)
        {
            var cols = Colliders();
            var bodies = cols.ConvertAll(c => c.attachedRigidbody);
            var boxes = cols.ConvertAll(c => c.bounds);
            var now = new HashSet<(Collider2D, Collider2D)>();
            var events = new List<(Collider2D a, Collider2D b, string kind)>();
            // No layer collision matrix is checked, so colliders on any two layers can touch;
            // Unity skips layer pairs that Physics2D.IgnoreLayerCollision has turned off.
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !IsDynamic(ra) && !IsDynamic(rb)) continue;
                    if (!Overlap(boxes[i], boxes[j])) continue;
                    if (!trigger) { Resolve(boxes[i], ra, boxes[j], rb); boxes[i] = a.bounds; boxes[j] = b.bounds; }
                    var key = contacts.Contains((b, a)) ? (b, a) : (a, b);
                    now.Add(key);
                    events.Add((key.Item1, key.Item2, (trigger ? "OnTrigger" : "OnCollision") + (contacts.Contains(key) ? "Stay2D" : "Enter2D")));
                }
            foreach (var key in contacts)
                if (!now.Contains(key))
                    events.Add((key.Item1, key.Item2, (key.Item1.isTrigger || key.Item2.isTrigger ? "OnTrigger" : "OnCollision") + "Exit2D"));
            contacts = now;
            foreach (var e in events)
            {
                Send(e.a, e.b, e.kind);
                Send(e.b, e.a, e.kind);
            }
        }

        static void Send(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed || self.gameObject == null) return;
            object arg = message.StartsWith("OnTrigger") ? other : new Collision2D(self, other);
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject)
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        // Pushes the dynamic body (both halfway if both are dynamic) out along the axis of smaller overlap.
        static void Resolve(Bounds ba, Rigidbody2D ra, Bounds bb, Rigidbody2D rb)
        {
            float ox = Math.Min(ba.max.x, bb.max.x) - Math.Max(ba.min.x, bb.min.x);
            float oy = Math.Min(ba.max.y, bb.max.y) - Math.Max(ba.min.y, bb.min.y);
            bool alongX = ox < oy;
            float sign = (alongX ? ba.center.x - bb.center.x : ba.center.y - bb.center.y) >= 0f ? 1f : -1f;
            float depth = alongX ? ox : oy;
            bool da = IsDynamic(ra), db = IsDynamic(rb);
            float share = da && db ? 0.5f : 1f;
            if (da) Push(ra, alongX, sign * depth * share);
            if (db) Push(rb, alongX, -sign * depth * share);
        }

        static void Push(Rigidbody2D rb, bool alongX, float d)
        {
            Vector3 p = rb.transform.position;
            if (alongX) { p.x += d; if (rb.velocity.x * d < 0f) rb.velocity.x = 0f; }
            else { p.y += d; if (rb.velocity.y * d < 0f) rb.velocity.y = 0f; }
            rb.transform.position = p;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D();
            Vector2 d = direction.normalized;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // Hits are tested against each collider's axis-aligned bounds, not its real shape
                // as in Unity, so a circle or a rotated box is struck at its enclosing box.
                Bounds b = c.bounds;
                float tmin = 0f, tmax = distance;
                int axisHit = -1;
                for (int k = 0; k < 2; k++)
                {
                    float o = origin[k], v = d[k], lo = b.min[k], hi = b.max[k];
                    if (Math.Abs(v) < 1e-8f) { if (o < lo || o > hi) { tmin = float.PositiveInfinity; break; } continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin) { tmin = t1; axisHit = k; }
                    tmax = Math.Min(tmax, t2);
                }
                if (tmin > tmax || float.IsInfinity(tmin) || (best.collider != null && tmin >= best.distance)) continue;
                Vector2 n = Vector2.zero;
                if (axisHit >= 0) n[axisHit] = -Math.Sign(d[axisHit]);
                best = new RaycastHit2D { collider = c, distance = tmin, point = origin + d * tmin, normal = n, fraction = float.IsInfinity(distance) ? 0f : tmin / distance };
            }
            return best;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance, fraction;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        internal Collision2D(Collider2D self, Collider2D other) { otherCollider = self; collider = other; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }
}
