using CalveNor.TalviDex.TapMatch.Services;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.TapMatch {
    internal class TapMatchGameOver : MonoBehaviour {
        private static readonly string PLACEMENT;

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

        public void SaveMePressed()
        {
        }

        public void ClosePressed()
        {
            AnalyticsService.Instance.LogEvent(AnalyticsService.GameOverDenied);
            SceneNavigator.InitializeInstance();
            PopUpCongratulazioni.showInterstitialAdOnNextExit = false;
            SceneNavigator.Instance.LoadScene(SceneNavigator.MAIN_MENU);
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
            GameModel.FinishedRoundOffline = false;
            GameModel.RevivingLevel = true;
            TapMatchController.instance.Inizializza();
        }
    }
}
