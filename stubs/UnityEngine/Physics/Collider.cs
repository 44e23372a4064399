// Stand-in for Unity's UnityEngine.Collider, SphereCollider and BoxCollider (Unity engine): plain world-space shapes for overlaps and queries.
namespace UnityEngine
{
    /// <summary>A 3D shape in world space: a sphere, or an oriented box.</summary>
    internal struct Shape3D
    {
        public bool valid;
        public bool isBox;
        public Vector3 center;
        public Quaternion rotation;
        public Vector3 half;
        public float radius;
    }

    public class Collider : Component
    {
        public Collider() { }

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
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
                // The box is worked out whether or not the collider is enabled or its object
                // active, unlike Unity, which gives an empty bounding box for a disabled collider
                // or an inactive object.
                Shape3D s = GetShape();
                if (!s.valid) return new Bounds(transform.position, Vector3.zero);
                if (!s.isBox) return new Bounds(s.center, Vector3.one * (2f * s.radius));
                Vector3 ext = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    Vector3 axis = Geometry3D.Axis(s.rotation, i) * s.half[i];
                    ext += new Vector3(Mathf.Abs(axis.x), Mathf.Abs(axis.y), Mathf.Abs(axis.z));
                }
                return new Bounds(s.center, ext * 2f);
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Shape3D s = GetShape();
            if (!s.valid || !Geometry3D.Raycast(s, 0f, ray.origin, ray.direction.normalized, maxDistance, out float t, out Vector3 n)) return false;
            hitInfo = new RaycastHit(this, ray.origin + ray.direction.normalized * t, n, t);
            return true;
        }

        /// <summary>The shape in world space; empty for a collider with no shape.</summary>
        internal virtual Shape3D GetShape() { return new Shape3D(); }

        internal bool IsLive => this != null && enabled && gameObject.activeInHierarchy;

        internal float MaxScale
        {
            get { Vector3 s = transform.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }
    }

    public sealed class SphereCollider : Collider
    {
        public SphereCollider() { }

        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }

        internal override Shape3D GetShape()
        {
            return new Shape3D { valid = true, center = transform.TransformPoint(center), rotation = transform.rotation, radius = radius * MaxScale };
        }
    }

    public sealed class BoxCollider : Collider
    {
        public BoxCollider() { }

        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }

        internal override Shape3D GetShape()
        {
            Vector3 s = transform.lossyScale;
            Vector3 half = new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), size.z * Mathf.Abs(s.z)) * 0.5f;
            return new Shape3D { valid = true, isBox = true, center = transform.TransformPoint(center), rotation = transform.rotation, half = half };
        }
    }
}
