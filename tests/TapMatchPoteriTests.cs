/*
 * Tests TapMatch powers and tutorials by tapping tiles and power buttons found by name, then
 * reading Level.current, GameModel and the Power counts. The constructor clears Power's cached
 * powersByType through reflection, so each test reloads the counts from its own PlayerPrefs.
 * IlContoResta repeats that reset after NuovoAvvio to prove the count was saved. Single-player
 * tests go through AvviaDopoIlTutorial, which first finishes the first level's tutorial trio;
 * two-player tests pick no difficulty.
 */
using System.Linq;
using System.Reflection;
using CalveNor.TalviDex.TapMatch;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View;
using CalveNor.TalviDex.TapMatch.Shared.Model.Powers;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// I poteri di TapMatch dai loro bottoni, su un livello in gioco (il primo col seme dell'host: 19 19 19 sopra), e il loro conto
    /// </summary>
    public class TapMatchPoteriTests : Mondo
    {
        public TapMatchPoteriTests()
        {
            // i poteri si ricaricano dai PlayerPrefs di questo test, come a un nuovo avvio
            typeof(Power).GetField("powersByType", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        // il gioco da solo, dopo il tutorial del primo livello (il tris dei 19)
        private static void Avvia()
        {
            Programma.Avvia();
            Programma.ScegliGioco("TapMatch", Difficolta.Facile);
        }

        private static void AvviaDopoIlTutorial()
        {
            Avvia();
            // These three taps are the tutorial's trio; they leave three tiles solved before the
            // test proper starts.
            Tocca("1/1_0", "1/5_0", "1/1_2");
        }

        private static void Tocca(params string[] nomi)
        {
            foreach (var nome in nomi) Passi.Tap(Passi.Trova(nome));
            // One 0.2 s run after all the taps, not after each one, lets their effects settle
            // before the asserts.
            Frames.Run(0.2f);
        }

        [Fact]
        public void IndietroRimetteSulTabelloneLUltimaTesseraPresa()
        {
            AvviaDopoIlTutorial();
            // Two tiles go to the stack and Indietro returns the last one, 0/0_0, to its board
            // parent; the Back count is expected at 19 after this use.
            Tocca("1/5_2", "0/0_0", "PotereIndietro");

            Assert.Equal(1, Level.current.stack.tiles.Count);
            Assert.Equal("0", Passi.Trova("0/0_0").transform.parent.name);
            Assert.Equal(19, Power.FindByShortType("Back").amount);
            // With 1/5_2 still in the stack, these two taps make a trio, so six tiles are solved.
            Tocca("0/0_0", "0/0_2");
            Assert.Equal(6, GameModel.TilesSolved);
        }

        [Fact]
        public void CompletaPrendeDalTabelloneLeTessereCheMancanoAlTris()
        {
            AvviaDopoIlTutorial();
            // Completa takes the tiles still needed for the trio of 1/5_2 from the board, leaving
            // the stack empty and six tiles on the board.
            Tocca("1/5_2", "PotereCompleta");

            Assert.Equal(6, GameModel.TilesSolved);
            Assert.Empty(Level.current.stack.tiles);
            Assert.Equal(6, Level.current.remainingTiles.Count);
            Assert.Equal(19, Power.FindByShortType("Complete").amount);
        }

        [Fact]
        public void RimescolaRidaLeIconeEOgniTesseraPrendeLaVistaDellaSua()
        {
            AvviaDopoIlTutorial();
            // Snapshot of each tile's icon before the shuffle, so the check can require at least
            // one change and then match every view to its model.
            var prima = Level.current.remainingTiles.ToDictionary(t => t, t => t.iconNumber);
            Tocca("PotereRimescola");

            var vista = Object.FindObjectOfType<LevelViewBase>();
            Assert.Contains(prima.Keys, t => t.iconNumber != prima[t]);
            Assert.All(Level.current.remainingTiles, t => Assert.Equal(t.iconNumber, vista.FindTileView(t).iconNumber));
            Assert.Equal(19, Power.FindByShortType("Reshuffle").amount);
        }

        [Fact]
        public void IlTutorialDelPrimoLivelloBloccaLeAltreTessereEFinisceColTris()
        {
            Avvia();
            Assert.True(Passi.Trova("Tutorials").activeSelf);

            // During the tutorial, taps on tiles other than the expected one leave the stack
            // empty; the Completa used there keeps its count at 20.
            Tocca("1/5_2", "1/5_0");
            Assert.Empty(Level.current.stack.tiles);
            Tocca("1/1_0", "1/5_2");
            Assert.Single(Level.current.stack.tiles);
            Tocca("1/5_0", "PotereCompleta", "1/1_2");
            Assert.Equal(20, Power.FindByShortType("Complete").amount);
            Assert.Equal(3, GameModel.TilesSolved);
            Assert.Null(Object.FindObjectOfType<CalveNor.TalviDex.TapMatch.Tutorials.TutorialsView>());
            Tocca("1/5_2");
            Assert.Single(Level.current.stack.tiles);
        }

        // in due, i primi quattro livelli vinti a turno da Rosso e da Blu (col seme dell'host): il quinto si gioca sul 2-2
        private static readonly string[] QuattroLivelli =
        {
            string.Join(" ", TapMatchTests.Livello1),
            "2/5_2 1/5_1 2/1_2 0/4_0 0/6_0 1/5_3 0/6_2 1/1_1 0/2_0 1/1_3 0/2_2 0/2_4 0/4_2 0/4_4 0/0_0 0/6_4 0/0_2 0/0_4",
            "2/2_2 2/8_2 1/7_3 1/1_1 1/1_3 1/9_3 0/0_0 0/0_2 0/10_4 0/0_4 0/8_4 1/3_1 0/2_0 1/3_3 0/2_4 1/7_1 0/6_2 0/2_2 0/4_2 1/9_1 0/8_2 0/10_2 0/8_0 0/10_0",
            "1/5_0 0/4_0 0/6_0 1/5_2 0/6_2 1/1_0 1/1_2 0/0_2 0/2_2 0/4_2 0/0_0 0/2_0",
        };

        [Fact]
        public void IlTutorialDelQuintoLivelloAspettaUnaTesseraBloccaIlRestoEFinisceColTocco_DiIndietro()
        {
            // No difficulty means two players; each string in QuattroLivelli is tapped through,
            // with a second between levels.
            Programma.Avvia();
            Programma.ScegliGioco("TapMatch", null);
            foreach (var livello in QuattroLivelli)
            {
                foreach (var tessera in livello.Split(' ')) Passi.Tap(Passi.Trova(tessera));
                Frames.Run(1f);
            }
            var partita = Object.FindObjectOfType<TapMatchController>();
            Assert.Equal((5, 2, 2), (GameModel.LevelNumber, partita.punteggioRosso, partita.punteggioBlu));
            Assert.True(Passi.Trova("BackPowerTutorial").activeInHierarchy);

            // la prima tessera va nel vassoio, poi il dito indica Indietro e il resto non fa nulla
            Tocca("2/1_2", "2/5_2", "PotereCompleta");
            // After the first tile is taken, Completa is expected to have done nothing and cost
            // nothing until Indietro is tapped.
            Assert.Single(Level.current.stack.tiles);
            Assert.Equal(20, Power.FindByShortType("Complete").amount);
            Tocca("PotereIndietro");
            Frames.Run(0.5f);
            Assert.Empty(Level.current.stack.tiles);
            Assert.Equal(19, Power.FindByShortType("Back").amount);
            Assert.Null(Object.FindObjectOfType<CalveNor.TalviDex.TapMatch.Tutorials.TutorialsView>());
            Tocca("2/5_2");
            Assert.Single(Level.current.stack.tiles);
        }

        [Fact]
        public void InDue_CompletaCheSvuotaLeDueMetaInUnaMossaDaIlPuntoARossoEPassaAlLivelloDopo()
        {
            Programma.Avvia();
            Programma.ScegliGioco("TapMatch", null);
            // After these ten taps Completa makes the last move, which is expected to give Red the
            // point and move on to level 2.
            Tocca("1/1_0", "1/5_0", "1/1_2", "1/5_2", "0/4_0", "0/4_2", "0/0_0", "0/0_2", "0/2_0", "0/6_0", "PotereCompleta");
            Frames.Run(1f);

            var partita = Object.FindObjectOfType<TapMatchController>();
            Assert.Equal((2, 1, 0), (GameModel.LevelNumber, partita.punteggioRosso, partita.punteggioBlu));
            Tocca("2/5_2");
            Assert.Single(Level.current.stack.tiles);
        }

        [Fact]
        public void IlContoResta_AZeroIlPotereNonFaNulla()
        {
            AvviaDopoIlTutorial();
            Tocca("1/5_2", "PotereCompleta");
            NuovoAvvio();
            // Clearing the cache after NuovoAvvio makes Power read the saved count again, which
            // must still be 19.
            typeof(Power).GetField("powersByType", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Assert.Equal(19, Power.FindByShortType("Complete").amount);

            AvviaDopoIlTutorial();
            // Setting usedCount to 20 brings the amount to 0; Completa then changes nothing: the
            // stack keeps its tile and only the tutorial's three tiles are solved.
            Power.FindByShortType("Complete").usedCount = 20;
            Tocca("1/5_2", "PotereCompleta");
            Assert.Equal(3, GameModel.TilesSolved);
            Assert.Equal(1, Level.current.stack.tiles.Count);
            Assert.Equal(0, Power.FindByShortType("Complete").amount);
        }
    }
}
