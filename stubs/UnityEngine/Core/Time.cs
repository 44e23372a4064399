// Stand-in for Unity's UnityEngine.Time (Unity engine): simulated clock advanced by the frame loop (Frames), scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal const float DefaultFixedDeltaTime = 1f / 60f;

        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_FixedTime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        internal static double s_LevelLoadTime;
        internal static bool s_InFixedStep;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = DefaultFixedDeltaTime;

        public static float time => (float)timeAsDouble;
        public static double timeAsDouble => s_InFixedStep ? s_FixedTime : s_Time;
        public static float deltaTime => s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime;
        public static float unscaledTime => (float)s_UnscaledTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        public static float fixedTime => (float)s_FixedTime;
        /// <summary>
        /// Not smoothed in this stub, unlike Unity, which averages recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount => s_FrameCount;
        /// <summary>
        /// Simulated unscaled frame time in this stub, unlike Unity, which reads the wall clock.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_UnscaledTime;
        public static double realtimeSinceStartupAsDouble => s_UnscaledTime;
        public static float timeSinceLevelLoad => (float)(s_Time - s_LevelLoadTime);

        public static float timeScale
        {
            get => s_TimeScale;
            set
            {
                if (value < 0f) { Debug.LogError("Time.timeScale can't be negative."); return; }
                s_TimeScale = value;
            }
        }

        public static float fixedDeltaTime
        {
            get => s_FixedDeltaTime;
            set => s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f;
        }

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_FixedTime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            s_LevelLoadTime = 0;
            s_InFixedStep = false;
            s_TimeScale = 1f;
            s_FixedDeltaTime = DefaultFixedDeltaTime;
        }
    }
}
