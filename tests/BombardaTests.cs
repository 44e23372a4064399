/*
 * Tests for Bombarda. They start the game, spawn soldiers by hand with the controller disabled,
 * fire by tapping or holding a cannon, and run frames. The asserts check soldier states, castle
 * damage, scores, the match phase and the result shown by the host.
 */
using CalveNor.TalviDex.Bombarda;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole di Bombarda: la palla fa esplodere i soldati avversari nel suo raggio e ognuno vale 5 punti una volta sola,
    /// il soldato che arriva al castello lo danneggia, la CPU spara ai soldati vicini al suo cannone, la partita dura due
    /// tempi e a punti pari finisce in pareggio
    /// </summary>
    public class BombardaTests : Mondo
    {
        private static ControllerBombarda Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Bombarda", difficolta);
            return Object.FindObjectOfType<ControllerBombarda>();
        }

        /// <summary>
        /// Un soldato della bombarda data, fermo il controller (nessun altro soldato nasce)
        /// </summary>
        private static SoldatoMedievale Soldato(ControllerBombarda controller, CalveNor.TalviDex.Bombarda.Bombarda bombarda, float x, float y)
        {
            // Disabling the controller stops new soldiers from spawning. The pool item is read
            // before SpawnaSoldato, so the test expects the spawn to use that same item and the
            // returned reference to be the soldier placed at (x, y).
            controller.enabled = false;
            var soldato = bombarda.poolSoldati.GetItemDisponibile().GetComponent<SoldatoMedievale>();
            bombarda.SpawnaSoldato(new Vector3(x, y, 0));
            return soldato;
        }

        [Fact]
        public void IlRossoCheSparaPerDueTempiVinceAiPunti()
        {
            var controller = Avvia();
            // Twenty-four holds of 0.1 seconds, each followed by 0.6 seconds of waiting, plus 4
            // more seconds. The test expects the match to be over by then, with only red scoring.
            Random.InitState(3);

            for (int colpo = 0; colpo < 24; colpo++) Passi.Esegui(new[] { "hold", "BombardaRossa", "0.1", "wait", "0.6" });
            Frames.Run(4f);

            Assert.Equal(ControllerBombarda.Stato.Fine, controller.stato);
            Assert.True(controller.punteggioRosso > 0);
            Assert.Equal(0, controller.punteggioBlu);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void LaPallaFaEsplodereSoloISoldatiAvversariNelRaggioECiascunoVale5PuntiUnaVolta()
        {
            var controller = Avvia();
            // A blue target at (0, -1.5), a blue soldier 2.5 to its side, and a red one 0.3 away.
            // One frame lets them register before red fires.
            var bersaglio = Soldato(controller, controller.giocatoreBlu, 0, -1.5f);
            var lontano = Soldato(controller, controller.giocatoreBlu, 2.5f, -1.5f);
            var amico = Soldato(controller, controller.giocatoreRosso, 0.3f, -1.5f);
            Frames.Step();

            Passi.Tap(Passi.Trova("BombardaRossa"));
            Frames.Run(0.3f);

            Assert.Equal(SoldatoMedievale.StatoSoldato.isEsplodendo, bersaglio.stato);
            Assert.Equal(SoldatoMedievale.StatoSoldato.isCamminando, lontano.stato);
            Assert.Equal(SoldatoMedievale.StatoSoldato.isCamminando, amico.stato);
            // Exploding the target a second time must still leave red at 5, so each soldier counts
            // once.
            bersaglio.Esplodi(bersaglio.transform.position);
            Frames.Run(2.5f);
            Assert.Equal((5, 0), (controller.punteggioRosso, controller.punteggioBlu));
            Assert.False(bersaglio.gameObject.activeSelf);
        }

        [Fact]
        public void IlSoldatoCheArrivaAlCastelloLoDanneggiaSenzaPunti()
        {
            var controller = Avvia();
            // A red soldier at y = 3.8 must reach the blue castle within a second. It disappears,
            // turns a battlement to the first broken sprite and scores nothing.
            var soldato = Soldato(controller, controller.giocatoreRosso, 0, 3.8f);

            Frames.Run(1f);

            Assert.False(soldato.gameObject.activeSelf);
            Assert.Contains(controller.giocatoreBlu.listaMerletti, m => m.sprite == controller.giocatoreBlu.spriteMerlettiRotti[0]);
            Assert.Equal((0, 0), (controller.punteggioRosso, controller.punteggioBlu));
        }

        [Fact]
        public void LaCPUSparaSoloAiSoldatiRossiVicinoAlSuoCannone()
        {
            var controller = Avvia(Difficolta.Medio);
            Assert.True(controller.giocatoreBlu.cpu);
            // A red soldier at (2, -2.5) draws no CPU shot in 0.5 seconds. One at (0, 1.5) is
            // destroyed within 2.5 seconds, giving blue 5.
            Soldato(controller, controller.giocatoreRosso, 2f, -2.5f);
            Frames.Run(0.5f);
            Assert.Equal(0, controller.giocatoreBlu.poolPalle.GetNumeroOggettiAttivi());

            var vicino = Soldato(controller, controller.giocatoreRosso, 0, 1.5f);
            Frames.Run(2.5f);

            Assert.False(vicino.gameObject.activeSelf);
            Assert.Equal((0, 5), (controller.punteggioRosso, controller.punteggioBlu));
        }

        [Fact]
        public void DueTempiPoiNonSiSparaPiuEAPuntiPariEPareggio()
        {
            var controller = Avvia();
            // Half the match length. At half minus 2 seconds it is still the first half, and one
            // second later the second half has begun. Half more seconds reaches the end, after
            // which Spara fires no ball.
            float meta = controller.cur.durataPartita / 2;

            Frames.Run(meta - 2f);
            Assert.Equal(ControllerBombarda.Stato.PrimoTempo, controller.stato);
            Frames.Run(1f);
            Assert.Equal(ControllerBombarda.Stato.SecondoTempo, controller.stato);
            Frames.Run(meta);
            Assert.Equal(ControllerBombarda.Stato.Fine, controller.stato);
            controller.giocatoreRosso.Spara();
            Assert.Equal(0, controller.giocatoreRosso.poolPalle.GetNumeroOggettiAttivi());

            // After attesaFinePartita with the score still 0-0, the host must show the draw
            // result.
            Frames.Run(controller.attesaFinePartita);
            Assert.True(Controller.Instance.vittoriaNone.activeSelf);
        }
    }
}
