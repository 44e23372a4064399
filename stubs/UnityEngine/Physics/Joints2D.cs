// Stand-in for Unity's UnityEngine.HingeJoint2D, JointMotor2D and PhysicsMaterial2D (Unity engine): they keep the values set, no joint solving.
namespace UnityEngine
{
    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    /// <summary>
    /// Derives from Behaviour, not Unity's Joint2D.
    /// </summary>
    public class HingeJoint2D : Behaviour
    {
        public HingeJoint2D() { }

        public JointMotor2D motor { get; set; }
    }

    public sealed class PhysicsMaterial2D : Object
    {
        public PhysicsMaterial2D() { }

        public PhysicsMaterial2D(string name) { this.name = name; }
    }
}
