// Stand-in for Unity's UnityEngine.Collider2D and its circle, box and capsule shapes (Unity engine): plain world-space shapes for overlaps and queries.
namespace UnityEngine
{
    /// <summary>A 2D shape in world space: the convex hull of the core points, grown by radius.</summary>
    internal struct Shape2D
    {
        public Vector2[] core;
        public float radius;
        public bool IsValid => core != null && core.Length > 0;
    }

    public class Collider2D : Behaviour
    {
        public Collider2D() { }

        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                    t = t.parent;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Shape2D s = GetShape();
                Vector3 pos = transform.position;
                if (!s.IsValid) return new Bounds(pos, Vector3.zero);
                float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                foreach (Vector2 p in s.core)
                {
                    minX = Mathf.Min(minX, p.x); minY = Mathf.Min(minY, p.y);
                    maxX = Mathf.Max(maxX, p.x); maxY = Mathf.Max(maxY, p.y);
                }
                minX -= s.radius; minY -= s.radius; maxX += s.radius; maxY += s.radius;
                return new Bounds(new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, pos.z), new Vector3(maxX - minX, maxY - minY, 0f));
            }
        }

        public bool IsTouching(Collider2D collider)
        {
            if (collider == null) return false;
            // Touching is tested on the shapes as they are at call time, unlike Unity, which
            // answers from the contacts of the last physics update; here a move made since the
            // last step already counts.
            return PhysicsWorld.Touching2D(this, collider);
        }

        /// <summary>The shape in world space; empty for a collider with no shape.</summary>
        internal virtual Shape2D GetShape() { return new Shape2D(); }

        /// <summary>Rotational inertia of this shape about its body's position for the given mass (plain formulas).</summary>
        internal virtual float ShapeInertia(float mass) { return 0f; }

        internal Vector2 LocalToWorld(Vector2 local)
        {
            return transform.TransformPoint(new Vector3(local.x, local.y, 0f));
        }

        internal float ScaleXY
        {
            get { Vector3 s = transform.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
        }

        internal bool IsLive => this != null && enabled && gameObject.activeInHierarchy;

        internal float OffsetInertia(float mass)
        {
            Rigidbody2D rb = attachedRigidbody;
            Vector2 d = LocalToWorld(offset) - (rb != null ? rb.position : (Vector2)transform.position);
            return mass * d.sqrMagnitude;
        }

        internal bool ContainsPoint(Vector2 point)
        {
            Shape2D s = GetShape();
            return s.IsValid && Geometry2D.PointInside(s, point);
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public CircleCollider2D() { }

        public float radius { get; set; } = 0.5f;

        internal override Shape2D GetShape()
        {
            return new Shape2D { core = new[] { LocalToWorld(offset) }, radius = radius * ScaleXY };
        }

        internal override float ShapeInertia(float mass)
        {
            float r = radius * ScaleXY;
            return 0.5f * mass * r * r + OffsetInertia(mass);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public BoxCollider2D() { }

        public Vector2 size { get; set; } = Vector2.one;

        internal override Shape2D GetShape()
        {
            Vector2 h = size * 0.5f;
            Vector2 o = offset;
            Vector2[] pts =
            {
                LocalToWorld(o + new Vector2(-h.x, -h.y)),
                LocalToWorld(o + new Vector2(h.x, -h.y)),
                LocalToWorld(o + new Vector2(h.x, h.y)),
                LocalToWorld(o + new Vector2(-h.x, h.y))
            };
            return new Shape2D { core = Geometry2D.ConvexHull(pts), radius = 0f };
        }

        internal override float ShapeInertia(float mass)
        {
            Vector3 s = transform.lossyScale;
            float w = size.x * Mathf.Abs(s.x), h = size.y * Mathf.Abs(s.y);
            return mass * (w * w + h * h) / 12f + OffsetInertia(mass);
        }
    }

    public sealed class CapsuleCollider2D : Collider2D
    {
        public CapsuleCollider2D() { }

        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
        public CapsuleDirection2D direction { get; set; } = CapsuleDirection2D.Vertical;

        internal override Shape2D GetShape()
        {
            Vector3 s = transform.lossyScale;
            float w = size.x * Mathf.Abs(s.x), h = size.y * Mathf.Abs(s.y);
            bool vertical = direction == CapsuleDirection2D.Vertical;
            float r = Mathf.Min(w, h) * 0.5f;
            float half = Mathf.Max(0f, (vertical ? h : w) * 0.5f - r);
            Vector2 c = LocalToWorld(offset);
            if (half <= 0f) return new Shape2D { core = new[] { c }, radius = r };
            Vector2 axis = ((Vector2)(transform.rotation * (vertical ? Vector3.up : Vector3.right))).normalized;
            return new Shape2D { core = new[] { c - axis * half, c + axis * half }, radius = r };
        }

        internal override float ShapeInertia(float mass)
        {
            Vector3 s = transform.lossyScale;
            float w = size.x * Mathf.Abs(s.x), h = size.y * Mathf.Abs(s.y);
            return mass * (w * w + h * h) / 12f + OffsetInertia(mass);
        }
    }
}
