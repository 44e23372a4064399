/*
 * Runs the tap-match level loop. Each call to Inizializza starts PlayLevelCo, which prepares the
 * level capsule, logs start analytics unless the level is being revived, loads the level for the
 * current level number, shows it to OnBeforePlay subscribers and hands it to the scene's
 * LevelViewBase with this controller as handler. The view reports back through LevelCompleted or
 * NextLevelCo, which record progress and best score, raise the level number, show an interstitial
 * and start PlayLevelCo again. Level.OnFinished reporting a full stack opens the game-over panel.
 */
using System;
using System.Collections;
using System.Linq;
using CalveNor.TileMatch;
using CalveNor.TalviDex.TapMatch.Shared.Model.Powers;
using GoogleMobileAds.Api;
using GoogleMobileAds;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View;
using CalveNor.TalviDex.TapMatch.Levels.View.Powers;
using TMPro;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch
{
    public class TapMatchController : ControllerLivello, LevelViewHandler
    {
        [SerializeField]
        private TMP_Text levelInfoValueText;
        [SerializeField]
        private TapMatchGameOver gameOver;
        [SerializeField]
        private TapMatchCapsulaLivello capsulaLivello;
        
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null whenever no controller is alive in
        /// the scene.
        /// </summary>
        internal static TapMatchController instance;
        /// <summary>
        /// Called with each loaded level before it is played; it starts as an empty lambda so
        /// subscribers can be added without a null check.
        /// </summary>
        internal static Action<Level> OnBeforePlay = level => { };

        private Level lastPlayedLevel;

        private void Awake()
        {
            instance = this;
            LevelLoader.levelConfigs = null;
            Level.OnFinished += LevelFinished;
        }

        private void OnDestroy()
        {
            instance = null;
            OnBeforePlay = null;
            Level.OnFinished -= LevelFinished;
        }

        public override void Start()
        {
            base.Start();
        }

        public override void Inizializza()
        {
            // The base setup runs only once, but every call starts a new play coroutine, which is
            // how the game-over revive replays the level.
            if (!inizializzato) base.Inizializza();
            StartCoroutine(PlayLevelCo());
        }

        IEnumerator PlayLevelCo()
        {
            if (vinto) yield break;
            yield return capsulaLivello.StartCoroutine(capsulaLivello.Inizialize());
            
            // A revived level skips the start analytics; the flag is cleared after CreateLevel so
            // only that one replay counts as a revive.
            if (!GameModel.RevivingLevel)
            {
                if (!ProgressManager.GetLevelCompleted(ProgressManager.CompletedLevels) && !ProgressManager.GetLevelCompleted(ProgressManager.CompletedLevelsMultiplayer))
                {
                    AnalyticsService.Instance.LogEvent(AnalyticsService.LevelFirstStarted, "level_number", GameModel.LevelNumber);
                }
                AnalyticsService.Instance.LogEvent(AnalyticsService.LevelStarted, "level_number", GameModel.LevelNumber);
                AnalyticsService.Instance.SetProgress(AnalyticsService.Progress.Started, GameModel.LevelNumber.ToString());
            }
            
            capsulaLivello.CreateLevel();
            GameModel.RevivingLevel = false;
            
            AdManager.Instance.ShowBanner();
            
            LevelViewBase levelView = FindObjectOfType<LevelViewBase>();
            levelView.levelHandler = this;
             
            // The level number is 1-based and wraps over the sorted configs: with 10 configs,
            // level 1 loads index 0 and level 11 loads index 0 again.
            Level level = LevelLoader.LoadLevel((GameModel.LevelNumber - 1) % LevelLoader.levelConfigs.GetAllSorted().Count(), new GameLevelInitializer());
            // Subscribers such as tutorials see the level before the view starts playing it.
            OnBeforePlay?.Invoke(level);
            
            lastPlayedLevel = null;
            
            levelView.levelHandler = this;
            levelView.PlayLevel(level);
        }

        void UpdateScore()
        {
            // Level 1 shows only the tiles count; level 3 with 12 tiles shows "2 - 12".
            if(GameModel.LevelNumber <= 1)
                levelInfoValueText.text = GameModel.TilesSolved.ToString();
            else
                levelInfoValueText.text = GameModel.LevelNumber - 1 + " - " + GameModel.TilesSolved;
        }

        public void TilesSolved()
        {
            // Each call adds three to the running count.
            GameModel.TilesSolved += 3;
            UpdateScore();
        }

        void LevelViewHandler.LevelCompleted(Level level)
        {
            levelCompletato();
            CompareLevelScore(GameModel.TilesSolved);
            capsulaLivello.terminaGioco(true);
            GameModel.LevelNumber++;
            AdManager.ShowInterstitial(null, AdManager.INTERSTITIAL);
            StartCoroutine(PlayLevelCo());
        }

        IEnumerator LevelViewHandler.NextLevelCo(PowerView powerView)
        {
            // the first of the two to clear his half scores the level
            if (GameModel.Player1CompletedLevel != GameModel.Player2CompletedLevel)
                AumentaPunteggioGiocatore(GameModel.Player1CompletedLevel ? Giocatore.Rosso : Giocatore.Blu);
            // When the second player finishes, the flags are equal, so no extra point is given and
            // this block closes the level; levelCompletato resets both flags to false for the next
            // level.
            if (GameModel.Player1CompletedLevel && GameModel.Player2CompletedLevel)
            {
                levelCompletato();
                CompareLevelScore(GameModel.TilesSolved);
                capsulaLivello.terminaGioco(true);
                GameModel.LevelNumber++;
                AdManager.ShowInterstitial(null, AdManager.INTERSTITIAL);
                
                UpdateScore();
                
                PlayerPrefs.Save();
                // Logged after the increment, so finishing level 4 logs "Level Complete: 5".
                AnalyticsService.Instance.LogEvent("Level Complete: " + GameModel.LevelNumber);

                
                StartCoroutine(PlayLevelCo());
            }
            // Runs on every call, whether or not the level was closed.
            yield return new WaitForSeconds(0.5f);
        }

        public void HapticFeedback()
        {
            Handheld.Vibrate();
        }

        // the level counts as completed in its mode; alone, each level is a point
        private void levelCompletato()
        {
            ProgressManager.SetLevelCompleted(GameModel.multiplayer ? ProgressManager.CompletedLevelsMultiplayer : ProgressManager.CompletedLevels);
            // In multiplayer the points come from NextLevelCo instead.
            if (!GameModel.multiplayer) AumentaPunteggioGiocatore(Giocatore.Rosso);
            GameModel.Player1CompletedLevel = GameModel.Player2CompletedLevel = false;
        }

        private void CompareLevelScore(int tilesSolved)
        {
            ProgressManager.CompareBestScore(tilesSolved);
        }

        // a rewarded ad for a power (the ad stand-in never fills one): watched, the power's video amount is added
        internal void ShowRewardedAdPile(string shortType = null)
        {
            RewardedAd.Load(REWARDED_AD_PLACEMENT_STRING, new AdRequest(), (ad, error) =>
            {
                // A failed load is only logged and no power is given.
                if (ad == null) Debug.Log($"[ADS] {REWARDED_AD_PLACEMENT_STRING} non caricato: {error}");
                else ad.Show(reward => Power.FindByShortType(shortType)?.VideoWatched());
            });
        }

        // a full stack: the game over, with its save me
        private void LevelFinished(Level level)
        {
            // Other finish reasons do nothing here.
            if (level.finishReason == Level.FinishReason.StackIsFull) gameOver.Open();
        }
    }
}
