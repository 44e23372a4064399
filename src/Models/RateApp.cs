using System;
using UnityEngine;
using CalveNor.Shared.Extensions;
using CalveNor.Shared.Models;

namespace CalveNor.TalviDex.Models
{
    internal class RateApp : RateAppBase
    {
        private static readonly string VALUTA_APP_HAS_ANSWERED_PLAYERPREF;
        private static readonly string VALUTA_APP_STARTED_COUNT_PLAYERPREF;

        /// <summary>
        /// Le partite giocate dopo le quali si chiede se l'app piace
        /// </summary>
        internal const int NUMBER_OF_GAMES_BEFORE_ASKING = 7;

        static RateApp()
        {
            // The static constructor runs on first use of RateApp, so the key keeps whatever
            // prefix RemoteConfigs held at that moment.
            VALUTA_APP_STARTED_COUNT_PLAYERPREF = RemoteConfigs.prefsStoragePrefix + "valutaAppStartedCount";
        }

        private static RateApp _instance;
        internal static RateApp instance => _instance ?? (_instance = new RateApp());
        internal override int maxRateCount => Int32.MaxValue;

        private bool askedInThisAppSession;

        /// <summary>
        /// Si chiede una volta per sessione, a chi non ha già dato un voto né chiesto di non essere più disturbato,
        /// dopo NUMBER_OF_GAMES_BEFORE_ASKING partite (User.numberOfGamesPlayed, che le risposte azzerano)
        /// </summary>
        private protected override bool ShouldAskNow()
        {
            var user = User.instance;
            if (askedInThisAppSession || user.ratedApp || user.dontAskMeToRateApp) return false;

            if (user.numberOfGamesPlayed >= NUMBER_OF_GAMES_BEFORE_ASKING)
            {
                // This is set before returning true, so later calls in this session return false
                // even while the count stays above the threshold.
                askedInThisAppSession = true;
                return true;
            }
            return false;
        }

        public RateApp()
        {
            // The stored value is loaded on construction, so the single instance starts with the
            // persisted rateCount.
            Load();
        }

        internal override void Load()
        {
            // A missing key reads as 0.
            rateCount = PlayerPrefs.GetInt(VALUTA_APP_STARTED_COUNT_PLAYERPREF);
        }

        internal override void Save()
        {
            PlayerPrefs.SetInt(VALUTA_APP_STARTED_COUNT_PLAYERPREF, rateCount);
            base.Save();
        }
    }
}
