// Stand-in for Unity's UnityEngine.Collision and ContactPoint (Unity engine): what a 3D collision message carries.
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Vector3 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector3 point { get; }
        /// <summary>Points from the other collider towards the one receiving the message.</summary>
        public Vector3 normal { get; }
    }

    public class Collision
    {
        private readonly Rigidbody _rigidbody;

        internal Collision(Collider collider, Rigidbody rigidbody, ContactPoint[] contacts, Vector3 relativeVelocity)
        {
            this.collider = collider;
            _rigidbody = rigidbody;
            this.contacts = contacts;
            this.relativeVelocity = relativeVelocity;
        }

        /// <summary>The other collider.</summary>
        public Collider collider { get; }

        public GameObject gameObject => _rigidbody != null ? _rigidbody.gameObject : collider.gameObject;
        public Transform transform => _rigidbody != null ? _rigidbody.transform : collider.transform;

        /// <summary>
        /// The same array is returned on every read, so changes to it persist; Unity builds a new
        /// array each time.
        /// </summary>
        public ContactPoint[] contacts { get; }

        public Vector3 relativeVelocity { get; }
    }
}
