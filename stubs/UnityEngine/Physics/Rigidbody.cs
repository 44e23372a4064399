// Stand-in for Unity's UnityEngine.Rigidbody (Unity engine): a plain 3D body moved by PhysicsWorld each fixed step, no contact solving.
namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        private float _mass = 1f;

        internal Vector3 force;
        internal Vector3 torque;
        internal Vector3 velocityChange;
        internal Vector3 angularVelocityChange;

        public Rigidbody() { }

        public Vector3 velocity { get; set; }

        /// <summary>Radians per second.</summary>
        public Vector3 angularVelocity { get; set; }

        public float mass
        {
            get { return _mass; }
            set { _mass = Mathf.Max(value, 1e-7f); }
        }

        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float maxAngularVelocity { get; set; } = 7f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>Inertia of a solid sphere of unit radius: plain and the same about every axis.</summary>
        internal float Inertia => 0.4f * _mass;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: this.force += force; break;
                case ForceMode.Acceleration: this.force += force * _mass; break;
                case ForceMode.Impulse: velocityChange += force / _mass; break;
                case ForceMode.VelocityChange: velocityChange += force; break;
            }
        }

        /// <summary>
        /// AddTorque is private in this stub and is reached only through AddForceAtPosition, unlike
        /// Unity, where it is public.
        /// </summary>
        private void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: this.torque += torque; break;
                case ForceMode.Acceleration: this.torque += torque * Inertia; break;
                case ForceMode.Impulse: angularVelocityChange += torque / Inertia; break;
                case ForceMode.VelocityChange: angularVelocityChange += torque; break;
            }
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            // This stub measures the lever arm from the transform position, while Unity measures
            // it from the body's centre of mass.
            AddTorque(Vector3.Cross(position - this.position, force), mode);
        }
    }
}
