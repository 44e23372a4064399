// Stand-in for Unity's UnityEngine.Screen (Unity engine): a fixed 1080x1920 portrait phone screen.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size here, unlike Unity, which reports the real screen or window, and setting
        /// orientation never swaps width and height.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 420f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static Rect safeArea => new Rect(0f, 0f, width, height);
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

    }
}
