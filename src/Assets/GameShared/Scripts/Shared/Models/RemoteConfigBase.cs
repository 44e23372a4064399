/*
 * Holds app settings read from Firebase Remote Config and cached in PlayerPrefs. Initialize runs a
 * synchronous chain: OnFirebaseReady, Fetch and CheckFetchResult step the state machine through
 * its states, read four base values plus whatever a subclass's RetrieveValues override reads, save
 * them, and record how long the run took. Load restores the cached values from PlayerPrefs, and
 * Save writes them back before calling the base save. Two coroutines let callers wait for the
 * Initialized state, one with a timeout and one without.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalveNor.Shared.Tracking;
using CalveNor.Shared.Utils;
using UnityEngine;

namespace CalveNor.Shared.Models
{
    internal abstract class RemoteConfigBase : ModelBase
    {
        /// <summary>
        /// Initialization steps in order. WaitForFirebase, CheckFetchResult and Activate are set
        /// and left again within the same call, and this class does not assign SetDefaults.
        /// </summary>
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

        /// <summary>
        /// Each key names both the Remote Config parameter and the PlayerPrefs entry that caches
        /// it.
        /// </summary>
        private const string ADS_INTERSTITIALS_INTERVAL_PREF = "adsInterstitialsInterval";

        private const string ADS_MIN_FREE_RAM_PREF = "adsMinFreeRam";

        private const string EXPIRED_VERSIONS_PREF = "expiredVersions";

        private const string TRACKINGS_LOGSTASH_SAMPLING_PREF = "trackingsLogstashSampling";

        internal StateMachine<State> stateMachine = new StateMachine<State>();

        /// <summary>
        /// L'istanza del remote config dell'app (la sottoclasse creata all'avvio)
        /// </summary>
        private protected static RemoteConfigBase _instance;

        private protected RemoteConfigBase()
        {
            _instance = this;
        }
        internal int adsInterstitialsInterval { get; private set; }

        internal int adsMinFreeRam { get; private set; }

        internal string expiredVersions { get; private set; }

        /// <summary>
        /// True only when the comma-separated list holds Application.version exactly. Entries are
        /// not trimmed, so "1.0, 1.1" matches version "1.0" but not "1.1".
        /// </summary>
        internal bool isAppVersionExpired
        {
            get
            {
                return !string.IsNullOrEmpty(expiredVersions) && expiredVersions.Split(',').Contains(Application.version);
            }
        }

        internal int trackingsLogstashSampling { get; private set; }

        internal bool initialized
        {
            get
            {
                return stateMachine.state == State.Initialized;
            }
        }

        private protected Firebase.RemoteConfig.FirebaseRemoteConfig firebaseRemoteConfig
        {
            get
            {
                return Firebase.RemoteConfig.FirebaseRemoteConfig.DefaultInstance;
            }
        }

        /// <summary>
        /// Set by Initialize and read by CheckFetchResult, so the subtraction there needs
        /// Initialize to have run first.
        /// </summary>
        private DateTime? initializeStartedAt;

        private float initializationDelay;

        private Dictionary<string, string> setUserProperties;

        /// <summary>
        /// Hook for subclasses to read their own keys. It runs after the four base values are read
        /// and before Save, so an overriding Save can persist what it sets.
        /// </summary>
        private protected virtual void RetrieveValues()
        {
        }

        internal void Initialize()
        {
            initializeStartedAt = DateTime.UtcNow;
            stateMachine.state = State.WaitForFirebase;
            // Firebase is treated as ready at once, so the whole chain up to Initialized finishes
            // inside this call.
            OnFirebaseReady(true);
        }

        private void OnFirebaseReady(bool success)
        {
            if (!success)
            {
                stateMachine.state = State.Failed;
                return;
            }

            stateMachine.state = State.EnsureInit;
            Fetch();
        }

        internal void SetUserProperty(string key, string value)
        {
            // The dictionary is created on first use, and a repeated key overwrites its earlier
            // value.
            if (setUserProperties == null) setUserProperties = new Dictionary<string, string>();
            setUserProperties[key] = value;
        }

        private void Fetch()
        {
            // i valori sono quelli predefiniti del remote config: non c'è altro da scaricare
            stateMachine.state = State.Fetch;
            CheckFetchResult();
        }

        private void CheckFetchResult()
        {
            stateMachine.state = State.CheckFetchResult;
            stateMachine.state = State.Activate;

            stateMachine.state = State.RetrieveValues;
            // The int casts truncate toward zero, so a remote value of 2.9 becomes 2.
            GetConfigValue(ADS_INTERSTITIALS_INTERVAL_PREF, value => adsInterstitialsInterval = (int)value.DoubleValue);
            GetConfigValue(ADS_MIN_FREE_RAM_PREF, value => adsMinFreeRam = (int)value.DoubleValue);
            GetConfigValue(EXPIRED_VERSIONS_PREF, value => expiredVersions = value.StringValue);
            GetConfigValue(TRACKINGS_LOGSTASH_SAMPLING_PREF, value => trackingsLogstashSampling = (int)value.DoubleValue);
            RetrieveValues();
            Save();

            // Seconds from Initialize to this point, reported later by TrackInitializationDelay.
            initializationDelay = (float)(DateTime.UtcNow - initializeStartedAt.Value).TotalSeconds;
            stateMachine.state = State.Initialized;
        }

        internal IEnumerator WaitForInitializedCo(float timeout)
        {
            var startedAt = UnityEngine.Time.realtimeSinceStartup;
            // Stops as soon as the state is Initialized or timeout seconds of real time have
            // passed. realtimeSinceStartup ignores Time.timeScale, and a timeout of zero or less
            // ends at once.
            while (!initialized && UnityEngine.Time.realtimeSinceStartup - startedAt < timeout)
                yield return null;
        }

        /// <summary>
        /// Waits with no time limit, then sends the delay with two decimals, so 1.234 is sent as
        /// "1.23".
        /// </summary>
        internal IEnumerator TrackInitializationDelay()
        {
            while (!initialized) yield return null;
            TrackingManager.Track("remote_config_initialization_delay", initializationDelay.ToString("0.00"));
        }

        private protected void GetConfigValue(string key, Action<Firebase.RemoteConfig.ConfigValue> successCallback)
        {
            // The callback runs synchronously with the value Firebase returns for the key.
            successCallback(firebaseRemoteConfig.GetValue(key));
        }

        internal override void Load()
        {
            // Keys that are missing yield the PlayerPrefs defaults, so the numbers stay zero until
            // a Save has stored them.
            adsInterstitialsInterval = PlayerPrefs.GetInt(ADS_INTERSTITIALS_INTERVAL_PREF);
            adsMinFreeRam = PlayerPrefs.GetInt(ADS_MIN_FREE_RAM_PREF);
            expiredVersions = PlayerPrefs.GetString(EXPIRED_VERSIONS_PREF);
            trackingsLogstashSampling = PlayerPrefs.GetInt(TRACKINGS_LOGSTASH_SAMPLING_PREF);
        }

        internal override void Save()
        {
            PlayerPrefs.SetInt(ADS_INTERSTITIALS_INTERVAL_PREF, adsInterstitialsInterval);
            PlayerPrefs.SetInt(ADS_MIN_FREE_RAM_PREF, adsMinFreeRam);
            PlayerPrefs.SetString(EXPIRED_VERSIONS_PREF, expiredVersions);
            PlayerPrefs.SetInt(TRACKINGS_LOGSTASH_SAMPLING_PREF, trackingsLogstashSampling);
            base.Save();
        }
    }
}
