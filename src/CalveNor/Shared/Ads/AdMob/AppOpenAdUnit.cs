namespace CalveNor.Shared.Ads.AdMob
{
    internal partial class AppOpenAdManager
    {
        // L'unità AdMob dell'app open ad, chiesta come i posizionamenti dell'AdManager
        private const string AdUnitId = "app_open";
    }
}
