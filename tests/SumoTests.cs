/*
 * Plays Sumo through the host: Avvia loads the game and returns its ControllerSumo, and Spingi
 * taps a push button with a 0.1 s pause after each tap. The tests check points, arm positions,
 * freezing and the reset between bouts, and the CPU difficulty. Bouts are separated by 2.5 s runs,
 * the time the reset test shows the wrestlers need to get back.
 */
using CalveNor.TalviDex.Sumo;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Sumo: ogni tocco spinge il lottatore in avanti con un braccio alla volta; chi esce dal ring perde
    /// l'incontro, poi i lottatori restano fermi e tornano al loro posto; ai punti per vincere il Controller dà la
    /// vittoria; la CPU spinge da sola, di più quando il Rosso è avanti
    /// </summary>
    public class SumoTests : Mondo
    {
        private static ControllerSumo Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Sumo", difficolta);
            return Object.FindObjectOfType<ControllerSumo>();
        }

        private static void Spingi(string pulsante, int volte)
        {
            // Each tap is its own step list followed by a 0.1 s wait, so repeated taps are spaced
            // out in game time.
            for (int i = 0; i < volte; i++) Passi.Esegui(new[] { "tap", pulsante, "wait", "0.1" });
        }

        [Fact]
        public void ChiSpingeLAltroFuoriDalRingVinceLIncontroEAlTerzoLaPartita()
        {
            var sumo = Avvia();

            // Fourteen spaced taps push the other wrestler out; the point is asserted straight
            // away.
            Spingi("PunchRosso", 14);
            Assert.Equal((1, 0), (sumo.punteggioRosso, sumo.punteggioBlu));
            Frames.Run(2.5f);
            Spingi("PunchBlu", 14);
            Assert.Equal((1, 1), (sumo.punteggioRosso, sumo.punteggioBlu));
            for (int incontro = 0; incontro < 2; incontro++)
            {
                Frames.Run(2.5f);
                Spingi("PunchRosso", 14);
            }

            Assert.Equal((3, 1), (sumo.punteggioRosso, sumo.punteggioBlu));
            Assert.True(sumo.vinto);
            // The vinto flag is set with the last point, but the host's win count is checked only
            // after another second.
            Frames.Run(1f);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void OgniToccoSpingeInAvantiConUnBraccioAllaVoltaEChiSpingeDiPiuAvanza()
        {
            var sumo = Avvia();
            var rosso = sumo.sumokaRosso;

            // Taps alternate the arms: the first leaves the right one forward and the second the
            // left one; each gives Red an upward velocity, while Blue's tap gives a downward one.
            Passi.Tap(Passi.Trova("PunchRosso"));
            Assert.Equal(Sumoka.Posizione.DestroAvanti, rosso.posizione);
            Assert.True(rosso.myRigidbody.velocity.y > 0);
            Passi.Tap(Passi.Trova("PunchRosso"));
            Assert.Equal(Sumoka.Posizione.SinistroAvanti, rosso.posizione);
            Passi.Tap(Passi.Trova("PunchBlu"));
            Assert.True(sumo.sumokaBlu.myRigidbody.velocity.y < 0);

            // A contatto, due tocchi del Rosso per uno del Blu portano il Blu verso il suo bordo
            Frames.Run(1f);
            var bluPrima = sumo.sumokaBlu.transform.position.y;
            // Four rounds of two Red taps to one Blue tap, after a second in contact, should move
            // Blue more than 0.3 upward.
            for (int i = 0; i < 4; i++) Passi.Esegui("tap PunchRosso tap PunchRosso tap PunchBlu".Split(' '));
            Frames.Run(1f);
            Assert.True(sumo.sumokaBlu.transform.position.y > bluPrima + 0.3f);
            Assert.True(sumo.sumokaBlu.transform.position.y > sumo.sumokaRosso.transform.position.y);
        }

        [Fact]
        public void DopoUnIncontroILottatoriSonoFermiPoiTornanoAlLoroPosto()
        {
            var sumo = Avvia();
            var rosso = sumo.sumokaRosso;
            var partenza = rosso.transform.position;

            Spingi("PunchRosso", 14);
            Assert.True(rosso.frozen && sumo.sumokaBlu.frozen);
            Assert.True(sumo.flash.activeSelf);
            var braccio = rosso.posizione;
            // Taps while frozen must change neither the arm nor the score.
            Spingi("PunchRosso", 3);
            Assert.Equal(braccio, rosso.posizione);
            Assert.Equal(1, sumo.punteggioRosso);

            Frames.Run(2.5f);
            Assert.False(rosso.frozen);
            Assert.False(sumo.flash.activeSelf);
            Assert.Equal(partenza, rosso.transform.position);
            Assert.Equal(Sumoka.Posizione.Neutro, rosso.posizione);
        }

        [Fact]
        public void LaCPUSpingeDaSolaEDiPiuQuandoIlRossoEAvanti()
        {
            var sumo = Avvia(Difficolta.Medio);
            Assert.Equal(ControllerLivello.ControlloGiocatore.CPU, sumo.sumokaBlu.giocatore.tipoGiocatore);

            var difficoltaIniziale = sumo.difficolta;
            // With Red at 3, one frame rescales difficolta by difficoltaMassima over
            // difficoltaMinima: for example, 0.5 with bounds 1 and 2 becomes 1.
            sumo.punteggioRosso = 3;
            Frames.Step();
            Assert.Equal(difficoltaIniziale * sumo.difficoltaMassima / sumo.difficoltaMinima, sumo.difficolta, 3);
            // Red goes back to 0, so the CPU must score its own point within 15 s while Red stays
            // at 0.
            sumo.punteggioRosso = 0;

            Assert.True(Frames.RunUntil(() => sumo.punteggioBlu == 1, 15f));
            Assert.Equal(0, sumo.punteggioRosso);
        }
    }
}
