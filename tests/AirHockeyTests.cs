/*
 * Each test starts the app, chooses AirHockey, optionally at a difficulty, and gets the
 * ControllerHockey. Play then goes either through step strings that drag paddles, or through Puck,
 * which places the puck with a chosen position and velocity before frames are stepped. The
 * assertions read the controller's scores, turn, hit count, computed difficulty and paddle
 * positions.
 */
using CalveNor.TalviDex.AirHockey;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole dell'AirHockey: il gol e la battuta di chi l'ha subito, le sponde, il colpo di racchetta che abbassa la
    /// CPU, la racchetta nella sua metà campo, la CPU che va sul puck
    /// </summary>
    public class AirHockeyTests : Mondo
    {
        /// <summary>
        /// A shot drags a player's paddle to a field corner and then into the puck: red starts from
        /// CampoMin, blue from CampoMax.
        /// </summary>
        private const string TiroRosso = "drag PaddleRosso CampoMin drag PaddleRosso Puck", TiroBlu = "drag PaddleBlu CampoMax drag PaddleBlu Puck";

        private static ControllerHockey Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("AirHockey", difficolta);
            return Object.FindObjectOfType<ControllerHockey>();
        }

        /// <summary>
        /// The pieces are joined and split again on spaces, so "wait 2" becomes two tokens, just
        /// like the words of TiroRosso.
        /// </summary>
        private static void Gioca(params string[] passi) => Passi.Esegui(string.Join(" ", passi).Split(' '));

        private static Rigidbody2D Puck(ControllerHockey hockey, Vector2 posizione, Vector2 velocita)
        {
            // The puck's position is moved and the Rigidbody2D velocity is set directly; the body
            // is returned so the test can read its velocity later.
            var corpo = hockey.puck.GetComponent<Rigidbody2D>();
            hockey.puck.position = posizione;
            corpo.velocity = velocita;
            return corpo;
        }

        [Fact]
        public void ATiriIncrociatiIlRossoVinceLaPartitaTreADue()
        {
            var hockey = Avvia();

            // Five alternating shots, three by red and two by blue, with two seconds each to land,
            // must end 3-2 with red declared the winner.
            Gioca(TiroRosso, "wait 2", TiroBlu, "wait 2", TiroRosso, "wait 2", TiroBlu, "wait 2", TiroRosso, "wait 2");

            Assert.Equal((3, 2), (hockey.punteggioRosso, hockey.punteggioBlu));
            Assert.True(hockey.vinto);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void IlGolDaIlPuntoEBatteChiLHaSubitoColPuckFermo()
        {
            var hockey = Avvia();

            // The puck is placed at y 4.6 moving up, so one frame is enough for it to score a
            // point for red.
            Puck(hockey, new Vector2(0, 4.6f), Vector2.up);
            Frames.Step();
            Assert.Equal((1, 0), (hockey.punteggioRosso, hockey.punteggioBlu));
            // After 1.2 seconds, blue, who conceded, must have the serve, with the puck still at
            // blue's serve point.
            Frames.Run(1.2f);

            Assert.Equal(Giocatore.Blu, hockey.turno);
            Assert.Equal(hockey.posizioneTurnoGiocatoreBlu.position, hockey.puck.position);
            Assert.Equal(Vector2.zero, hockey.puck.GetComponent<Rigidbody2D>().velocity);
        }

        [Fact]
        public void IlPuckRimbalzaSulleSpondeESulleRacchetteCheAbbassanoLaCPU()
        {
            var hockey = Avvia(Difficolta.Difficile);

            // Starting at x 2.3 and moving right and up, the puck hits a side wall, which flips x
            // and keeps y.
            var corpo = Puck(hockey, new Vector2(2.3f, 0), new Vector2(3, 1));
            Frames.Step();
            Assert.True(corpo.velocity.x < 0 && corpo.velocity.y > 0);

            // Each time, the puck is thrown down from y -2.7 into a paddle, must bounce back up,
            // and adds one to collisioniMatch.
            for (int colpo = 1; colpo <= hockey.collisioniMatchPerDifficoltaMinima; colpo++)
            {
                Puck(hockey, new Vector2(0, -2.7f), Vector2.down * 5);
                Frames.Step();
                Assert.True(corpo.velocity.y > 0);
                Assert.Equal(colpo, hockey.collisioniMatch);
            }
            // After collisioniMatchPerDifficoltaMinima hits, the computed difficulty must equal
            // the low end (x) of the hard range, to three decimals.
            Assert.Equal(hockey.intervalloDifficoltaHard.x, hockey.difficoltaCalcolata, 3);
        }

        [Fact]
        public void LaRacchettaSegueIlDitoSoloNellaSuaMetaCampo()
        {
            var hockey = Avvia();

            // Each paddle is dragged toward the opposite side's corner; the ranges check that each
            // paddle stays in its own half, red below y -0.5 and blue above y 0.5.
            Gioca("drag PaddleRosso CampoMax", "drag PaddleBlu CampoMin");

            Assert.InRange(hockey.paddleRosso.transform.position.y, -4f, -0.5f);
            Assert.InRange(hockey.paddleRosso.transform.position.x, 0.5f, 2f);
            Assert.InRange(hockey.paddleBlu.transform.position.y, 0.5f, 4f);
            Assert.InRange(hockey.paddleBlu.transform.position.x, -2f, -0.5f);
        }

        [Fact]
        public void LaCPUNonSiToccaVaSulPuckNellaSuaMetaEPoiTornaInPorta()
        {
            var hockey = Avvia(Difficolta.Medio);
            var blu = hockey.paddleBlu.transform;

            // Against the CPU, dragging the blue paddle has no effect, and it stays at its start
            // position.
            Gioca("drag PaddleBlu CampoMin");
            Assert.Equal(hockey.posizionePaddleBluIniziale.position, blu.position);

            // With the puck still in blue's half at (1.5, 1.5), the CPU paddle moves toward it
            // within 0.5 s; once the puck is in red's half, it returns to within 0.2 of its start.
            Puck(hockey, new Vector2(1.5f, 1.5f), Vector2.zero);
            Frames.Run(0.5f);
            Assert.True(blu.position.x > 0.5f && blu.position.y < 3f);
            Puck(hockey, new Vector2(1.5f, -2f), Vector2.zero);
            Frames.Run(2f);
            Assert.True(Vector2.Distance(blu.position, hockey.posizionePaddleBluIniziale.position) < 0.2f);
        }
    }
}
