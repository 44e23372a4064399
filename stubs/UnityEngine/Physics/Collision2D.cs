// Stand-in for Unity's UnityEngine.Collision2D and ContactPoint2D (Unity engine): what a 2D collision message carries.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        internal ContactPoint2D(Vector2 point, Vector2 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector2 point { get; }
        /// <summary>Points from the other collider towards the one receiving the message.</summary>
        public Vector2 normal { get; }
    }

    /// <summary>
    /// Lacks Unity's otherCollider, otherRigidbody, contactCount and GetContact; only the other
    /// side is kept.
    /// </summary>
    public class Collision2D
    {
        private readonly Rigidbody2D _rigidbody;

        internal Collision2D(Collider2D collider, Rigidbody2D rigidbody, ContactPoint2D[] contacts, Vector2 relativeVelocity)
        {
            this.collider = collider;
            _rigidbody = rigidbody;
            this.contacts = contacts;
            this.relativeVelocity = relativeVelocity;
        }

        /// <summary>The other collider.</summary>
        public Collider2D collider { get; }

        /// <summary>The other body, null for a collider without one.</summary>
        public Rigidbody2D rigidbody => _rigidbody;

        public GameObject gameObject => _rigidbody != null ? _rigidbody.gameObject : collider.gameObject;
        public Transform transform => _rigidbody != null ? _rigidbody.transform : collider.transform;

        public ContactPoint2D[] contacts { get; }

        public Vector2 relativeVelocity { get; }
    }
}
