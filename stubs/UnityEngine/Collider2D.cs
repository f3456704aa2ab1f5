// Stand-in for Unity's 2D colliders (Collider2D, BoxCollider2D, CapsuleCollider2D, PolygonCollider2D); the engine is not available here.
using System;

namespace UnityEngine
{
    // Every collider is its axis-aligned bounding box.
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal abstract Vector2 LocalSize { get; }
        internal virtual Vector2 LocalCenter => offset;
        public Rigidbody2D attachedRigidbody // never adds one (GetComponent on a scene-filled object would)
        { get { for (var t = transform; t != null; t = t.parent) if (t.gameObject.Has(typeof(Rigidbody2D)) is Rigidbody2D r) return r; return null; } }

        public Bounds bounds
        {
            get
            {
                // Rotation is ignored here; Unity's bounds enclose the rotated shape.
                Vector3 s = transform.lossyScale, p = transform.position;
                Vector2 size = LocalSize, c = LocalCenter;
                return new Bounds(new Vector3(p.x + c.x * s.x, p.y + c.y * s.y, p.z),
                    new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }
        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 LocalSize => size;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1f);
        internal override Vector2 LocalSize => size;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points;
        bool Extent(out Vector2 min, out Vector2 max)
        {
            min = max = Vector2.zero;
            if (points == null || points.Length == 0) return false;
            min = max = points[0];
            foreach (var p in points) { min = Vector2.Min(min, p); max = Vector2.Max(max, p); }
            return true;
        }
        internal override Vector2 LocalSize => Extent(out var min, out var max) ? max - min : Vector2.one;
        internal override Vector2 LocalCenter => Extent(out var min, out var max) ? offset + (min + max) / 2f : offset;
    }
}
