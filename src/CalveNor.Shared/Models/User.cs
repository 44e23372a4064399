/*
 * Holds the player's app-wide settings and counters: the first installed version, consent and ad
 * choices, rating answers and games played, each under its own PlayerPrefs key. The shared
 * instance is reached through SKUT.Instance. Load fills every field from PlayerPrefs and Save
 * writes them all back, while AppInstalled and RemoveAdsOpenedNow change one value and save at
 * once. Dates are kept either as DateTime through PlayerPrefsUtils or as local yyyy-MM-dd strings
 * compared with today.
 */
using System;
using CalveNor.Shared.Helpers;
using UnityEngine;

namespace CalveNor.Shared.Models
{
    internal class User : ModelBase
    {
        private static readonly string FIRST_APP_VERSION_PREF = RemoteConfigs.prefsStoragePrefix + "FirstInstalledAppVersion";
        private static readonly string LAST_ANR_AT_PREF = RemoteConfigs.prefsStoragePrefix + "userLastANRAt";
        private static readonly string REMOVE_ADS_LAST_OPENED_AT_PREF = RemoteConfigs.prefsStoragePrefix + "lastOpenedRemoveAdsAt";
        private static readonly string START_CONSENT_GIVEN_AT_PREF = RemoteConfigs.prefsStoragePrefix + "startConsentGivenAt";
        private static readonly string TARGETED_ADS_PREF = RemoteConfigs.prefsStoragePrefix + "TargetedAds";
        private static readonly string DONT_ASK_ME_TO_RATE_APP_PREF = RemoteConfigs.prefsStoragePrefix + "dontAskMeToRateApp";
        private static readonly string NUMBER_OF_GAMES_PLAYED_PREF = RemoteConfigs.prefsStoragePrefix + "numberOfGamesPlayed";
        private static readonly string RATED_APP_PREF = RemoteConfigs.prefsStoragePrefix + "ratedApp";
        private static readonly string DISLIKED_APP_PREF = RemoteConfigs.prefsStoragePrefix + "dislikedApp";

        private string _firstAppVersion;
        internal Version firstAppVersionAsVersion { get; private set; }

        internal DateTime lastANRAt;
        internal string removeAdsLastOpenedAt;
        internal DateTime startConsentGivenAt;
        internal bool targetedAds;
        internal int numberOfTimesDeferredPurchase;
        internal bool dontAskMeToRateApp;
        internal int numberOfGamesPlayed;
        internal bool ratedApp;
        internal bool dislikedApp;

        public static User instance
        {
            get
            {
                return SKUT.Instance.skutUser;
            }
        }

        internal string firstAppVersion
        {
            get
            {
                // Filled on first read: the stored version is read, and if that is blank too, the
                // running build's Application.version is used.
                if (string.IsNullOrWhiteSpace(_firstAppVersion))
                {
                    firstAppVersion = PlayerPrefsUtils.GetFirstAppVersion_From(FIRST_APP_VERSION_PREF);

                    if (string.IsNullOrWhiteSpace(_firstAppVersion)) firstAppVersion = Application.version;
                }

                return _firstAppVersion;
            }
            private set
            {
                _firstAppVersion = value;
                // Every assignment also parses the text into System.Version, which throws on text
                // that isn't a dotted version such as "1.4.2".
                firstAppVersionAsVersion = new Version(_firstAppVersion);
            }
        }

        internal bool removeAdsOpenedToday
        {
            get
            {
                // True only when the stored local date string equals today's; an empty or older
                // value gives false.
                return removeAdsLastOpenedAt == today;
            }
        }

        internal bool startConsentGiven
        {
            get
            {
                // A zero DateTime marks consent as never given; any stored moment counts as given.
                return startConsentGivenAt != default(DateTime);
            }
        }

        private string today
        {
            get
            {
                // Local date text in a fixed format, so a value written by RemoveAdsOpenedNow
                // matches for the whole calendar day.
                return DateTime.Now.ToString("yyyy-MM-dd");
            }
        }

        private protected override string storageName
        {
            get
            {
                return nameof(User);
            }
        }

        internal void AppInstalled()
        {
            // The getter already falls back to Application.version when nothing is stored, so on a
            // fresh install Save records the current build as the first version.
            if (string.IsNullOrWhiteSpace(firstAppVersion)) firstAppVersion = Application.version;

            Save();
        }

        internal void RemoveAdsOpenedNow()
        {
            removeAdsLastOpenedAt = today;

            Save();
        }

        internal override void Load()
        {
            firstAppVersion = PlayerPrefsUtils.GetFirstAppVersion_From(FIRST_APP_VERSION_PREF);
            lastANRAt = PlayerPrefsUtils.GetDateTimeFromString_From(LAST_ANR_AT_PREF);
            removeAdsLastOpenedAt = PlayerPrefs.GetString(REMOVE_ADS_LAST_OPENED_AT_PREF);
            startConsentGivenAt = PlayerPrefsUtils.GetDateTimeFromString_From(START_CONSENT_GIVEN_AT_PREF);
            // Booleans are stored as 1 or 0; PlayerPrefs reads a missing int key as 0, so missing
            // flags load as false and missing counts as 0.
            targetedAds = PlayerPrefs.GetInt(TARGETED_ADS_PREF) == 1 ? true : false;
            dontAskMeToRateApp = PlayerPrefs.GetInt(DONT_ASK_ME_TO_RATE_APP_PREF) == 1;
            numberOfGamesPlayed = PlayerPrefs.GetInt(NUMBER_OF_GAMES_PLAYED_PREF);
            ratedApp = PlayerPrefs.GetInt(RATED_APP_PREF) == 1;
            dislikedApp = PlayerPrefs.GetInt(DISLIKED_APP_PREF) == 1;
        }

        internal override void Save()
        {
            // Reads through the firstAppVersion getter, so a blank value is replaced by the
            // current build's version before it is written.
            PlayerPrefsUtils.SetFirstAppVersion(FIRST_APP_VERSION_PREF, firstAppVersion);
            PlayerPrefsUtils.SetDateTimeToString(LAST_ANR_AT_PREF, lastANRAt);
            PlayerPrefs.SetString(REMOVE_ADS_LAST_OPENED_AT_PREF, removeAdsLastOpenedAt);
            PlayerPrefsUtils.SetDateTimeToString(START_CONSENT_GIVEN_AT_PREF, startConsentGivenAt);
            PlayerPrefs.SetInt(TARGETED_ADS_PREF, targetedAds ? 1 : 0);
            PlayerPrefs.SetInt(DONT_ASK_ME_TO_RATE_APP_PREF, dontAskMeToRateApp ? 1 : 0);
            PlayerPrefs.SetInt(NUMBER_OF_GAMES_PLAYED_PREF, numberOfGamesPlayed);
            PlayerPrefs.SetInt(RATED_APP_PREF, ratedApp ? 1 : 0);
            PlayerPrefs.SetInt(DISLIKED_APP_PREF, dislikedApp ? 1 : 0);
        }
    }
}
