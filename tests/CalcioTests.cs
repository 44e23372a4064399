/*
 * Plays the Calcio game by dragging one joystick toward the other, and checks the kick, goals with
 * the reset that follows, player movement, the goalkeeper's limit, the countdown, the win at full
 * time and extra time. Steps are written as space-separated strings that Gioca splits into tokens
 * for Passi.Esegui, and Secondi reads the countdown shown on screen.
 */
using System.Linq;
using CalveNor.TalviDex.Calcio;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Calcio: il calcio alla palla, il goal che dà il punto e rimette giocatori e palla al loro posto,
    /// la squadra che corre col joystick e il portiere nella sua area, la vittoria allo scadere e i tempi supplementari
    /// </summary>
    public class CalcioTests : Mondo
    {
        /// <summary>
        /// Each constant holds three tokens, a drag from one team's joystick toward the other
        /// joystick's object.
        /// </summary>
        private const string TiroRosso = "drag JoystickRosso JoystickBlu", TiroBlu = "drag JoystickBlu JoystickRosso";

        private static ControllerCalcio Avvia()
        {
            Programma.Avvia();
            Programma.ScegliGioco("Calcio", null);
            return Object.FindObjectOfType<ControllerCalcio>();
        }

        /// <summary>
        /// Joining everything and splitting on single spaces lets a constant and "wait 5" mix
        /// freely, but no token can contain a space.
        /// </summary>
        private static void Gioca(params string[] passi) => Passi.Esegui(string.Join(" ", passi).Split(' '));

        /// <summary>
        /// int.Parse throws if the countdown text is anything but a plain integer.
        /// </summary>
        private static int Secondi(ControllerCalcio calcio) => int.Parse(calcio.scrittaSecondi.text);

        [Fact]
        public void AlloScadereVinceIlRossoDueAUno()
        {
            var calcio = Avvia();

            // Red, Blue, Red each score, with 5 seconds after each kick for the goal to count.
            Gioca(TiroRosso, "wait 5", TiroBlu, "wait 5", TiroRosso, "wait 5");

            Assert.Equal((2, 1), (calcio.punteggioRosso, calcio.punteggioBlu));
            // With time left on the clock, a lead alone gives no victory.
            Assert.False(Controller.Instance.vittoriaRossa.activeSelf);
            // Up to 15 seconds are allowed for the clock to run out and Red's victory to appear.
            Assert.True(Frames.RunUntil(() => Controller.Instance.vittoriaRossa.activeSelf, 15f));
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void IlGoalDaIlPuntoRimetteTuttiAlPostoEIlTempoContinua()
        {
            var calcio = Avvia();
            // squadre[1] is Red's team, and index 2 is the player who takes the kick.
            var attaccante = calcio.squadre[1].giocatoriSquadra[2].transform;
            var inizio = attaccante.position;
            var palla = calcio.palla.GetComponent<Rigidbody2D>();

            Gioca(TiroRosso);
            // Il calcio manda la palla dritta, lontano da chi calcia, sopra di lui
            Assert.True(palla.velocity.x > 3f && palla.velocity.y == 0f);
            // The ball starts 1.5 units above the kicker, compared to three decimals.
            Assert.Equal(attaccante.position.y + 1.5f, palla.position.y, 3);
            Assert.True(Frames.RunUntil(() => calcio.punteggioRosso == 1, 5f));
            // The ball's velocity is zeroed on the frame the goal is scored.
            Assert.Equal(Vector2.zero, palla.velocity);
            // 0.4 seconds give the reset time to put players and ball back.
            Frames.Run(0.4f);

            Assert.Equal(inizio, attaccante.position);
            Assert.True(palla.position.magnitude < 0.1f);
            // The saved match data has also counted the goal.
            Assert.Equal(1, PartitaSaveData.current.goal);
            int secondi = Secondi(calcio);
            Frames.Run(2f);
            // The countdown keeps running after the goal, losing at least 2 seconds in 2 seconds
            // of frames.
            Assert.True(Secondi(calcio) <= secondi - 2);
        }

        [Fact]
        public void LaSquadraCorreColJoystickSiFermaLasciandoloEIlPortiereRestaNellaSuaArea()
        {
            var calcio = Avvia();
            var rossi = calcio.squadre[1].giocatoriSquadra;
            var inizio = rossi.Select(g => g.transform.position.x).ToArray();

            // Three drags and then half a second with the joystick released.
            Gioca(TiroRosso, TiroRosso, TiroRosso, "wait 0.5");

            // Every red player has almost stopped, under 0.05, once the joystick is let go.
            Assert.All(rossi, g => Assert.True(g.GetComponent<Rigidbody2D>().velocity.magnitude < 0.05f));
            Assert.True(rossi[2].transform.position.x - inizio[2] > 2f);
            // The goalkeeper, index 0, has moved exactly 1.5 units, which is where its area stops
            // it even though the attacker went more than 2.
            Assert.Equal(inizio[0] + 1.5f, rossi[0].transform.position.x, 3);
            // No blue player was pushed back to x 2 or below.
            Assert.All(calcio.squadre[0].giocatoriSquadra, g => Assert.True(g.transform.position.x > 2f));
        }

        [Fact]
        public void InParitaAlloScadereSiGiocanoISupplementariCheRipartonoColTastoF()
        {
            var calcio = Avvia();
            var palla = calcio.palla.GetComponent<Rigidbody2D>();

            // Without goals regular time ends level within 35 seconds, and the extra-time panel
            // replaces the time panel.
            Assert.True(Frames.RunUntil(() => calcio.supplementareMobileFoot.activeSelf, 35f));
            Assert.False(calcio.tempoMobileFoot.activeSelf);
            // Extra time restarts the countdown from 30.
            Assert.Equal(30, Secondi(calcio));
            Assert.True(palla.isKinematic);
            // Space does not restart play; the ball stays kinematic until F is pressed.
            Gioca("key Space");
            Assert.True(palla.isKinematic);
            Gioca("key F");
            Assert.False(palla.isKinematic);

            // Blue's goal in extra time leads to Blue's victory within 30 seconds.
            Gioca(TiroBlu, "wait 5");
            Assert.Equal((0, 1), (calcio.punteggioRosso, calcio.punteggioBlu));
            Assert.True(Frames.RunUntil(() => Controller.Instance.vittoriaBlu.activeSelf, 30f));
        }
    }
}
