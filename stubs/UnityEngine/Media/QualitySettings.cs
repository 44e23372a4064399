// Stand-in for Unity's UnityEngine.QualitySettings (Unity engine): plain settings values, nothing rendered.
namespace UnityEngine
{
    public sealed class QualitySettings : Object
    {
        private static int s_VSyncCount = 1;

        static QualitySettings()
        {
            Frames.ResetHooks += () => s_VSyncCount = 1;
        }

        // 0 = don't wait for vertical sync; 1..4 = wait for that many vertical blanks per frame.
        public static int vSyncCount
        {
            get { return s_VSyncCount; }
            set { s_VSyncCount = Mathf.Clamp(value, 0, 4); }
        }
    }
}
