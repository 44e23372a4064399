/*
 * Single shared entry point that holds one banner, one interstitial and one rewarded-ad object. It
 * exposes per-placement show, readiness and banner calls. A Provider choice is passed to
 * Initialize.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using GoogleMobileAds.Api;
using System.Runtime.ExceptionServices;

namespace CalveNor.Shared.Ads {
    class AdsManager {
        /// <summary>
        /// Two ad networks can be chosen.
        /// </summary>
        internal enum Provider { AdMob, UnityAds }

        static readonly float PRE_AD_DELAY;
        static readonly float POST_AD_DELAY;

        static readonly TimeSpan REQUIRED_NO_ANR_TIMESPAN;
        static AdsManager _instance;
        /// <summary>
        /// Created on first access by ??= and then reused.
        /// </summary>
        internal static AdsManager instance { get => _instance ??= new AdsManager(); }

        /// <summary>
        /// Typed by interface, so any implementation of each format can be held.
        /// </summary>
        IBanner banner;
        IInterstitial interstitial;
        IRewardedAd rewardedAd;

        // ANR - Application Not Responding
        internal bool lastANRIsFine => false;
        internal bool enoughFreeRam => false;
        internal bool loading => false;
        internal bool showing => false;

        internal void Initialize(Provider provider) {
        }

        /// <summary>
        /// Unlike the interstitial and rewarded calls, the banner callback reports a float instead
        /// of an info string.
        /// </summary>
        internal void ShowBanner(string placement, Action<bool, float> callback) {
        }

        internal void DestroyBanner(string placement) {
        }

        internal bool IsBannerActive(string placement) {
            return false;
        }

        internal void ShowInterstitial(string placement, Action<bool, string> callback) {
        }

        internal bool IsInterstitialReady(string placement) {
            return false;
        }

        internal void ShowRewardedAd(string placement, Action<bool, string> callback) {
        }

        /// <summary>
        /// Its callback receives a Canvas array, the same type ShowCanvasesAndFireCallback takes as
        /// its first argument.
        /// </summary>
        void HideCanvasesBeforeShow(Action<Canvas[]> callback) {
        }

        void ShowCanvasesAndFireCallback(
            Canvas[] canvases, Action<bool, string> callback,
            bool success, string adInfo) {
        }

        internal bool IsRewardedAdReady(string placement) {
            return false;
        }
    }
}
