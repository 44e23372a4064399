/*
 * Tests Tris through taps on named cells. Gioca alternates red and blue, starting with red.
 * Griglia writes nine cell contents directly, so the CPU helpers can be checked without playing.
 * The last test checks how difficoltaCalcolata moves with the score gap at Difficile.
 */
using CalveNor.TalviDex.Tris;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Tris: vittoria con la riga bianca, pareggio, punti fino alla vittoria, le scelte della CPU;
    /// e la difficoltà elastica di ControllerLivello su cui la CPU poggia
    /// </summary>
    public class TrisTests : Mondo
    {
        /// <summary>
        /// Short aliases, so the nine cells of a grid read row by row.
        /// </summary>
        private const ControllerTris.TipoTris X = ControllerTris.TipoTris.X, O = ControllerTris.TipoTris.O, _ = ControllerTris.TipoTris.VUOTO;

        private static ControllerTris Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Tris", difficolta);
            return Object.FindObjectOfType<ControllerTris>();
        }

        private static void Gioca(params int[] celle)
        {
            foreach (var cella in celle) Passi.Tap(Passi.Trova("Cella" + cella));
        }

        private static void Griglia(ControllerTris tris, params ControllerTris.TipoTris[] contenuti)
        {
            for (int i = 0; i < 9; i++) tris.griglia[i].contenuto = contenuti[i];
        }

        [Fact]
        public void TreInColonnaVinceIlRoundEAccendeLaSuaRiga()
        {
            var tris = Avvia();

            Gioca(0, 1, 3, 2, 6);

            Assert.Equal(1, tris.punteggioRosso);
            Assert.Equal(0, tris.punteggioBlu);
            Assert.True(tris.righeBianche[3].activeSelf);
            Assert.Equal("1", Controller.Instance.scrittaPuntiROSSO.text.Split(' ')[^1]);
        }

        [Fact]
        public void LaGrigliaPienaSenzaTrisEUnPareggioSenzaPunti()
        {
            var tris = Avvia();

            // X X O fills 0, 2, 3, 7 and 8 and O fills 1, 4, 5 and 6, which leaves no line. A
            // second later every cell is empty again.
            Gioca(0, 1, 2, 4, 3, 5, 7, 6, 8);

            Assert.Equal((0, 0), (tris.punteggioRosso, tris.punteggioBlu));
            Frames.Run(1f);
            Assert.All(tris.griglia, c => Assert.Equal(_, c.contenuto));
        }

        [Fact]
        public void ArrivatoAiPuntiPerVincereIlControllerDaLaVittoria()
        {
            var tris = Avvia();

            for (int round = 0; round < tris.punteggioPerVincere; round++)
            {
                // Each round red takes the top row and blue takes 3 and 4, with a 1 s pause
                // between rounds. The 3 s at the end lets the game return to the menu.
                Gioca(0, 3, 1, 4, 2);
                Frames.Run(1f);
            }

            Assert.True(tris.vinto);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void LaCPUVinceSePuoAltrimentiBloccaAltrimentiGiocaInUnaCellaVuota()
        {
            var tris = Avvia(Difficolta.Medio);

            // The CPU plays O. With O at 3 and 4 it wins at 5; with no win it blocks X at 2. On a
            // board where only cell 8 is empty it picks 8.
            Griglia(tris, X, X, _, O, O, _, X, _, _);
            Assert.Equal(5, tris.ControllaSePuoiVincere());
            Griglia(tris, X, X, _, O, _, _, _, _, _);
            Assert.Equal(-1, tris.ControllaSePuoiVincere());
            Assert.Equal(2, tris.ControllaSePuoiBloccare());
            Griglia(tris, X, O, X, X, O, O, O, X, _);
            Assert.Equal(8, tris.MettilaDoveVuoi());
        }

        [Fact]
        public void LaDifficoltaElasticaVaVersoLEstremoDifficileQuandoIlRossoEAvanti()
        {
            var tris = Avvia(Difficolta.Difficile);

            // Red two ahead gives the hard range's y. Blue two ahead, after gaining 4, gives x,
            // and the inverse is always 1 minus the value.
            tris.AumentaPunteggioGiocatore(Giocatore.Rosso, 2, false);
            Assert.Equal(tris.intervalloDifficoltaHard.y, tris.difficoltaCalcolata, 3);
            tris.AumentaPunteggioGiocatore(Giocatore.Blu, 4, false);
            Assert.Equal(tris.intervalloDifficoltaHard.x, tris.difficoltaCalcolata, 3);
            Assert.Equal(1f - tris.difficoltaCalcolata, tris.difficoltaCalcolataInversa, 3);
        }
    }
}
