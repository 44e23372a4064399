using CalveNor.TalviDex.Pinball;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del pinball: il braccio che scatta lancia la pallina che gli sta sopra, solo per chi è in gioco; la pallina
    /// che passa la porta da un lato dà il punto all'altro (al Rosso togliendone uno al Blu); il bumper dopo un po' oltre la
    /// porta, che respinge la pallina e sparisce; i punti fino alla vittoria
    /// </summary>
    public class PinballTests : Mondo
    {
        private static ControllerPinball Avvia()
        {
            Programma.Avvia();
            Programma.ScegliGioco("Pinball", null);
            return Object.FindObjectOfType<ControllerPinball>();
        }

        private static void Lancia(ControllerPinball pinball, float x, float y)
        {
            // The ball is placed at rest; physics moves it from the next frame on.
            pinball.pallina.position = new Vector2(x, y);
            pinball.pallina.velocity = Vector2.zero;
        }

        [Fact]
        public void IBracciRimandanoLaPallinaFinoAllaVittoriaDelBlu()
        {
            var pinball = Avvia();

            // The first taps on J1 and J2 put both players in play; the timings that follow send
            // the ball back and forth until Blue reaches 3.
            Passi.Esegui(("tap J1 tap J2 wait 0.5 hold J2 0.1 wait 2.3 hold J1 0.1 wait 4.6 hold J2 0.1 wait 2.5 tap J2 wait 2.03 " +
                "hold J2 0.1 wait 2.7 tap J2 wait 1.98 hold J2 0.1 wait 3").Split(' '));

            Assert.Equal((1, 3), (pinball.punteggioRosso, pinball.punteggioBlu));
            Assert.True(pinball.vinto);
            Assert.Equal(1, Controller.Instance.blueWinsCount);
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
        }

        [Fact]
        public void IlBraccioLanciaSoloQuandoScattaConLaPallinaSulTriggerESoloPerChiEInGioco()
        {
            var pinball = Avvia();
            var braccioBlu = pinball.bracciPinball[1];

            // Non ancora in gioco: il pulsante tenuto non alza il braccio, il primo rilascio lo mette in gioco
            Lancia(pinball, 1, -3.3f);
            Passi.Premi(Passi.Trova("J2"));
            Assert.False(braccioBlu.alzato);
            Passi.Rilascia();
            Assert.True(pinball.J2.inGame);

            Lancia(pinball, 1, -3.3f);
            Passi.Premi(Passi.Trova("J2"));
            Assert.True(braccioBlu.alzato);
            // At the moment of the press, the launch sets exactly the trigger's up direction times
            // potenzaSalita.
            Assert.Equal((Vector2)braccioBlu.trigger.transform.up * braccioBlu.potenzaSalita, pinball.pallina.velocity);
            // Tenuto su non lancia più; abbassandosi spinge in giù la pallina che gli sta sopra
            Lancia(pinball, 1, -3.3f);
            Frames.Step();
            // A velocity above -1 means the raised arm did not launch the ball again.
            Assert.True(pinball.pallina.velocity.y > -1);
            Passi.Rilascia();
            Assert.False(braccioBlu.alzato);
            // Lowering the arm pushes down with more than half of potenzaDiscesa.
            Assert.True(pinball.pallina.velocity.y < -braccioBlu.potenzaDiscesa / 2);
        }

        [Fact]
        public void LaPortaASinistraDaIlPuntoAlBluQuellaADestraAlRossoTogliendoneUnoAlBlu()
        {
            var pinball = Avvia();
            Passi.Esegui("tap J1 tap J2".Split(' '));

            // At x = -1 the ball falls through the left gate.
            Lancia(pinball, -1, -4.3f);
            Frames.Run(0.3f);
            Assert.Equal((0, 1), (pinball.punteggioRosso, pinball.punteggioBlu));
            // Chi era in gioco ne esce (il Rosso per primo) e la pallina torna su
            Assert.False(pinball.J1.inGame);
            Assert.True(pinball.J2.inGame);
            Assert.True(pinball.pallina.position.y > 3);

            Lancia(pinball, 1, -4.3f);
            Frames.Run(0.3f);
            // Red's point takes away Blue's one.
            Assert.Equal((1, 0), (pinball.punteggioRosso, pinball.punteggioBlu));
            Assert.False(pinball.J2.inGame);
        }

        [Fact]
        public void IlBumperCompareDopoUnPoOltreLaPortaRespingeLaPallinaESparisce()
        {
            var pinball = Avvia();
            var bumper = pinball.bumper.GetComponent<BumperPinball>();
            // Without gravity the ball stays at (-1.5, 1.5) while the bumper timer runs.
            pinball.pallina.gravityScale = 0;

            Lancia(pinball, -1.5f, 1.5f);
            // 0.1 s short of the threshold the bumper is still hidden; 0.1 s past it, it is shown.
            Frames.Run(pinball.sogliaTimerBumper - 0.1f);
            Assert.False(pinball.bumper.activeSelf);
            Frames.Run(0.2f);
            Assert.True(pinball.bumper.activeSelf);

            pinball.pallina.velocity = Vector2.right * 3;
            Frames.Run(0.3f);
            // Sent right, the ball comes back leftward off the bumper.
            Assert.True(pinball.pallina.velocity.x < 0);

            // After its lifetime the bumper hides again.
            Frames.Run(bumper.sogliaTimerVita);
            Assert.False(pinball.bumper.activeSelf);
        }
    }
}
