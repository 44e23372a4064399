/*
 * Plays the sliding puzzle through the host. Each test starts the program, sets the difficulty on
 * Controller, chooses the game, waits one second and then taps tiles by object name. The host
 * seeds randomness when the game is chosen, so the 4 x 4 shuffle comes out the same on every run,
 * and one fixed tap sequence solves it. The tests assert on tile positions, the score text, the
 * win flag and the sprite rectangles. The last test calls Shuffler directly and checks the parity
 * of its result.
 */
using System;
using System.Linq;
using CalveNor.TalviDex.SlidingPuzzle;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Lo Sliding Puzzle: una partita dal menu fino al puzzle risolto; il tassello che scivola solo accanto al vuoto,
    /// il tabellone della difficoltà con i pezzi dell'immagine, il mescolamento che resta risolvibile
    /// </summary>
    public class SlidingPuzzleTests : Mondo
    {
        // I passi del README: con l'host che semina il caso alla scelta del gioco, il 4 x 4 è mescolato sempre così
        private const string Mosse = "10 9 4 5 3 4 5 3 0 1 6 2 3 5 4 0 1 6 2 3 6 2 3 7 11 14 13 10 9 8 12 13 14";

        private static SlidingPuzzleGameController Avvia(Difficolta difficolta = Difficolta.Medio)
        {
            Programma.Avvia();
            Controller.Instance.impostazioneDifficolta = difficolta;
            Programma.ScegliGioco("SlidingPuzzle", null);
            Passi.Esegui(new[] { "wait", "1" });
            return SlidingPuzzleGameController.Instance;
        }

        /// <summary>
        /// Turns "10 9" into tap SlideImage10, tap SlideImage9, so each tile number becomes one tap
        /// step.
        /// </summary>
        private static void Tocca(string tasselli) =>
            Passi.Esegui(tasselli.Split(' ').SelectMany(t => new[] { "tap", "SlideImage" + t }).ToArray());

        /// <summary>
        /// Looks a tile up under Tabellone by name; these tests use tile 15 as the empty cell.
        /// </summary>
        private static Transform Tassello(int numero) => Passi.Trova("Tabellone").transform.Find("SlideImage" + numero);

        [Fact]
        public void UnaPartitaFinisceConIlPuzzleRisolto()
        {
            var gioco = Avvia();

            // Slicing up to the last space drops the final "14", so every move but the last is
            // played and the puzzle must not yet count as won.
            Tocca(Mosse[..Mosse.LastIndexOf(' ')]);
            Frames.Run(0.5f);
            Assert.False(gioco.vinto);
            Tocca("14");
            Frames.Run(4f);

            Assert.True(gioco.vinto);
            Assert.All(UnityEngine.Object.FindObjectsOfType<SlidingPuzzleButton>(true), b => Assert.True(b.isInPlace));
            Assert.Equal(gioco.ImageReference.sprite, gioco.GetComponentsInChildren<SpriteRenderer>().Last().sprite);
            Assert.Equal("34", Controller.Instance.scrittaPuntiSingle.text);
        }

        [Fact]
        public void SoloIlTasselloAccantoAlVuotoScivolaEDaUnPunto()
        {
            Avvia();
            var vuoto = Tassello(15).localPosition;
            var lontano = Tassello(3).localPosition;
            var accanto = Tassello(10).localPosition;

            Tocca("3");
            // Tile 3 is not next to the empty cell, so it stays where it was, yet the score still
            // reads 1 after the tap.
            Assert.Equal(lontano, Tassello(3).localPosition);
            Assert.Equal("1", Controller.Instance.scrittaPuntiSingle.text);

            Tocca("10");
            // One second lets the slide finish, after which tile 10 and the empty cell have
            // swapped places.
            Frames.Run(1f);
            Assert.Equal(vuoto, Tassello(10).localPosition);
            Assert.Equal(accanto, Tassello(15).localPosition);
            Assert.Equal("2", Controller.Instance.scrittaPuntiSingle.text);
        }

        [Fact]
        public void LaDifficoltaDaIlSuoTabelloneConIPezziDellImmagine()
        {
            var gioco = Avvia(Difficolta.Facile);

            var tasselli = UnityEngine.Object.FindObjectsOfType<SlidingPuzzleButton>(true);
            // Facile gives a 3 x 3 board; passing true also counts inactive tiles.
            Assert.Equal(9, tasselli.Length);
            // Il pezzo N dell'immagine: colonna N / 3, riga N % 3 dall'alto (la y della texture sale dal basso)
            Assert.All(tasselli, t => Assert.Equal(new Rect(int.Parse(t.name[10..]) / 3 * 100f, (2 - int.Parse(t.name[10..]) % 3) * 100f, 100f, 100f),
                t.GetComponent<SpriteRenderer>().sprite.rect));
            Assert.Equal(gioco.ImageReference.sprite, Passi.Trova("Image").GetComponent<SpriteRenderer>().sprite);
        }

        [Fact]
        public void IlMescolamentoEUnaPermutazioneRisolvibileDellaGriglia()
        {
            // Shuffle returns positions centred on the origin. Adding 1.5 to x and subtracting y
            // from 1.5 maps -1.5..1.5 to 0..3, and column * 4 + row numbers the cells 0..15. For
            // example, (-1.5, 1.5) becomes 0 and (1.5, -1.5) becomes 15.
            var caselle = new Shuffler().Shuffle(4, 4, 1, 1)
                .Select(p => (int)Math.Round(p.x + 1.5f) * 4 + (int)Math.Round(1.5f - p.y)).ToArray();

            Assert.Equal(Enumerable.Range(0, 16), caselle.OrderBy(c => c));
            Assert.NotEqual(Enumerable.Range(0, 16), caselle);
            // Counts the pairs that are out of order. The last entry is the empty tile, and its
            // Manhattan distance from cell 15 must have the same parity as the inversion count,
            // which is the solvability rule for a 4 x 4 board.
            int inversioni = Enumerable.Range(0, 16).Sum(i => Enumerable.Range(i + 1, 15 - i).Count(j => caselle[i] > caselle[j]));
            int distanzaVuoto = 3 - caselle[15] / 4 + 3 - caselle[15] % 4;
            Assert.Equal(distanzaVuoto % 2, inversioni % 2);
        }
    }
}
