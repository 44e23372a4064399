using System.Linq;
using CalveNor.TalviDex.WhackAMole;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole di WhackAMole: una talpa colpita mentre è fuori dà un punto al giocatore del suo colore, una volta sola,
    /// resta stordita e torna giù; una non colpita torna giù da sola finita la sua vita; la CPU colpisce le talpe blu.
    /// </summary>
    public class WhackAMoleTests : Mondo
    {
        private static ControllerWhackAMole Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("WhackAMole", difficolta);
            return Object.FindObjectOfType<ControllerWhackAMole>();
        }

        /// <summary>
        /// Non escono più talpe da sole e quelle fuori tornano giù; poi ne esce una sola, a caso
        /// </summary>
        private static BucaTalpa UnaTalpaSola(ControllerWhackAMole gioco)
        {
            // With the cap at zero no mole comes out on its own, and two seconds lets any mole
            // already out finish going back down.
            gioco.numeroMassimoTalpeFuori = 0;
            Frames.Run(2f);
            Assert.All(gioco.buche, b => Assert.True(b.IsNascosta()));
            // No pending tweens, so the next mole starts from a settled state.
            Assert.Equal(0, gioco.leanTweenAttivi);
            gioco.EsciTalpa();
            // Single throws unless exactly one hole shows its mole.
            return gioco.buche.Single(b => b.IsFuori());
        }

        [Fact]
        public void IlRossoColpisceLeSueTalpeEVinceCinqueADue()
        {
            var gioco = Avvia();

            // The waits are timed against the spawn schedule. Changing any of them changes which
            // moles are out when tapped, and so the final 5 to 2 score.
            Passi.Esegui(("tap Buca1 tap Buca4 wait 0.7 tap Buca2 wait 2.36 tap Buca8 wait 1.53 tap Buca5 wait 0.68 tap Buca3 " +
                          "wait 1.33 tap Buca3 wait 1").Split(' '));

            Assert.Equal((5, 2), (gioco.punteggioRosso, gioco.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void UnaTalpaColpitaDaUnPuntoAlSuoColoreUnaVoltaSolaEPoiTornaGiu()
        {
            var gioco = Avvia();
            var buca = UnaTalpaSola(gioco);
            var colore = buca.coloreTalpa;
            Assert.Equal(Controller.Instance.PrendiColoreGiocatore(colore), buca.bandana.color);

            Passi.Tap(buca.gameObject);
            // The second tap lands on a stunned mole and must not score again.
            Passi.Tap(buca.gameObject);

            Assert.Equal(1, gioco.GetPunteggioGiocatore(colore));
            Assert.Equal(1, gioco.punteggioRosso + gioco.punteggioBlu);
            Assert.Equal(BucaTalpa.PosizioneTalpa.Stordita, buca.posizioneTalpa);
            Frames.Run(1f);
            Assert.True(buca.IsNascosta());
            Assert.Equal(0, gioco.leanTweenAttivi);
            Passi.Tap(buca.gameObject);
            Assert.Equal(1, gioco.punteggioRosso + gioco.punteggioBlu);
        }

        [Fact]
        public void UnaTalpaNonColpitaRestaFuoriPerLaSuaVitaPoiTornaGiu()
        {
            var gioco = Avvia();
            var buca = UnaTalpaSola(gioco);

            // Just before the mole's life ends it is still out, and 0.4 seconds past that it must
            // be hidden.
            Frames.Run(gioco.vitaTalpa - 0.1f);
            Assert.True(buca.IsFuori());
            Frames.Run(0.5f);

            Assert.True(buca.IsNascosta());
            Assert.Equal(0, gioco.leanTweenAttivi);
            Assert.Equal((0, 0), (gioco.punteggioRosso, gioco.punteggioBlu));
        }

        [Fact]
        public void LaCPUColpisceDaSolaLeTalpeBluENonQuelleRosse()
        {
            var gioco = Avvia(Difficolta.Difficile);

            // Red never scores here, so the game can only end when blue reaches 5, within 30
            // seconds.
            Assert.True(Frames.RunUntil(() => gioco.vinto, 30f));

            Assert.Equal((0, 5), (gioco.punteggioRosso, gioco.punteggioBlu));
        }
    }
}
