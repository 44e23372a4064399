// Stand-in for Unity's UnityEngine.Rigidbody2D (Unity engine): a plain body moved by PhysicsWorld each fixed step, no contact solving.
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        private float _mass = 1f;
        private RigidbodyType2D _bodyType = RigidbodyType2D.Dynamic;

        internal Vector2 force;
        internal float torque;

        public Rigidbody2D() { }

        public Vector2 velocity { get; set; }

        public Vector2 linearVelocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        /// <summary>Degrees per second.</summary>
        public float angularVelocity { get; set; }

        public float gravityScale { get; set; } = 1f;

        public float mass
        {
            get { return _mass; }
            set { _mass = Mathf.Max(value, 0.0001f); }
        }

        public float drag { get; set; }
        public float linearDamping { get { return drag; } set { drag = value; } }
        public float angularDrag { get; set; } = 0.05f;

        public RigidbodyType2D bodyType
        {
            get { return _bodyType; }
            set
            {
                _bodyType = value;
                if (value == RigidbodyType2D.Static) { velocity = Vector2.zero; angularVelocity = 0f; }
            }
        }

        public bool isKinematic
        {
            get { return _bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public RigidbodyConstraints2D constraints { get; set; }

        public bool simulated { get; set; } = true;

        public Vector2 position
        {
            get { return transform.position; }
            // Setting position moves the transform at once here, keeping its z, while in Unity the
            // Transform follows only after the next physics step.
            set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
        }

        /// <summary>Rotational inertia from the attached colliders (plain shapes), at least a small positive value.</summary>
        internal float Inertia
        {
            get
            {
                float i = 0f;
                foreach (Collider2D c in PhysicsWorld.CollidersOf(this)) i += c.ShapeInertia(_mass);
                return i > 0.0001f ? i : _mass * 0.1f;
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!simulated || _bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / _mass;
            else this.force += force;
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!simulated || _bodyType != RigidbodyType2D.Dynamic) return;
            AddForce(force, mode);
            Vector2 r = position - this.position;
            float t = r.x * force.y - r.y * force.x;
            if (mode == ForceMode2D.Impulse) angularVelocity += t / Inertia * Mathf.Rad2Deg;
            else torque += t;
        }
    }
}
