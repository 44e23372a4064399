/*
 * Tests for the Astronavi game, run through the host. Each test starts the app, picks the game and
 * gets the controller. It then either plays touch steps with Passi or calls controller methods and
 * moves objects directly. Frames advances time before the asserts check scores, death flags and
 * which objects are active.
 */
using CalveNor.TalviDex.Astronavi;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole di Astronavi: la stella dà la freccia per timerMorte secondi e chi ce l'ha uccide chi fugge, il buco nero
    /// uccide e compare solo quando nessuno fugge, la stella non presa si sposta nel box, la morte di entrambe non dà punti
    /// </summary>
    public class AstronaviTests : Mondo
    {
        /// <summary>
        /// Programma.Avvia must come before ScegliGioco, or there is no menu to pick from. Null
        /// difficulty gives a two-player game, and the caller assumes FindObjectOfType finds the
        /// controller.
        /// </summary>
        private static ControllerAstronavi Avvia()
        {
            Programma.Avvia();
            Programma.ScegliGioco("Astronavi", null);
            return Object.FindObjectOfType<ControllerAstronavi>();
        }

        /// <summary>
        /// InRange needs limiteBox1 to hold the lower coordinate on both axes. If the limits were
        /// swapped on either axis, a point inside the box would still fail.
        /// </summary>
        private static void AssertNelBox(ControllerAstronavi astronavi, Vector3 punto)
        {
            Assert.InRange(punto.x, astronavi.limiteBox1.position.x, astronavi.limiteBox2.position.x);
            Assert.InRange(punto.y, astronavi.limiteBox1.position.y, astronavi.limiteBox2.position.y);
        }

        [Fact]
        public void IlRossoPrendeLaStellaUccideIlBluEVinceLaPartitaAiPunti()
        {
            var astronavi = Avvia();

            // Drag the red joystick onto the star, then wait 2.5 seconds. The test expects that to
            // be long enough for red to kill blue and for the round to reset.
            Passi.Esegui(new[] { "drag", "JoystickRosso", "Stella", "wait", "2.5" });

            Assert.Equal((1, 0), (astronavi.punteggioRosso, astronavi.punteggioBlu));
            Assert.True(astronavi.astronaveBlu.gameObject.activeSelf);
            // After the reset, the blue ship is expected back at (0, 2.5, 0) and the star active
            // again.
            Assert.Equal(new Vector3(0, 2.5f, 0), astronavi.astronaveBlu.transform.position);
            Assert.True(astronavi.stella.activeSelf);
            // The loop starts at 1 because one round is already won, so red wins
            // punteggioPerVincere rounds in all; with 3, two more runs of the script.
            for (int round = 1; round < astronavi.punteggioPerVincere; round++)
                Passi.Esegui(new[] { "drag", "JoystickRosso", "Stella", "wait", "2.5" });
            Assert.True(astronavi.vinto);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            // Three seconds after the win, the host is expected to have left the game and gone
            // back to the menu.
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void SoloLaNaveConLaFrecciaUccideQuellaCheFuggeEPerTimerMorteSecondi()
        {
            var astronavi = Avvia();
            // Moving the star to x = 2 keeps the drag onto the blue ship from picking it up, so
            // red rams blue with no arrow and blue must not die.
            astronavi.stella.transform.position = new Vector3(2f, 0, 0);

            Passi.Esegui(new[] { "drag", "JoystickRosso", "AstronaveBlu", "wait", "2" });
            Assert.False(astronavi.astronaveBlu.morta);

            // Gives the star to blue directly, which should show blue's arrow and put red into the
            // fleeing state.
            astronavi.PrendiStella(astronavi.astronaveBlu.joystick.transform, Giocatore.Blu);
            Assert.True(astronavi.astronaveBlu.frecciaGrafica.activeSelf);
            Assert.True(astronavi.astronaveRosso.isfugging);
            // Runs 0.1 seconds past timerMorte so the arrow and the fleeing state have both
            // expired; no points are scored.
            Frames.Run(astronavi.timerMorte + 0.1f);
            Assert.False(astronavi.astronaveBlu.frecciaGrafica.activeSelf);
            Assert.False(astronavi.astronaveRosso.isfugging);
            Assert.Equal((0, 0), (astronavi.punteggioRosso, astronavi.punteggioBlu));
        }

        [Fact]
        public void IlBucoNeroUccideLaNaveCheLoToccaEDaIlPuntoAllAltra()
        {
            var astronavi = Avvia();

            // The black hole is put on the red ship and shown, and a single frame is expected to
            // kill red.
            astronavi.bucoNero.transform.position = astronavi.astronaveRosso.transform.position;
            astronavi.bucoNero.SetActive(true);
            Frames.Step();
            Assert.True(astronavi.astronaveRosso.morta);
            // One second later the round is expected to reset: blue has the point, red is alive
            // and the hole is hidden.
            Frames.Run(1f);

            Assert.Equal((0, 1), (astronavi.punteggioRosso, astronavi.punteggioBlu));
            Assert.False(astronavi.astronaveRosso.morta);
            Assert.False(astronavi.bucoNero.activeSelf);
        }

        [Fact]
        public void IlBucoNeroCompareNelBoxSoloQuandoNessunaNaveFugge()
        {
            var astronavi = Avvia();
            // A threshold of 0.05 would make the hole appear almost at once. That leaves the
            // fleeing state as the only thing that can hold it back.
            astronavi.sogliaBucoNero = 0.05f;

            // While red holds the star, blue is fleeing, so no hole after 1 second. Once
            // timerMorte more has passed, nobody is fleeing and the hole must appear inside the
            // box.
            astronavi.PrendiStella(astronavi.astronaveRosso.joystick.transform, Giocatore.Rosso);
            Frames.Run(1f);
            Assert.False(astronavi.bucoNero.activeSelf);
            Frames.Run(astronavi.timerMorte);

            Assert.True(astronavi.bucoNero.activeSelf);
            AssertNelBox(astronavi, astronavi.bucoNero.transform.position);
        }

        [Fact]
        public void LaStellaNonPresaRicompareNelBoxDopoLaSoglia()
        {
            var astronavi = Avvia();
            // After sogliaStella plus one second with nobody taking it, the star is expected
            // active, inside the box and at unit scale.
            astronavi.stella.transform.position = new Vector3(5f, 5f, 0);

            Frames.Run(astronavi.sogliaStella + 1f);

            Assert.True(astronavi.stella.activeSelf);
            AssertNelBox(astronavi, astronavi.stella.transform.position);
            Assert.Equal(Vector3.one, astronavi.stella.transform.localScale);
        }

        [Fact]
        public void SeMuoionoEntrambeIlRoundRicominciaSenzaPunti()
        {
            var astronavi = Avvia();

            // Calls OnMorteAiutante directly; both ships must die at once. A second later the
            // round restarts with no points, and metodoMorteAiutante is "Ucciso".
            astronavi.OnMorteAiutante();
            Assert.True(astronavi.astronaveRosso.morta && astronavi.astronaveBlu.morta);
            Frames.Run(1f);

            Assert.Equal((0, 0), (astronavi.punteggioRosso, astronavi.punteggioBlu));
            Assert.False(astronavi.astronaveRosso.morta || astronavi.astronaveBlu.morta);
            Assert.Equal("Ucciso", astronavi.metodoMorteAiutante);
        }
    }
}
