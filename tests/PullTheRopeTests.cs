using System.Linq;
using CalveNor.TalviDex.PullTheRope;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del tiro alla fune: ogni tocco tira la corda verso chi tocca, di più man mano che i tocchi crescono, ma
    /// non mentre la gamba si muove; la bandierina oltre una soglia dà il round, poi la corda torna al centro; la CPU tira
    /// da sola; ai punti per vincere il Controller dà la vittoria
    /// </summary>
    public class PullTheRopeTests : Mondo
    {
        private static ControllerPullTheRope Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("PullTheRope", difficolta);
            return Object.FindObjectOfType<ControllerPullTheRope>();
        }

        /// <summary>
        /// Taps are 0.05 seconds apart, which is quick enough to fall while the leg is still
        /// moving.
        /// </summary>
        private static void Tira(string bottone, int volte) =>
            Passi.Esegui(Enumerable.Repeat($"tap {bottone} wait 0.05", volte).SelectMany(p => p.Split(' ')).ToArray());

        private static float Corda() => Passi.Trova("MovingParts").transform.localPosition.y;

        [Fact]
        public void ChiTiraLaCordaOltreLaSuaSogliaVinceIlRoundEAlTerzoLaPartita()
        {
            var corda = Avvia();

            // 14 quick taps take the rope past the threshold, which scores one round.
            Tira("TiraRosso", 14);
            Assert.Equal((1, 0), (corda.punteggioRosso, corda.punteggioBlu));
            Frames.Run(1.5f);
            Tira("TiraBlu", 14);
            Assert.Equal((1, 1), (corda.punteggioRosso, corda.punteggioBlu));
            Frames.Run(1.5f);
            Tira("TiraRosso", 14);
            Frames.Run(1.5f);
            Tira("TiraRosso", 14);

            Assert.Equal((3, 1), (corda.punteggioRosso, corda.punteggioBlu));
            Assert.True(corda.vinto);
            Frames.Run(1.5f);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void UnToccoTiraDiPiuAlCrescereDeiTocchiMaNonMentreLaGambaSiMuove()
        {
            Avvia();

            // The second tap lands while the leg is still moving and adds nothing. The first
            // counted tap moves the rope 0.12 towards Blue.
            Passi.Esegui("tap TiraBlu tap TiraBlu wait 1".Split(' '));
            Assert.Equal(0.12f, Corda(), 2);
            Passi.Esegui("tap TiraBlu wait 1".Split(' '));
            // The second counted tap pulls further: 0.14, reaching 0.26.
            Assert.Equal(0.26f, Corda(), 2);
            Passi.Esegui("tap TiraRosso wait 1".Split(' '));
            // Red's first tap pulls 0.12 back, so the rope is at 0.14.
            Assert.Equal(0.14f, Corda(), 2);
        }

        [Fact]
        public void DopoIlRoundITocchiNonContanoFinchéLaCordaNonTornaAlCentro()
        {
            var corda = Avvia();

            Tira("TiraRosso", 14);
            Assert.Equal(1, corda.punteggioRosso);
            // Blue's taps while the rope returns are ignored. It is back at 0 after 0.5 seconds,
            // and the next tap again moves it only a first tap's 0.12.
            Tira("TiraBlu", 5);
            Frames.Run(0.5f);
            Assert.Equal(0f, Corda(), 3);
            Tira("TiraBlu", 1);
            Frames.Run(1f);
            Assert.Equal(0.12f, Corda(), 2);
        }

        [Fact]
        public void LaCPUTiraDaSolaAlSuoRitmoEVinceIRound()
        {
            var corda = Avvia(Difficolta.Difficile);

            // The Difficile CPU wins three rounds alone within 6 seconds.
            Frames.Run(6f);
            Assert.Equal((0, 3), (corda.punteggioRosso, corda.punteggioBlu));
            Assert.True(corda.vinto);
        }
    }
}
