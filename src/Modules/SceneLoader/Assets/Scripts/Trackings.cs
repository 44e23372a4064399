namespace CalveNor.Shared.Tracking
{
    /// <summary>
    /// Un servizio di tracking a cui il TrackingManager manda gli eventi: quelli delle reti esterne non hanno server
    /// qui, non mandano niente.
    /// </summary>
    internal abstract class TrackingService : CalveNor.Shared.Trackings.ITracking
    {
        public bool trackIfSandboxBroken => false;

        public void Initialize()
        {
        }
    }

    internal class DummyAdsful : TrackingService
    {
        internal static DummyAdsful Create() => new DummyAdsful();
    }

    internal class DummyAdoreMobile : TrackingService
    {
        internal static DummyAdoreMobile Create() => new DummyAdoreMobile();
    }

    internal class DummyAppsFlyerTracking : TrackingService
    {
        internal static DummyAppsFlyerTracking Create() => new DummyAppsFlyerTracking();
    }

    internal class DummyTikTak : TrackingService
    {
        internal static DummyTikTak Create() => new DummyTikTak();
    }
}

namespace CalveNor.Shared.Tracking.Analytics
{
    internal class GoogleAnalytics : CalveNor.Shared.Tracking.TrackingService
    {
        internal static GoogleAnalytics Create() => new GoogleAnalytics();
    }
}
