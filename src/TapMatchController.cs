using System;
using System.Collections;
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
        
        internal static TapMatchController instance;
        internal static Action<Level> OnBeforePlay = level => { };

        private Level lastPlayedLevel;

        private void Awake()
        {
            instance = this;
            TilesLoader.LoadTiles();
        }

        private void OnDestroy()
        {
            instance = null;
            OnBeforePlay = null;
        }

        public override void Start()
        {
            Inizializza();
        }

        public override void Inizializza()
        {
            StartCoroutine(PlayLevelCo());
        }

        IEnumerator PlayLevelCo()
        {
            yield return capsulaLivello.StartCoroutine(capsulaLivello.Inizialize());
            
            if (!GameModel.RevivingLevel)
            {
                if (!ProgressManager.GetLevelCompleted(ProgressManager.CompletedLevels) && !ProgressManager.GetLevelCompleted(ProgressManager.CompletedLevelsMultiplayer))
                {
                    AnalyticsService.Instance.LogEvent(AnalyticsService.LevelFirstStarted, "level_number", GameModel.LevelNumber);
                }
                AnalyticsService.Instance.LogEvent(AnalyticsService.LevelStarted, "level_number", GameModel.LevelNumber);
                AnalyticsService.Instance.SetProgress(AnalyticsService.Progress.Started, GameModel.LevelNumber.ToString());
            }
            
            (capsulaLivello as TapMatchCapsulaLivello).CreateLevel();
            GameModel.RevivingLevel = false;
            
            BannerManager.Print();
            
            LevelView levelView = FindObjectOfType<LevelView>();
            levelView.levelHandler = this;
             
            Level level = LevelManager.GetLevelByNumber((TapMatchLevelType)capsulaLivello.TipoDislivello, GameModel.LevelNumber);
            OnBeforePlay?.Invoke(level);
            
            lastPlayedLevel = null;
            
            levelView.levelHandler = this;
            levelView.PlayLevel(level);
        }

        void UpdateScore()
        {
            if(GameModel.LevelNumber <= 1)
                levelInfoValueText.text = GameModel.TilesSolved.ToString();
            else
                levelInfoValueText.text = GameModel.LevelNumber - 1 + " - " + GameModel.TilesSolved;
        }

        public void TilesSolved()
        {
        }

        void LevelViewHandler.LevelCompleted(Level level)
        {
            levelCompletato();
            CompareLevelScore(GameModel.TilesSolved);
            capsulaLivello.terminaGioco(true);
            AdManager.instance.PlayAd();
            StartCoroutine(PlayLevelCo());
        }

        IEnumerator LevelViewHandler.NextLevelCo(PowerView powerView)
        {
            if (GameModel.Player1CompletedLevel && GameModel.Player2CompletedLevel)
            {
                levelCompletato();
                CompareLevelScore(GameModel.TilesSolved);
                capsulaLivello.terminaGioco(true);
                GameModel.LevelNumber++;
                AdManager.instance.PlayAd();
                
                UpdateScore();
                
                MySaveManager.instance.SaveData();
                ControllerAnalytics.instance.LevelSuccessAndFail("Level Complete: " + GameModel.LevelNumber);

                
                StartCoroutine(PlayLevelCo());
            }
            yield return new WaitForSeconds(0.5f);
        }

        public void HapticFeedback()
        {
        }
    }
}
