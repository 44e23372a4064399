/*
 * Holds app settings fetched from Firebase Remote Config and caches them in PlayerPrefs under
 * matching keys, so Load can restore the last known values with fallbacks. RetrieveValues reads
 * the fetched values, Save writes the current ones, and Load reads them back, with booleans stored
 * as 1 or 0 ints. Other code reads the values through the static instance, while only this class
 * can set them.
 */
using Firebase.RemoteConfig;
using UnityEngine;
using CalveNor.Shared.Models;

namespace CalveNor.TalviDex.Models
{
    internal class RemoteConfigModel : CalveNor.Shared.Models.RemoteConfigBase
    {
        internal float adsAdMobRatio { get; private set; }
        internal bool crossPromoFourPlayers { get; private set; }
        internal string gamesOrder { get; private set; }
        internal string gamesLayout { get; private set; }
        internal bool premiumForFree { get; private set; }
        internal bool rateAppUseOld { get; private set; }
        
        private const string ADS_ADMOB_RATIO_PREF = "adsAdMobRatio";
        private const string CROSS_PROMO_FOUR_PLAYERS_PREF = "crossPromoFourPlayers";
        private const string GAMES_ORDER_PREF = "gamesOrder";
        private const string GAMES_LAYOUT_PREF = "gamesLayout";
        private const string PREMIUM_FOR_FREE_PREF = "premiumForFree";
        private const string RATE_APP_USE_OLD_PREF = "rateAppUseOld";
        
        /// <summary>
        /// The cast throws if the shared base instance was created as another RemoteConfigBase
        /// type.
        /// </summary>
        public static RemoteConfigModel instance
        {
            get => (RemoteConfigModel) _instance;
        }

        private protected override void RetrieveValues()
        {
            // The remote value is a percentage, so 50 becomes 0.5, the same as the default Load
            // uses.
            adsAdMobRatio = (float) (Firebase.RemoteConfig.FirebaseRemoteConfig.DefaultInstance
                .GetValue(ADS_ADMOB_RATIO_PREF).DoubleValue / 100f);
            crossPromoFourPlayers = Firebase.RemoteConfig.FirebaseRemoteConfig.DefaultInstance
                .GetValue(CROSS_PROMO_FOUR_PLAYERS_PREF).BooleanValue;
            gamesOrder = Firebase.RemoteConfig.FirebaseRemoteConfig.DefaultInstance
                .GetValue(GAMES_ORDER_PREF).StringValue;
            gamesLayout = Firebase.RemoteConfig.FirebaseRemoteConfig.DefaultInstance
                .GetValue(GAMES_LAYOUT_PREF).StringValue;
            premiumForFree = Firebase.RemoteConfig.FirebaseRemoteConfig.DefaultInstance
                .GetValue(PREMIUM_FOR_FREE_PREF).BooleanValue;
            rateAppUseOld = Firebase.RemoteConfig.FirebaseRemoteConfig.DefaultInstance
                .GetValue(RATE_APP_USE_OLD_PREF).BooleanValue;
        }
        
        internal override void Load()
        {
            // Defaults apply only when a key was never saved; unset boolean keys read as 0 and so
            // as false.
            adsAdMobRatio = PlayerPrefs.GetFloat(ADS_ADMOB_RATIO_PREF, defaultValue: 0.5f);
            crossPromoFourPlayers = PlayerPrefs.GetInt(CROSS_PROMO_FOUR_PLAYERS_PREF) == 1;
            gamesOrder = PlayerPrefs.GetString(GAMES_ORDER_PREF);
            gamesLayout = PlayerPrefs.GetString(GAMES_LAYOUT_PREF, defaultValue: "ABCDCD");
            // With no saved value, premium for free is on exactly when the ads model is in debug
            // mode.
            premiumForFree = PlayerPrefs.GetInt(PREMIUM_FOR_FREE_PREF, defaultValue: GoogleAdsModel.instance.debugMode ? 1 : 0) == 1;
            rateAppUseOld = PlayerPrefs.GetInt(RATE_APP_USE_OLD_PREF) == 1;
        }

        internal override void Save()
        {
            PlayerPrefs.SetFloat(ADS_ADMOB_RATIO_PREF, adsAdMobRatio);
            PlayerPrefs.SetInt(CROSS_PROMO_FOUR_PLAYERS_PREF, crossPromoFourPlayers ? 1 : 0);
            PlayerPrefs.SetString(GAMES_ORDER_PREF, gamesOrder);
            PlayerPrefs.SetString(GAMES_LAYOUT_PREF, gamesLayout);
            PlayerPrefs.SetInt(PREMIUM_FOR_FREE_PREF, premiumForFree ? 1 : 0);
            PlayerPrefs.SetInt(RATE_APP_USE_OLD_PREF, rateAppUseOld ? 1 : 0);
        }
    }
}
