/*
 * Tests for Basket. Shots are played by tapping or dragging the ball onto named aim objects, and
 * time is then advanced. The asserts check score, turn and which touchable is active; one test
 * watches the CPU hand, another a rim touch.
 */
using CalveNor.TalviDex.Basket;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Basket: il tiro lasciato alla mira entra e dà il punto a chi tira, altrove è sbagliato, i turni si
    /// alternano fino alla vittoria; la CPU prende la palla e tira; il bordo toglie l'assist
    /// </summary>
    public class BasketTests : Mondo
    {
        private static ControllerBasket Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Basket", difficolta);
            return Object.FindObjectOfType<ControllerBasket>();
        }

        /// <summary>
        /// A null aim is a plain tap on the ball, which the tests treat as a miss. Otherwise the
        /// ball is dragged onto the named aim. The 2.5 seconds let the shot finish and the turn
        /// change.
        /// </summary>
        private static void Tira(string mira)
        {
            if (mira == null) Passi.Tap(Passi.Trova("Palla"));
            else Passi.Trascina(Passi.Trova("Palla"), Passi.Trova(mira));
            Frames.Run(2.5f);
        }

        [Fact]
        public void ATurniChiLasciaLaPallaAllaMiraSegnaFinoAllaVittoria()
        {
            var basket = Avvia();

            // Trace: red scores 1-0 and the turn goes to blue. Blue misses, red scores 2-0, blue
            // scores 2-1, red scores 3-1 and wins.
            Tira("MiraRosso");
            Assert.Equal((1, 0), (basket.punteggioRosso, basket.punteggioBlu));
            Assert.Equal(Giocatore.Blu, basket.turno);
            Assert.Same(basket.touchableBlu, basket.touchable);

            Tira(null);
            Assert.Equal((1, 0), (basket.punteggioRosso, basket.punteggioBlu));
            Assert.Equal(Giocatore.Rosso, basket.turno);

            Tira("MiraRosso");
            Tira("MiraBlu");
            Tira("MiraRosso");
            Assert.True(basket.vinto);
            Assert.Equal((3, 1), (basket.punteggioRosso, basket.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void LaManoDellaCPUVaAllaPosizioneGiustaPrendeLaPallaESegna()
        {
            var basket = Avvia(Difficolta.Medio);
            var mano = Object.FindObjectOfType<CPU_Basket>();

            // Red misses, so the CPU plays blue. Within 3 seconds its hand must reach
            // posizioneGiusta without scoring yet, and within 5 more it scores and red gets the
            // turn back.
            Tira(null);
            Assert.Equal(Giocatore.Blu, basket.turno);
            Frames.Run(3f);
            Assert.Equal(basket.posizioneGiusta, mano.transform.position);
            Assert.Equal(0, basket.punteggioBlu);

            Frames.Run(5f);
            Assert.Equal(1, basket.punteggioBlu);
            Assert.Equal(Giocatore.Rosso, basket.turno);
        }

        [Fact]
        public void L_AssistPortaDentroIlTiroVicinoIlBordoLoToglieEIlTiroLontanoEsce()
        {
            var basket = Avvia();

            // An offset of 0.3 scores without touching the rim for red. The second shot is blue's,
            // because red's goal passed the turn; at -0.55 it touches the rim and misses.
            Assert.Equal((true, false), TiroSpostato(basket, 0.3f));
            Assert.Equal(1, basket.punteggioRosso);
            Assert.Equal((false, true), TiroSpostato(basket, -0.55f));
            Assert.Equal(0, basket.punteggioBlu);
        }

        /// <summary>
        /// Lascia la palla spostata in orizzontale dalla mira di chi tira: se ha segnato e se ha toccato il bordo
        /// </summary>
        private static (bool segnato, bool bordo) TiroSpostato(ControllerBasket basket, float spostamento)
        {
            // A temporary aim object at posizioneGiusta plus the horizontal offset. It is
            // destroyed afterwards so later lookups don't find a stale one.
            var mira = new GameObject("MiraSpostata");
            mira.transform.position = basket.posizioneGiusta + new Vector3(spostamento, 0, 0);
            var punti = basket.punteggioRosso + basket.punteggioBlu;
            Passi.Trascina(Passi.Trova("Palla"), mira);
            // A rim touch is read as timerAssistTolto turning positive within 2 seconds, and the
            // RunUntil result is kept as the answer.
            var bordo = Frames.RunUntil(() => basket.timerAssistTolto > 0, 2f);
            Frames.Run(2.5f);
            Object.Destroy(mira);
            // Compares the summed scores, so it works whichever player was shooting.
            return (basket.punteggioRosso + basket.punteggioBlu > punti, bordo);
        }
    }
}
