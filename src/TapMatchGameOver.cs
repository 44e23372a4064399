/*
 * Game-over panel opened by the controller when the stack fills. Save me loads a rewarded ad; once
 * its reward arrives, the panel closes, the level is marked as revived and the controller plays it
 * again, while declining logs the refusal and closes the scene.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.TapMatch {
    internal class TapMatchGameOver : MonoBehaviour {
        private static readonly string PLACEMENT = "SaveMe";

        [SerializeField]
        private Transizione transizione;

        internal void Open()
        {
            transizione.Appari();
        }

        private void Close()
        {
            transizione.Scompari();
        }

        // a rewarded ad (the ad stand-in never fills one): watched, the level is played again
        public void SaveMePressed()
        {
            RewardedAd.Load(PLACEMENT, new AdRequest(), (ad, error) =>
            {
                if (ad == null)
                {
                    Debug.Log($"[ADS] {PLACEMENT} non caricato: {error}");
                    // On a failed load the call passes false, so nothing happens and the panel
                    // stays open.
                    SaveMeRewarded(false, error.GetMessage());
                }
                else ad.Show(reward => SaveMeRewarded(true, reward.Type));
            });
        }

        public void ClosePressed()
        {
            AnalyticsService.Instance.LogEvent(AnalyticsService.GameOverDenied);
            Controller.Instance.ChiudiScena();
        }

        private void SaveMeRewarded(bool success, string adInfo)
        {
            if(success)
            {
                Continue();
            }
        }

        private void Continue()
        {
            Close();
            GameModel.FinishedRoundOffline = false;
            // Makes PlayLevelCo skip the start analytics for this replay.
            GameModel.RevivingLevel = true;
            TapMatchController.instance.Inizializza();
        }
    }
}
