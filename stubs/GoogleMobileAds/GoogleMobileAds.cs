// Stand-in for Google Mobile Ads (GoogleMobileAds.Api, AdMob Unity plugin): no ad ever fills; every load reports a "No fill" error on a later frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool RaiseAdEventsOnUnityMainThread { get; set; }
    }

    public class AdRequest
    {
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        readonly int width;
        readonly int height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class ResponseInfo
    {
        public override string ToString() => "{ ResponseId: null, MediationAdapterClassName: null }";
    }

    public class AdError
    {
        readonly int code;
        readonly string message;

        public AdError(int code, string message)
        {
            this.code = code;
            this.message = message;
        }

        public string GetMessage() => message;
        public override string ToString() => "Code: " + code + ", Message: " + message;
    }

    public class LoadAdError : AdError
    {
        public LoadAdError(int code, string message) : base(code, message) { }
    }

    public class AdValue
    {
    }

    public class AdErrorEventArgs : EventArgs
    {
        public AdError AdError { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public LoadAdError LoadAdError { get; set; }
        public override string ToString() => LoadAdError?.ToString();
    }

    public class AdValueEventArgs : EventArgs
    {
        public AdValue AdValue { get; set; }
    }

    public class AppOpenAd
    {
        // AdMob's error code 3: the request was valid but no ad was returned.
        const int NoFillCode = 3;

        public event EventHandler<EventArgs> OnAdFullScreenContentOpened;
        public event EventHandler<EventArgs> OnAdFullScreenContentClosed;
        public event EventHandler<AdErrorEventArgs> OnAdFullScreenContentFailed;
        public event EventHandler<EventArgs> OnAdImpressionRecorded;
        public event EventHandler<AdValueEventArgs> OnAdPaid;

        AppOpenAd() { }

        // Never fills: the callback gets no ad and a "No fill" error on a later frame.
        public static void Load(string adUnitId, AdRequest request, Action<AppOpenAd, AdFailedToLoadEventArgs> adLoadCallback)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            new AsyncOperation(() => adLoadCallback?.Invoke(null, new AdFailedToLoadEventArgs { LoadAdError = new LoadAdError(NoFillCode, "No fill.") }));
        }

        // Only a loaded ad can be shown, and none ever loads.
        public void Show()
        {
            OnAdFullScreenContentFailed?.Invoke(this, new AdErrorEventArgs { AdError = new AdError(NoFillCode, "The ad is not ready to be shown.") });
        }

        public ResponseInfo GetResponseInfo() => new ResponseInfo();

        public void Destroy()
        {
            OnAdFullScreenContentOpened = null;
            OnAdFullScreenContentClosed = null;
            OnAdFullScreenContentFailed = null;
            OnAdImpressionRecorded = null;
            OnAdPaid = null;
        }
    }
    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class InterstitialAd
    {
        // AdMob's error code 3: the request was valid but no ad was returned.
        const int NoFillCode = 3;

        public event Action OnAdFullScreenContentOpened;
        public event Action OnAdFullScreenContentClosed;
        public event Action<AdError> OnAdFullScreenContentFailed;

        InterstitialAd() { }

        // Never fills: the callback gets no ad and a "No fill" error on a later frame.
        public static void Load(string adUnitId, AdRequest request, Action<InterstitialAd, LoadAdError> adLoadCallback)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            new AsyncOperation(() => adLoadCallback?.Invoke(null, new LoadAdError(NoFillCode, "No fill.")));
        }

        public bool CanShowAd() => false;

        // Only a loaded ad can be shown, and none ever loads.
        public void Show()
        {
            OnAdFullScreenContentFailed?.Invoke(new AdError(NoFillCode, "The ad is not ready to be shown."));
        }

        public void Destroy()
        {
            OnAdFullScreenContentOpened = null;
            OnAdFullScreenContentClosed = null;
            OnAdFullScreenContentFailed = null;
        }
    }

    public class Reward
    {
        public string Type;
        public double Amount;
    }

    public class RewardedAd
    {
        // AdMob's error code 3: the request was valid but no ad was returned.
        const int NoFillCode = 3;

        RewardedAd() { }

        // Never fills: the callback gets no ad and a "No fill" error on a later frame.
        public static void Load(string adUnitId, AdRequest request, Action<RewardedAd, LoadAdError> adLoadCallback)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            new AsyncOperation(() => adLoadCallback?.Invoke(null, new LoadAdError(NoFillCode, "No fill.")));
        }

        public bool CanShowAd() => false;

        // Only a loaded ad can be shown, and none ever loads: the reward never comes.
        public void Show(Action<Reward> userRewardEarnedCallback)
        {
        }

        public void Destroy()
        {
        }
    }

    public class BannerView
    {
        // AdMob's error code 3: the request was valid but no ad was returned.
        const int NoFillCode = 3;

        public event Action OnBannerAdLoaded;
        public event Action<LoadAdError> OnBannerAdLoadFailed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        // Never fills: the banner reports a "No fill" error on a later frame.
        public void LoadAd(AdRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            new AsyncOperation(() => OnBannerAdLoadFailed?.Invoke(new LoadAdError(NoFillCode, "No fill.")));
        }

        public void Destroy()
        {
            OnBannerAdLoaded = null;
            OnBannerAdLoadFailed = null;
        }
    }
}
