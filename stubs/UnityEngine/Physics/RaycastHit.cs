// Stand-in for Unity's UnityEngine.RaycastHit2D and RaycastHit (Unity engine): the result of a physics query.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider2D collider { get; }
        /// <summary>
        /// point, normal and distance are read-only in this stub, while Unity's RaycastHit2D and
        /// RaycastHit also let code set them.
        /// </summary>
        public Vector2 point { get; }
        public Vector2 normal { get; }
        public float distance { get; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;

        public Transform transform
        {
            get
            {
                Rigidbody2D rb = rigidbody;
                if (rb != null) return rb.transform;
                return collider != null ? collider.transform : null;
            }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider collider { get; }
        public Vector3 point { get; }
        public Vector3 normal { get; }
        public float distance { get; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;

        public Transform transform
        {
            get
            {
                Rigidbody rb = rigidbody;
                if (rb != null) return rb.transform;
                return collider != null ? collider.transform : null;
            }
        }
    }
}
