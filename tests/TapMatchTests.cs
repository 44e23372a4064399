/*
 * Drives TapMatch through the host program with scripted taps on named tiles, then checks the
 * level model, the scores and the level progression. Livello1 and NoveSenzaTris are internal so
 * that the first-defeat tutorial tests can replay the same taps. The tiles they name fit the
 * host's seed. Further tests skip the menu and load shipped levels straight through LevelLoader.
 * They check each level's icons with Risolvi, a depth-first search over a bitmask of picked-up
 * tiles. The reshuffle test runs the same search, starting from the tiles already picked.
 */
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.TapMatch;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TileMatch;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// TapMatch dal menu: un livello ripulito, le due metà del tabellone, il vassoio pieno e il game over; poi i livelli
    /// spediti (caricati dall'indice) e le icone date dal LevelInitializer, che lasciano il livello risolvibile
    /// </summary>
    public class TapMatchTests : Mondo
    {
        // il primo livello col seme dell'host: i tre 19 sopra, il 6, i due 6, i tre 16, i tre 1
        internal static readonly string[] Livello1 = { "1/1_0", "1/5_0", "1/1_2", "1/5_2", "0/0_0", "0/0_2", "0/2_0", "0/4_0", "0/4_2", "0/6_0", "0/2_2", "0/6_2" };

        // al secondo livello, nove tessere senza tre uguali: 17 17 18 18 15 14 19 16 16
        internal static readonly string[] NoveSenzaTris = { "2/1_2", "2/5_2", "1/1_1", "1/1_3", "0/0_0", "0/2_0", "0/0_2", "0/2_2", "0/2_4" };

        /// <summary>
        /// Starts the host and opens TapMatch, optionally at a difficulty, then finds the
        /// controller in the scene; Unity's FindObjectOfType gives null if choosing the game
        /// created none.
        /// </summary>
        private static TapMatchController Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("TapMatch", difficolta);
            return Object.FindObjectOfType<TapMatchController>();
        }

        /// <summary>
        /// Looks up each name just before tapping it, in the order given.
        /// </summary>
        internal static void Tocca(params string[] tessere)
        {
            foreach (var tessera in tessere) Passi.Tap(Passi.Trova(tessera));
        }

        [Fact]
        public void DaSoloRipulitoIlTabelloneIlLivelloEUnPuntoEVieneIlSuccessivo()
        {
            var partita = Avvia(Difficolta.Facile);

            // Level 1 has 12 tiles (see the loader test), so after the first cleared triple 3
            // tiles are solved and 9 remain.
            Tocca(Livello1.Take(3).ToArray());
            Assert.Equal(3, GameModel.TilesSolved);
            Assert.Equal(9, Level.current.remainingTiles.Count);
            Tocca(Livello1.Skip(3).ToArray());
            // The wait lets the next level load before its tile and view counts are read.
            Frames.Run(0.5f);

            Assert.Equal(1, partita.punteggioRosso);
            Assert.Equal(2, GameModel.LevelNumber);
            // Level 2 has 18 tiles, and exactly 18 TileView objects exist, so none of level 1's
            // views are left in the scene.
            Assert.Equal(18, Level.current.remainingTiles.Count);
            Assert.Equal(18, Object.FindObjectsOfType<CalveNor.TalviDex.TapMatch.Levels.View.TileView>().Length);
        }

        [Fact]
        public void InDueChiRipulisceLaSuaMetaPerPrimoSegnaEIlLivelloCambiaQuandoFinisconoEntrambi()
        {
            var partita = Avvia();

            // These are Livello1's taps without "0/2_2". Blue's half empties first and scores,
            // while two red tiles are still in the tray, so the level does not change yet.
            Tocca("1/1_0", "1/5_0", "1/1_2", "1/5_2", "0/0_0", "0/0_2", "0/2_0", "0/4_0", "0/4_2", "0/6_0", "0/6_2");
            Assert.Equal((0, 1), (partita.punteggioRosso, partita.punteggioBlu));
            Assert.Equal(1, GameModel.LevelNumber);
            Assert.Equal(2, Level.current.stack.tiles.Count);

            // The last tile also empties red's half. Red gets no point for finishing second, and
            // after the wait the level moves to 2.
            Tocca("0/2_2");
            Frames.Run(0.5f);
            Assert.Equal((0, 1), (partita.punteggioRosso, partita.punteggioBlu));
            Assert.Equal(2, GameModel.LevelNumber);
        }

        [Fact]
        public void IlVassoioPienoApreIlGameOverSalvamiNonHaPubblicitaChiudiTornaAlMenu()
        {
            // Level 1 is cleared, and the wait lets level 2 load before its nine tiles fill the
            // tray.
            Avvia();
            Tocca(Livello1);
            Frames.Run(1f);

            Tocca(NoveSenzaTris);
            Assert.True(Level.current.finished);
            Assert.Equal(Level.FinishReason.StackIsFull, Level.current.finishReason);
            Assert.Equal(1, LevelProgress.FindOrInitializeByLevelNumber(1).lostCount);
            // Once the level is finished, another tap adds nothing, and the tray stays at 9.
            Tocca("0/4_0");
            Assert.Equal(9, Level.current.stack.tiles.Count);

            // After SalvaMi the game over panel is still showing. Chiudi then removes the TapMatch
            // controller from the scene.
            Passi.Tap(Passi.Trova("SalvaMi"));
            Frames.Run(1f);
            Assert.True(Passi.Trova("GameOver").activeSelf);
            Passi.Tap(Passi.Trova("Chiudi"));
            Frames.Run(2f);
            Assert.Null(Object.FindObjectOfType<TapMatchController>());
        }

        /// <summary>
        /// Clears LevelLoader.levelConfigs so that every call reads the level index again, then
        /// loads by zero-based number with a fresh initializer; number 0 gives "Levels/1-1".
        /// </summary>
        private static Level Carica(int numero)
        {
            Giochi.RegistraLivelli();
            LevelLoader.levelConfigs = null;
            return LevelLoader.LoadLevel(numero, new GameLevelInitializer());
        }

        [Fact]
        public void ILivelliSpeditiSiCaricanoDallIndiceInOrdine()
        {
            // Numbers 0 to 2 give levels 1-1 to 1-3, with 12, 18 and 24 tiles on 2, 3 and 3
            // layers.
            var livelli = Enumerable.Range(0, 3).Select(Carica).ToList();

            Assert.Equal(new[] { "Levels/1-1", "Levels/1-2", "Levels/1-3" }, livelli.Select(l => l.path));
            Assert.Equal(new[] { 12, 18, 24 }, livelli.Select(l => l.allTiles.Count));
            Assert.Equal(new[] { 2, 3, 3 }, livelli.Select(l => l.layers.Count));
            // Both values come from the path alone: "Levels/1-3" gives chapter 1, and "Levels/1-2"
            // gives the tracking name "1-2".
            Assert.Equal(1, LevelLoader.GetChapterNumber("Levels/1-3"));
            Assert.Equal("1-2", LevelLoader.GetTrackingName("Levels/1-2"));
            // in cima solo le tessere che nessuna copre: al primo livello le quattro del secondo piano
            Assert.All(livelli[0].accessibleTiles, t => Assert.Equal(1, t.layerIndex));
            Assert.Equal(4, livelli[0].accessibleTiles.Count);
            // A covered bottom-layer tile ignores the click: OnClick returns null and the tile is
            // not picked up.
            Assert.Null(livelli[0].OnClick(livelli[0].layers[0].GetTileAtPosition(0, 0)));
            Assert.False(livelli[0].layers[0].GetTileAtPosition(0, 0).pickedUp);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void LeIconeATripletteLascianoIlLivelloRisolvibile(int numero)
        {
            // Seeds 0 to 4 give UnityEngine.Random five different sequences, so the icon
            // assignment is checked five times per level.
            for (int seme = 0; seme < 5; seme++)
            {
                Random.InitState(seme);
                var livello = Carica(numero);
                var tessere = livello.allTiles.ToList();

                // Every icon count is a multiple of three and at most iconsCount icons are used.
                // Risolvi then starts from mask 0, with nothing picked, and the tray size as its
                // limit.
                Assert.All(tessere.GroupBy(t => t.iconNumber), g => Assert.Equal(0, g.Count() % 3));
                Assert.True(tessere.Select(t => t.iconNumber).Distinct().Count() <= livello.levelJson.iconsCount);
                Assert.True(Risolvi(tessere, 0, new HashSet<long>(), livello.stack.maxSize), $"livello {numero}, seme {seme}");
            }
        }

        [Fact]
        public void IlRimescolamentoCambiaIPostiDelleIconeSulTabelloneELasciaIlLivelloRisolvibile()
        {
            // Seed 3 on level number 2, the 24-tile level, keeps the outcome of the reshuffle
            // fixed.
            Random.InitState(3);
            var livello = Carica(2);
            var tessere = livello.allTiles.ToList();
            // Two accessible tiles are taken first, so the tray is not empty. The sorted remaining
            // icons and the tray order are recorded before the reshuffle.
            foreach (var tessera in livello.accessibleTiles.Take(2).ToList()) livello.OnClick(tessera);
            var prima = livello.remainingTiles.Select(t => t.iconNumber).OrderBy(n => n).ToList();
            var vassoio = livello.stack.tiles.Select(t => t.iconNumber).ToList();
            var icone = tessere.ToDictionary(t => t, t => t.iconNumber);

            livello.levelInitializer.Reshuffle();

            // At least one board tile changes its icon. The multiset of board icons stays the
            // same, and the tray keeps its icons in the same order.
            Assert.Contains(livello.remainingTiles, t => t.iconNumber != icone[t]);
            Assert.Equal(prima, livello.remainingTiles.Select(t => t.iconNumber).OrderBy(n => n));
            Assert.Equal(vassoio, livello.stack.tiles.Select(t => t.iconNumber));
            // Sets bit i for each picked-up tile i; picks at indices 0 and 5 give 1 + 32 = 33. A
            // long holds the 24 tiles.
            var presi = tessere.Select((t, i) => t.pickedUp ? 1L << i : 0).Sum();
            Assert.True(Risolvi(tessere, presi, new HashSet<long>(), livello.stack.maxSize));
        }

        // una sequenza di tocchi che svuota il tabellone senza riempire il vassoio (le tessere prese sono i bit di presi)
        private static bool Risolvi(List<Tile> tessere, long presi, HashSet<long> visti, int posti)
        {
            // Succeeds when the lowest tessere.Count bits are all set; 12 tiles give 4095. A C#
            // long shift covers at most 63 tiles.
            if (presi == (1L << tessere.Count) - 1) return true;
            // The tray depends only on which tiles are picked, so a mask seen before (already
            // failed or still being searched) is cut off.
            if (!visti.Add(presi)) return false;
            // Works out the tray size from the mask: each icon keeps its picked count mod 3,
            // because full triples leave. Four of one icon and two of another give 1 + 2 = 3.
            var vassoio = tessere.Where((t, i) => (presi >> i & 1) == 1).GroupBy(t => t.iconNumber).Sum(g => g.Count() % 3);
            for (int i = 0; i < tessere.Count; i++)
            {
                var t = tessere[i];
                if ((presi >> i & 1) == 1) continue;
                // A tile is covered if any unpicked tile on a higher layer lies within TILE_SIZE
                // of it on both x and y.
                var coperta = tessere.Where((u, j) => (presi >> j & 1) == 0 && u.layerIndex > t.layerIndex
                    && Mathf.Abs(u.x - t.x) < Level.TILE_SIZE && Mathf.Abs(u.y - t.y) < Level.TILE_SIZE).Any();
                // A tile that completes a triple, with two of its icon already in the tray, is
                // always allowed. Any other tile is skipped if it would fill the tray: with 7
                // places and 6 in use, 6 + 1 >= 7 skips it.
                var nelVassoio = tessere.Where((u, j) => (presi >> j & 1) == 1 && u.iconNumber == t.iconNumber).Count() % 3;
                if (coperta || (nelVassoio < 2 && vassoio + 1 >= posti)) continue;
                if (Risolvi(tessere, presi | 1L << i, visti, posti)) return true;
            }
            return false;
        }
    }
}
