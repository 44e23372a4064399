using System;
using System.Collections;
using System.Collections.Generic;
using CalveNor.Shared.Utils;

namespace CalveNor.Shared.Models
{
    internal abstract class RemoteConfigBase : ModelBase
    {
        internal enum State
        {
            Blank,
            WaitForFirebase,
            SetDefaults,
            EnsureInit,
            Fetch,
            CheckFetchResult,
            Activate,
            RetrieveValues,
            Initialized,
            Failed
        }

        private const string ADS_INTERSTITIALS_INTERVAL_PREF = "adsInterstitialsInterval";

        private const string ADS_MIN_FREE_RAM_PREF = "adsMinFreeRam";

        private const string EXPIRED_VERSIONS_PREF = "expiredVersions";

        private const string TRACKINGS_LOGSTASH_SAMPLING_PREF = "trackingsLogstashSampling";

        internal StateMachine<State> stateMachine = new StateMachine<State>();
        internal int adsInterstitialsInterval { get; private set; }

        internal int adsMinFreeRam { get; private set; }

        internal string expiredVersions { get; private set; }

        internal bool isAppVersionExpired
        {
            get
            {
                return false;
            }
        }

        internal int trackingsLogstashSampling { get; private set; }

        internal bool initialized
        {
            get
            {
                return false;
            }
        }

        private protected Firebase.RemoteConfig.FirebaseRemoteConfig firebaseRemoteConfig
        {
            get
            {
                return null;
            }
        }

        private DateTime? initializeStartedAt;

        private float initializationDelay;

        private Dictionary<string, string> setUserProperties;

        private protected virtual void RetrieveValues()
        {
        }

        internal void Initialize()
        {
        }

        private void OnFirebaseReady(bool success)
        {
        }

        internal void SetUserProperty(string key, string value)
        {
        }

        private void Fetch()
        {
        }

        private void CheckFetchResult()
        {
        }

        internal IEnumerator WaitForInitializedCo(float timeout)
        {
            return null;
        }

        internal IEnumerator TrackInitializationDelay()
        {
            return null;
        }

        private protected void GetConfigValue(string key, Action<Firebase.RemoteConfig.ConfigValue> successCallback)
        {
        }

        internal override void Load()
        {
        }

        internal override void Save()
        {
        }
    }
}
