/*
 * Plays the Diamante game by tapping, holding and dragging the two hands, and checks the case
 * lifting, who takes the diamond, the early grip, the Blue grip rule, the win and the CPU hand.
 * Each test records the starting positions it needs, and AlVia compares them after a round to
 * prove it reset to the start. PrendonoLaTeca places both hands so the case is up before the step
 * under test.
 */
using CalveNor.TalviDex.Diamante;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Diamante: la teca si alza quando le due mani la tengono, chi tira indietro la mano porta via il
    /// diamante e prende il punto, una presa chiusa troppo presto rimette la manche al via, la presa del Blu tiene il
    /// diamante quando le mani si staccano; punti fino alla vittoria; la CPU prende la teca col giocatore e tira da sola.
    /// </summary>
    public class DiamanteTests : Mondo
    {
        private static ControllerDiamante Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Diamante", difficolta);
            return Object.FindObjectOfType<ControllerDiamante>();
        }

        private static void PrendonoLaTeca()
        {
            // Half a second after both taps the case has finished rising.
            Passi.Esegui(new[] { "tap", "ManoRossa", "tap", "ManoBlu", "wait", "0.5" });
        }

        private static void AlVia(ControllerDiamante diamante, Vector3 teca, Vector3 gemma, Vector3 rossa)
        {
            // The case is down, the case, diamond and red hand are back at their starting
            // positions, and neither hand is placed.
            Assert.False(diamante.isTecaAlzata);
            // Assert.True with == is used because Unity's Vector3 equality tolerates tiny float
            // differences, unlike an exact Assert.Equal.
            Assert.True(teca == diamante.teca.transform.position);
            Assert.True(gemma == diamante.diamante.position);
            Assert.True(rossa == diamante.manoRossa.transform.position);
            Assert.False(diamante.manoRossa.isDestra || diamante.manoBlu.isDestra);
        }

        [Fact]
        public void LeDueManiAlzanoLaTecaEChiTiraIndietroLaManoPortaViaIlDiamante()
        {
            var diamante = Avvia();
            // Case, diamond and red hand positions at the start, kept for AlVia.
            var (teca, gemma, rossa) = (diamante.teca.transform.position, diamante.diamante.position, diamante.manoRossa.transform.position);

            Passi.Esegui(new[] { "tap", "ManoRossa", "wait", "0.5" });
            // One placed hand does not lift the case.
            Assert.True(diamante.manoRossa.isDestra);
            Assert.False(diamante.isTecaAlzata);
            Passi.Esegui(new[] { "tap", "ManoBlu", "wait", "0.5" });
            Assert.True(diamante.isTecaAlzata);
            // With both hands placed the case rises more than 2 units.
            Assert.True(diamante.teca.transform.position.y > teca.y + 2);
            // Pulling the red hand back to its return point takes the diamond.
            Passi.Esegui(new[] { "drag", "ManoRossa", "RiportoRosso" });

            Assert.Equal((1, 0), (diamante.punteggioRosso, diamante.punteggioBlu));
            // The diamond is now parented to the red hand's diamond slot.
            Assert.Same(diamante.manoRossa.posizioneDiamante, diamante.diamante.parent);
            // 1.5 seconds let the round reset before the check.
            Frames.Run(1.5f);
            AlVia(diamante, teca, gemma, rossa);
        }

        [Fact]
        public void UnaPresaChiusaSenzaTirareRimetteLaMancheAlViaSenzaPunti()
        {
            var diamante = Avvia();
            var (teca, gemma, rossa) = (diamante.teca.transform.position, diamante.diamante.position, diamante.manoRossa.transform.position);

            PrendonoLaTeca();
            // Blue closes its grip for 0.7 s while nobody pulls, and a second later the round
            // restarts.
            Passi.Esegui(new[] { "hold", "ManoBlu", "0.7", "wait", "1" });

            Assert.Equal((0, 0), (diamante.punteggioRosso, diamante.punteggioBlu));
            AlVia(diamante, teca, gemma, rossa);
        }

        [Fact]
        public void QuandoLeManiSiStaccanoLaPresaChiusaDelBluTieneIlDiamante()
        {
            var diamante = Avvia();
            PrendonoLaTeca();

            // Setting Blue's pressione straight to 1 puts its grip shut as the hands part.
            diamante.manoBlu.pressione = 1;
            Passi.Esegui(new[] { "drag", "ManoRossa", "RiportoRosso" });

            // Even though Red pulls away, the shut blue grip keeps the diamond and the point.
            Assert.Equal((0, 1), (diamante.punteggioRosso, diamante.punteggioBlu));
            Assert.Same(diamante.manoBlu.posizioneDiamante, diamante.diamante.parent);
        }

        [Fact]
        public void ArrivatoAiPuntiPerVincereIlControllerDaLaVittoria()
        {
            var diamante = Avvia();

            // One round per point needed, Blue pulling each time, with 1.5 s between rounds for
            // the reset.
            for (int round = 0; round < diamante.punteggioPerVincere; round++)
            {
                PrendonoLaTeca();
                Passi.Esegui(new[] { "drag", "ManoBlu", "RiportoBlu", "wait", "1.5" });
            }

            Assert.True(diamante.vinto);
            // The win is counted for Blue.
            Assert.Equal(1, Controller.Instance.blueWinsCount);
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
            Frames.Run(3f);
            // After 3 seconds the game returns to the menu.
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void LaCPUPrendeLaTecaColGiocatoreETiraViaIlDiamanteDaSola()
        {
            var diamante = Avvia(Difficolta.Medio);

            // Only Blue's hand is tapped; within 0.3 s the CPU places Red's hand and the case goes
            // up.
            Passi.Esegui(new[] { "tap", "ManoBlu", "wait", "0.3" });
            Assert.True(diamante.manoRossa.isDestra);
            Assert.True(diamante.isTecaAlzata);
            Frames.Run(0.5f);

            // Half a second later the CPU has pulled the diamond away on its own, scoring for Red.
            Assert.Equal((1, 0), (diamante.punteggioRosso, diamante.punteggioBlu));
        }
    }
}
