using CalveNor.TalviDex.RockPaperScissors;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole della morra cinese: il sasso batte le forbici, le forbici la carta, la carta il sasso; lo stesso segno
    /// è un pareggio, chi non sceglie perde il lancio; si sceglie solo durante il conto alla rovescia; la CPU sceglie per
    /// il Blu; ai punti per vincere il Controller dà la vittoria
    /// </summary>
    public class RockPaperScissorsTests : Mondo
    {
        /// <summary>
        /// A null difficulty leaves both sides to their buttons; with a difficulty the CPU plays
        /// Blue and the Blue buttons are never shown.
        /// </summary>
        private static RockPaperScissorsController Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("RockPaperScissors", difficolta);
            return Object.FindObjectOfType<RockPaperScissorsController>();
        }

        /// <summary>
        /// Un lancio: i bottoni premuti nel conto alla rovescia, poi la rivelazione e il punto
        /// </summary>
        private static void Lancio(RockPaperScissorsController morra, params string[] bottoni)
        {
            // Presses only count while the countdown is open, so wait for it first. The 5 s bound
            // turns a stuck game into a failure instead of a hang.
            Assert.True(Frames.RunUntil(() => morra.choosingAllowed, 5f));
            foreach (var bottone in bottoni) Passi.Tap(Passi.Trova(bottone));
            Assert.True(Frames.RunUntil(() => !morra.choosingAllowed, 5f));
            // The 1.5 s leaves time for the reveal and the point, so the next throw or the asserts
            // see the updated score.
            Frames.Run(1.5f);
        }

        [Fact]
        public void OgniSegnoBatteIlSuoEIlRossoVinceLaPartita()
        {
            var morra = Avvia();

            // Rock beats scissors, 1-0; scissors lose to rock, 1-1; scissors beat paper, 2-1;
            // paper beats rock, 3-1. The third point ends the match.
            Lancio(morra, "SassoRosso", "ForbiciBlu");
            Assert.Equal((1, 0), (morra.punteggioRosso, morra.punteggioBlu));
            Lancio(morra, "ForbiciRosso", "SassoBlu");
            Assert.Equal((1, 1), (morra.punteggioRosso, morra.punteggioBlu));
            Lancio(morra, "ForbiciRosso", "CartaBlu");
            Lancio(morra, "CartaRosso", "SassoBlu");

            Assert.Equal((3, 1), (morra.punteggioRosso, morra.punteggioBlu));
            Assert.True(morra.vinto);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void LoStessoSegnoEPareggioEChiNonSceglieLoPerde()
        {
            var morra = Avvia();

            Lancio(morra, "CartaRosso", "CartaBlu");
            Assert.Equal((0, 0), (morra.punteggioRosso, morra.punteggioBlu));
            // Nobody chooses, so both hands are empty and nobody scores.
            Lancio(morra);
            Assert.Equal((0, 0), (morra.punteggioRosso, morra.punteggioBlu));
            // Only Blue chooses, so Red's empty hand loses: 0-1.
            Lancio(morra, "ForbiciBlu");
            Assert.Equal((0, 1), (morra.punteggioRosso, morra.punteggioBlu));
            Assert.True(Passi.Trova("ManoVuotaRosso").activeSelf);
            // Find returns null for an inactive object, so Blue, who chose, shows no empty hand.
            Assert.Null(GameObject.Find("ManoVuotaBlu"));
        }

        [Fact]
        public void ContaLUltimaSceltaDelContoEDopoIBottoniNonValgono()
        {
            var morra = Avvia();

            Assert.True(Frames.RunUntil(() => morra.choosingAllowed, 5f));
            // Only the last of Red's choices stays lit, so paper replaces rock.
            Passi.Esegui("tap SassoRosso tap CartaRosso tap SassoBlu".Split(' '));
            Assert.True(Passi.Trova("CartaRosso").transform.Find("Luce").gameObject.activeSelf);
            Assert.False(Passi.Trova("SassoRosso").transform.Find("Luce").gameObject.activeSelf);
            Assert.True(Frames.RunUntil(() => !morra.choosingAllowed, 5f));
            // Scissors after the countdown are ignored. Red's paper beats Blue's rock, 1-0;
            // counted scissors would have given Blue the point.
            Passi.Esegui("tap ForbiciBlu wait 1.5".Split(' '));

            Assert.Equal((1, 0), (morra.punteggioRosso, morra.punteggioBlu));
        }

        [Fact]
        public void LaCPUScegliePerIlBluSenzaBottoni()
        {
            var morra = Avvia(Difficolta.Medio);

            Assert.Null(GameObject.Find("BottoniBlu"));
            // Red never chooses, so the CPU takes every throw: 0-3 and a Blue win.
            for (int lancio = 0; lancio < 3; lancio++) Lancio(morra);

            Assert.Equal((0, 3), (morra.punteggioRosso, morra.punteggioBlu));
            Assert.Equal(1, Controller.Instance.blueWinsCount);
        }
    }
}
