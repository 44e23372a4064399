/*
 * Keeps one app open ad loaded through the Google Mobile Ads SDK and shows it on request while it
 * is less than four hours old. Initialize registers the shared instance and makes SDK ad events
 * arrive on the Unity main thread. LoadAd replaces any held ad. On success it stores the new ad
 * with its load time and wires the ad's full-screen events to the handlers below.
 * ShowAdIfAvailable checks freshness and the showing flag before tracking an ad_start event and
 * showing. The handlers clear the held ad after a dismissal or a failed presentation, and only a
 * failed presentation starts a new load.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace CalveNor.Shared.Ads.AdMob
{
    /// <summary>
    /// Manages loading and showing an app open ad.
    /// </summary>
    internal partial class AppOpenAdManager
    {
        /// <summary>
        /// Set only by the first Initialize call; later calls on other objects leave it unchanged,
        /// and the instance getter returns null until then.
        /// </summary>
        private static AppOpenAdManager _instance;
        internal static AppOpenAdManager instance
        {
            get
            {
                return _instance;
            }
        }
        private AppOpenAd ad;
        private bool isShowingAd = false;
        private DateTime loadTime;
        private bool IsAdAvailable
        {
            get
            {
                // Freshness window: an ad loaded at 10:00 UTC counts as available until just
                // before 14:00 UTC; after that this is false even though the ad field still holds
                // it.
                return ad != null && (DateTime.UtcNow - loadTime).TotalHours < 4;
            }
        }
        internal void Initialize()
        {
            if (_instance == null)
            {
                _instance = this;
                // Makes the event handlers below run on Unity's main thread, so they can call
                // Debug and tracking code there.
                MobileAds.RaiseAdEventsOnUnityMainThread = true;
            }
        }
        public void LoadAd()
        {
            // Clean up the old ad before loading a new one.
            if (ad != null)
            {
                // The old ad is destroyed before the request, so if the new load fails nothing is
                // available until a later load succeeds.
                ad.Destroy();
                ad = null;
            }
            Debug.Log("Loading the app open ad if needed.");

            AdRequest adRequest = new AdRequest();

            // send the request to load the ad.
            AppOpenAd.Load(AdUnitId, adRequest, delegate (AppOpenAd appOpenAd, AdFailedToLoadEventArgs error) {
                if (error != null)
                {
                    Debug.LogError("AppOpen failed to load an ad with error : " + error);
                    return;
                }
                if (appOpenAd != null)
                {
                    Debug.Log("App open ad loaded with response : " + appOpenAd.GetResponseInfo());

                    ad = appOpenAd;
                    // Starts the four-hour freshness window checked by IsAdAvailable.
                    loadTime = DateTime.UtcNow;

                    // subscribe to full screen content events on the ad.
                    ad.OnAdFullScreenContentClosed += HandleAdDidDismissFullScreenContent;
                    ad.OnAdFullScreenContentFailed += HandleAdFailedToPresentFullScreenContent;
                    ad.OnAdFullScreenContentOpened += HandleAdDidPresentFullScreenContent;
                    ad.OnAdImpressionRecorded += HandleAdDidRecordImpression;
                    ad.OnAdPaid += HandlePaidEvent;

                }
            });
        }
        internal void ShowAdIfAvailable()
        {
            // Returns without tracking or showing when no fresh ad is held or one is already on
            // screen; isShowingAd only becomes true once the opened event arrives.
            if (!IsAdAvailable || isShowingAd)
            {
                return;
            }
            Tracking.TrackingManager.Track("ad_start", ad.GetResponseInfo().ToString());
            ad.Show();
        }
        #region Ad Events Handling
        private void HandleAdDidDismissFullScreenContent(object sender, EventArgs args)
        {
            Debug.Log("Closed app open ad.");
            // Set the ad to null to indicate that AppOpenAdManager no longer has another ad to show.
            ad = null;
            // Unlike a failed presentation, a dismissal does not call LoadAd, so no new ad is held
            // until LoadAd runs again.
            isShowingAd = false;
            Tracking.TrackingManager.Track("ad_end", sender.ToString());
        }

        private void HandleAdFailedToPresentFullScreenContent(object sender, AdErrorEventArgs args)
        {
            Debug.LogError("Failed to present the app open ad: " + args.AdError);
            // Set the ad to null to indicate that AppOpenAdManager no longer has another ad to show.
            ad = null;
            // Reloads right away so a later ShowAdIfAvailable can find a fresh ad; isShowingAd is
            // not touched on this path.
            LoadAd();
        }

        private void HandleAdDidPresentFullScreenContent(object sender, EventArgs args)
        {
            Debug.Log("Displayed app open ad.");
            isShowingAd = true;
        }

        /// <summary>
        /// Impression and paid events are subscribed in LoadAd but take no action.
        /// </summary>
        private void HandleAdDidRecordImpression(object sender, EventArgs args) { }

        private void HandlePaidEvent(object sender, AdValueEventArgs args) { }
        #endregion
    }
}
