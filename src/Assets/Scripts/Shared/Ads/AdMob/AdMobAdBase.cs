/*
 * Generic base for one ad format of the Google Mobile Ads SDK, where T is that format's ad object
 * type. Subclasses supply the steps that vary by format: mapping placements to ad unit ids,
 * creating, loading, checking, showing, inspecting and destroying an ad. The base keeps one
 * AdHolder per placement in a shared dictionary. It implements IAdsLoaderWorker, and its handlers
 * take the SDK's event argument types for load, open, show failure, close and paid events.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using System.Collections.Generic;

namespace CalveNor.Shared.Ads.AdMob {
    /// <summary>
    /// T is limited to reference types, so an AdHolder's ad field can be null when it holds no ad
    /// object.
    /// </summary>
    abstract class AdMobAdBase<T> : IAdsLoaderWorker where T : class {
        /// <summary>
        /// Because these are static in a generic class, each constructed AdMobAdBase&lt;T&gt; has
        /// its own copy, shared by every instance of that T.
        /// </summary>
        static TimeSpan LOADED_AD_EXPIRATION;
        static TimeSpan LOADING_AD_EXPIRATION;
        private protected DateTime showAt;
        /// <summary>
        /// Same shape as the callback given to Show and the arguments of FireCallback: a success
        /// flag and an ad info string.
        /// </summary>
        private protected Action<bool, string> callback;
        string adType;
        /// <summary>
        /// Keyed by placement, so a placement maps to at most one AdHolder at a time.
        /// </summary>
        private protected Dictionary<string, AdHolder> adHoldersByPlacement;

        /// <summary>
        /// GetAdUnitsByPlacement returns the whole placement-to-unit map, while GetAdUnitId
        /// resolves a single placement.
        /// </summary>
        private protected abstract Dictionary<string, string> GetAdUnitsByPlacement();
        private protected abstract string GetAdUnitId(string placement);
        private protected abstract T CreateAd(string adUnitId);
        private protected abstract void LoadAd(T ad, AdRequest adRequest);
        private protected abstract bool IsAdLoaded(T ad);
        private protected abstract void ShowAd(T ad);
        /// <summary>
        /// This one is protected rather than private protected, so derived classes outside this
        /// assembly can override it too.
        /// </summary>
        protected abstract ResponseInfo GetAdResponseInfo(T ad);
        private protected abstract void DestroyAd(T ad);

        /// <summary>
        /// The private setters mean only this base class changes these values, and subclasses can
        /// only read them.
        /// </summary>
        private protected bool initialized { get; private set; }
        private protected AdsLoader adsLoader { get; private set; }

        /// <summary>
        /// Holds the ad object for one placement along with when it was last updated, its mediation
        /// adapter class name and its response id.
        /// </summary>
        private protected class AdHolder {
            internal DateTime updatedAt;
            T _ad;

            internal T ad { set => _ad = value; get => _ad; }

            internal string mediationAdapterClassName;
            internal string responseId;
        }

        public bool loading => false;
        public bool showing => false;

        public void Initialize() {
        }

        void InitializeOnReady() {
        }

        public bool WillLoadAd() {
            return false;
        }

        /// <summary>
        /// Virtual, so a subclass can change how the next placement to load is picked.
        /// </summary>
        private protected virtual string GetPlacementToLoad() {
            return null;
        }

        public string LoadAd() {
            return null;
        }

        private protected T GetAd(string placement) {
            return default;
        }

        public bool IsReady(string placement) {
            return false;
        }

        public void Show(string placement, Action<bool, string> callback) {
        }

        string GetPlacement(object sender) {
            return null;
        }

        private protected void OnAdLoaded(object sender, EventArgs e) {

        }

        private protected void OnAdOpening(object sender, EventArgs e) {
        }

        private protected void OnAdFailedToShow(object sender, AdErrorEventArgs e) {

        }

        private protected void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e) {
        }

        private protected void OnAdClosed(object sender, EventArgs args) {

        }

        private protected void OnPaidEvent(object sender, AdValueEventArgs args) {
        }

        /// <summary>
        /// Virtual, so a subclass can change how the result is delivered.
        /// </summary>
        private protected virtual void FireCallback(bool success, string adInfo) {
        }

        private protected void HandleEvent(object sender, Action<string> placementCallback) {
        }
    }
}
