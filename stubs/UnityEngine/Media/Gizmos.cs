// Stand-in for Unity's UnityEngine.Gizmos (Unity engine): gizmos are editor drawings; here the color is kept and nothing is drawn.
namespace UnityEngine
{
    public sealed class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        static Gizmos()
        {
            Frames.ResetHooks += () => color = Color.white;
        }

        public static void DrawLine(Vector3 from, Vector3 to) { }

        public static void DrawSphere(Vector3 center, float radius) { }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
