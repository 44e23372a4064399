// Stand-in for SKUnityToolkit's analytics events (SKUnityToolkit, the studio's Unity toolkit): analytics record nothing.
namespace SKUnityToolkit.Code.Analytics.Events
{
    public static class AnalyticsManager
    {
        public static void UpdateScore(int score)
        {
        }
    }
}
