/*
 * Plays the red hands game through the two touch areas and checks scores, turn and the stain on a
 * hit hand. A tap by the player whose turn it is attacks, and a tap by the other player dodges.
 * The timing in each script decides whether a dodge is in time, too late, or made with no attack
 * coming. The CPU test drives only Red, because Blue's touch area is hidden.
 */
using CalveNor.TalviDex.RedHands;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole delle mani rosse: lo schiaffo che arriva fa punto e arrossa la mano, chi lo schiva in tempo prende il turno,
    /// la schivata a vuoto ferma l'input, i punti fino alla vittoria; la CPU che schiva e attacca da sé
    /// </summary>
    public class RedHandsTests : Mondo
    {
        private static ControllerRedHands Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("RedHands", difficolta);
            return Object.FindObjectOfType<ControllerRedHands>();
        }

        private static void Gioca(string passi) => Passi.Esegui(passi.Split(' '));

        [Fact]
        public void UnaPartitaADueFinoAiPuntiPerVincere()
        {
            var redHands = Avvia();

            Gioca("tap TouchRosso wait 1 tap TouchRosso wait 1 tap TouchRosso tap TouchBlu wait 3 tap TouchBlu wait 1 tap TouchBlu wait 1 " +
                  "tap TouchBlu wait 1 tap TouchBlu tap TouchRosso wait 3 tap TouchRosso wait 1 tap TouchRosso wait 1 tap TouchRosso wait 1.5");

            // The scripted exchange is expected to end 5 to 3, with the game won by Red.
            Assert.Equal((5, 3), (redHands.punteggioRosso, redHands.punteggioBlu));
            Assert.True(redHands.vinto);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void LoSchiaffoCheArrivaFaPuntoArrossaLaManoETieneIlTurnoAncheConUnaSchivataInRitardo()
        {
            var redHands = Avvia();
            var macchia = Passi.Trova("ManoBlu").transform.Find("MacchiaBlu").gameObject;
            Assert.False(macchia.activeSelf);

            // A dodge 0.2 seconds after the slap is too late: Red scores, the blue hand is stained
            // and Red keeps the turn.
            Gioca("tap TouchRosso wait 0.2 tap TouchBlu wait 1.5");

            Assert.Equal((1, 0), (redHands.punteggioRosso, redHands.punteggioBlu));
            Assert.Equal(Giocatore.Rosso, redHands.GiacatoreTurn);
            Assert.True(macchia.activeSelf);
        }

        [Fact]
        public void LaSchivataInTempoPassaIlTurnoEDuranteIlCambioNessunoGioca()
        {
            var redHands = Avvia();

            // A dodge in the same frame passes the turn to Blue. Taps 0.5 seconds later fall
            // during the change and count for neither player.
            Gioca("tap TouchRosso tap TouchBlu wait 0.5 tap TouchBlu tap TouchRosso wait 2");

            Assert.Equal((0, 0), (redHands.punteggioRosso, redHands.punteggioBlu));
            Assert.Equal(Giocatore.Blu, redHands.GiacatoreTurn);
            // Blue's own attack then scores.
            Gioca("tap TouchBlu wait 1");
            Assert.Equal(1, redHands.punteggioBlu);
        }

        [Fact]
        public void DopoUnaSchivataAVuotoLaManoNonSiMuoveFinoAllaFineDellaPausa()
        {
            var redHands = Avvia();

            // Blue dodges with no slap coming, so Red's slap 0.6 seconds later lands even though
            // Blue taps again.
            Gioca("tap TouchBlu wait 0.6 tap TouchRosso tap TouchBlu wait 1.5");

            Assert.Equal(1, redHands.punteggioRosso);
            // Once the pause is over, Blue dodges in time and takes the turn without losing a
            // point.
            Gioca("tap TouchRosso tap TouchBlu wait 2");
            Assert.Equal(1, redHands.punteggioRosso);
            Assert.Equal(Giocatore.Blu, redHands.GiacatoreTurn);
        }

        [Fact]
        public void LaCPUSchivaEPoiAttaccaDaSola()
        {
            var redHands = Avvia(Difficolta.Difficile);
            // With a CPU difficulty, Blue's touch area is hidden.
            Assert.False(Passi.Trova("TouchCanvas").transform.Find("TouchBlu").gameObject.activeSelf);

            Gioca("tap TouchRosso wait 2.5");
            Assert.Equal(Giocatore.Blu, redHands.GiacatoreTurn);
            Assert.Equal(0, redHands.punteggioRosso);

            Gioca("wait 4");
            // Within four seconds the CPU attacks and scores at least once.
            Assert.True(redHands.punteggioBlu > 0);
        }
    }
}
