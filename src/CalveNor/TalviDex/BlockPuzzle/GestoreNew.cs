using System;
using System.Collections.Generic;
using CalveNor.Shared.Models;
using UnityEngine;

namespace CalveNor.TalviDex.BlockPuzzle
{
    /// <summary>
    /// I giochi del gestore
    /// </summary>
    public enum BloccoGioco
    {
        BLOCK_PUZZLE
    }

    /// <summary>
    /// Il gestore dei giochi a blocchi: la difficoltà del Block Puzzle (quella scelta nel menu), i record per gioco e
    /// difficoltà, la skin e i colori del badge, le classifiche del giorno, della settimana, del mese e di sempre.
    /// I record stanno nei PlayerPrefs (TemporalHighscores, il livello è la difficoltà); le classifiche restano per la sessione.
    /// </summary>
    public static class GestoreNew
    {
        public static readonly ScoreReport ScoreReport = new ScoreReport();
        /// <summary>
        /// There is one list per game for each period. The argument is the number of days to reset,
        /// and 0 means all-time.
        /// </summary>
        public static readonly List<ScorePrizes> DailyScorePrizes = ScorePrizes.Tutti(1);
        public static readonly List<ScorePrizes> WeeklyScorePrizes = ScorePrizes.Tutti(7);
        public static readonly List<ScorePrizes> MonthlyScorePrizes = ScorePrizes.Tutti(30);
        public static readonly List<ScorePrizes> AllTimeScorePrizes = ScorePrizes.Tutti(0);

        // Le skin scelte dal giocatore (la prima finché non ne sceglie un'altra), con i colori della skin
        public static TabellaColori GetCurrentLevelColorTable { get; } = new TabellaColori();
        /// <summary>
        /// PlayerPrefs.GetInt returns 0 for a key that was never set, so the first skin is the
        /// default until one is saved.
        /// </summary>
        public static int GetCurrentBlockPuzzleSkin(int difficolta) => PlayerPrefs.GetInt("SkinBlockPuzzle_" + difficolta);
        public static int GetCurrentLevelSkin(BloccoGioco gioco) => PlayerPrefs.GetInt("Skin_" + gioco);

        public static string NicknameDaInviareAlServer => PlayerPrefs.GetString("Nickname");

        /// <summary>
        /// This is the menu's difficulty enum as an integer. The same number is the skin key suffix
        /// and the highscore level.
        /// </summary>
        public static int GetDifficoltaBlockPuzzle() => (int)Controller.Instance.impostazioneDifficolta;

        /// <summary>
        /// Highscores are keyed by the game's enum name, with the difficulty as the level.
        /// </summary>
        public static int GetHighscore(BloccoGioco gioco, int difficolta) => TemporalHighscores.FindOrInitialize(gioco.ToString(), difficolta).GetAllTime();

        public static void SetHighscore(BloccoGioco gioco, int difficolta, int punteggio) => TemporalHighscores.FindOrInitialize(gioco.ToString(), difficolta).TrackScore(punteggio);
    }

    /// <summary>
    /// La classifica di un periodo (di giorni giorni, 0 per sempre) per un gioco: i punteggi fatti, per skin, ai primi rank posti
    /// </summary>
    public class ScorePrizes
    {
        public BloccoGioco bloccoGioco;
        public int rank = 10;
        public List<SkinScores> Scores = new List<SkinScores> { new SkinScores() };
        private int giorni;

        /// <summary>
        /// The countdown starts from today's midnight. With giorni 1 at 18:00 it leaves 6 hours;
        /// with giorni 7 it leaves six days and 6 hours. With 0 the period never resets.
        /// </summary>
        public TimeSpan TimeToReset => giorni == 0 ? TimeSpan.MaxValue : DateTime.Today.AddDays(giorni) - DateTime.Now;

        public static List<ScorePrizes> Tutti(int giorni)
        {
            var tutti = new List<ScorePrizes>();
            foreach (BloccoGioco gioco in Enum.GetValues(typeof(BloccoGioco))) tutti.Add(new ScorePrizes { bloccoGioco = gioco, giorni = giorni });
            return tutti;
        }
    }

    public class SkinScores
    {
        public int skinID;
        private readonly List<int> punteggi = new List<int>();

        public void SaveScore(int punteggio)
        {
            punteggi.Add(punteggio);
            // The list is kept in descending order, so an index plus one is the place.
            punteggi.Sort((a, b) => b.CompareTo(a));
        }

        /// <summary>
        /// Il punteggio come posto in classifica ("1°"), "-" se è oltre i primi rank
        /// </summary>
        public string GetScoreAs(int rank, int punteggio)
        {
            // IndexOf finds the first match, so tied scores share the best place: in 50, 30, 30 a
            // score of 30 is "2°". A score not in the list gives 0 and "-".
            int posto = punteggi.IndexOf(punteggio) + 1;
            return posto > 0 && posto <= rank ? posto + "°" : "-";
        }
    }

    /// <summary>
    /// I colori di una skin: il primario per lo sfondo del badge, il secondario per il suo punteggio
    /// </summary>
    public class TabellaColori
    {
        public ColoreTabella primario = new ColoreTabella { colore = Color.white };
        public ColoreTabella secondario = new ColoreTabella { colore = Color.black };
    }

    public class ColoreTabella
    {
        public Color colore;

        /// <summary>
        /// Both getters return the same colour. Its role comes from being primario or secondario.
        /// </summary>
        public Color GetColoreSfondoBadge() => colore;
        public Color GetColorePunteggioBadge() => colore;
    }

    /// <summary>
    /// L'invio del punteggio alle classifiche online: il loro server non c'è, il punteggio va solo nel log
    /// </summary>
    public class ScoreReport
    {
        public void SubmitScore(int gioco, int difficolta, int punteggio, int skin, TabellaColori colori, int skinLivello, string nickname, int secondiAlReset)
        {
            Debug.Log($"[ScoreReport] gioco {gioco}, difficoltà {difficolta}: {punteggio} punti");
        }
    }
}
