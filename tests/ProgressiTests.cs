/*
 * Checks that single-player progress is saved and survives a relaunch: the Block Puzzle record,
 * the Sliding Puzzle level, and the daily, weekly, monthly and all-time records. Each Block Puzzle
 * game begins with NuovoAvvio, so between the three games of the record test only saved data
 * carries over.
 */
using System;
using System.Linq;
using CalveNor.Shared.Helpers;
using CalveNor.Shared.Models;
using CalveNor.TalviDex.BlockPuzzle;
using CalveNor.TalviDex.Model;
using CalveNor.TalviDex.SlidingPuzzle;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// I progressi del giocatore singolo: il record del Block Puzzle che solo uno migliore sostituisce, il livello dello
    /// Sliding Puzzle vinto con il menu del livello successivo, tutti e due a un nuovo avvio; i record dei periodi
    /// </summary>
    public class ProgressiTests : Mondo
    {
        // Le partite del README: 36 punti e 50 punti
        private const string Partita36 = "drag Piece0 Slot2_2 drag Piece1 Slot4_4 drag Piece2 Slot1_1 wait 1 drag Piece0 Slot5_5 drag Piece1 " +
            "Slot1_4 drag Piece2 Slot3_6 wait 1 drag Piece0 Slot3_1 wait 1 drag Piece1 Slot3_3 drag Piece2 Slot3_6 wait 1 drag Piece0 " +
            "Slot5_0 drag Piece1 Slot1_7 drag Piece2 Slot7_7 wait 1 drag Piece0 Slot7_2 drag Piece2 Slot1_2 wait 3";
        private const string Partita50 = "drag Piece0 Slot0_2 drag Piece1 Slot2_1 drag Piece2 Slot4_0 wait 1 drag Piece0 Slot6_0 drag Piece1 " +
            "Slot5_1 drag Piece2 Slot7_3 wait 1.5 drag Piece0 Slot1_1 wait 1.5 drag Piece1 Slot5_2 drag Piece2 Slot3_2 wait 1.5 drag Piece2 " +
            "Slot1_6 drag Piece0 Slot6_5 drag Piece1 Slot5_6 wait 1.5 drag Piece0 Slot3_4 drag Piece1 Slot0_0 wait 3";

        /// <summary>
        /// Returns the controller once the script has ended, so callers read the end-of-game state.
        /// </summary>
        private static BlockPuzzleController GiocaBlockPuzzle(string passi)
        {
            NuovoAvvio();
            Programma.Avvia();
            Programma.ScegliGioco("BlockPuzzle", null);
            Passi.Esegui(passi.Split(' '));
            return UnityEngine.Object.FindObjectOfType<BlockPuzzleController>();
        }

        [Fact]
        public void IlRecordRestaESoloUnoMiglioreLoSostituisce()
        {
            // 36 beats the empty record and 50 beats 36, so both games show the new-score object.
            Assert.True(GiocaBlockPuzzle(Partita36).newScoreObject.activeSelf);
            Assert.True(GiocaBlockPuzzle(Partita50).newScoreObject.activeSelf);

            // Playing the 36-point game again after 50 ends without a new record.
            var gioco = GiocaBlockPuzzle(Partita36);

            Assert.True(gioco.vinto);
            Assert.True(gioco.noNewScoreObject.activeSelf);
            // The record stored for level 1 stays at 50.
            Assert.Equal(50, GestoreNew.GetHighscore(BloccoGioco.BLOCK_PUZZLE, 1));
        }

        [Fact]
        public void IlLivelloVintoPortaAlSuccessivoCheRestaAUnNuovoAvvio()
        {
            Programma.Avvia();
            Programma.ScegliGioco("SlidingPuzzle", null);
            // Each number becomes a "tap SlideImageN" step, so this sequence solves level 1, with
            // a wait before it and after it.
            Passi.Esegui(("wait 1 " + string.Join(" ", "10 9 4 5 3 4 5 3 0 1 6 2 3 5 4 0 1 6 2 3 6 2 3 7 11 14 13 10 9 8 12 13 14"
                .Split(' ').Select(t => "tap SlideImage" + t)) + " wait 4").Split(' '));

            var menu = ControllerMenu.Instance.menuSingleGameNextLevel;
            Assert.True(menu.gameObject.activeSelf);
            // The next-level menu shows the number of the level just unlocked.
            Assert.Equal("2", menu.livello.text);

            Passi.Tap(Passi.Trova("ProssimoLivello"));
            Frames.Run(2.5f);
            Assert.False(menu.gameObject.activeSelf);
            // Once the menu closes, level 2 is being played and is not yet won.
            Assert.False(SlidingPuzzleGameController.Instance.vinto);

            NuovoAvvio();
            // After the relaunch, the level number is read back from saved data.
            Assert.Equal(2, GameUser.FindOrInitialize("slidingpuzzle").levelNumber);
        }

        [Fact]
        public void IlGiornoLaSettimanaEIlMeseContanoSoloILoroGiorni()
        {
            // 30 giorni fino a tre giorni fa: 40 quel giorno, 60 cinque giorni prima, 80 dieci giorni prima; 90 da più di un mese
            var giorni = new int[30];
            (giorni[29], giorni[24], giorni[19]) = (40, 60, 80);
            // Index 29 is the last recorded day, three days ago. Index 24 is eight days ago and
            // index 19 is thirteen days ago.
            PlayerPrefsUtils.SetTemporalHighscores("DailyTemporalHighscores@Prova@1", giorni.ToList());
            PlayerPrefsUtils.SetDateTimeToString("DateOfLastDailyScoreWasRecordedFor@Prova@1", DateTime.Now.AddDays(-3));
            // 90 exists only in the all-time record, older than the 30 stored days.
            PlayerPrefs.SetInt("AllTimeTemporalHighscores@Prova@1", 90);

            var record = TemporalHighscores.FindOrInitialize("Prova");
            // The expected values are: today 30; week 40, from three days ago, since 60 at eight
            // days is out of range; month 80, at thirteen days; all time 90.
            record.TrackScore(30);
            Assert.Equal((30, 40, 80, 90), (record.GetToday(), record.GetWeek(), record.GetMonth(), record.GetAllTime()));
            // 45 raises today and the week, and 35 changes nothing. The relaunch then shows both
            // were saved.
            record.TrackScore(45);
            record.TrackScore(35);

            NuovoAvvio();
            record = TemporalHighscores.FindOrInitialize("Prova");
            Assert.Equal((45, 45, 80, 90), (record.GetToday(), record.GetWeek(), record.GetMonth(), record.GetAllTime()));
        }
    }
}
