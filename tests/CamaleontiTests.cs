/*
 * Plays the Camaleonti game, where one player's chameleon licks with its tongue and the other
 * steers the dragonfly by joystick, and checks lives, attempts, tongue speed, the role swap and
 * the CPU in both roles. Avvia loads the game with an optional difficulty, Tira taps a target and
 * waits a set time, and TiraESchiva makes the chameleon lick while the other side drags its
 * joystick onto the dragonfly.
 */
using CalveNor.TalviDex.Camaleonti;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole dei Camaleonti: la lingua prende la libellula dove la trova, la libellula guidata col joystick la schiva,
    /// i tentativi con la lingua sempre più veloce, le vite e il cambio dei ruoli fino alla vittoria; la CPU nei due ruoli
    /// </summary>
    public class CamaleontiTests : Mondo
    {
        private static ControllerCamaleonti Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Camaleonti", difficolta);
            return Object.FindObjectOfType<ControllerCamaleonti>();
        }

        private static void Tira(string bersaglio, float attesa)
        {
            // The tap lands on the object's own position, so tapping the dragonfly aims the tongue
            // straight at it.
            Passi.Tap(Passi.Trova(bersaglio));
            Frames.Run(attesa);
        }

        private static void TiraESchiva(string joystick)
        {
            // The drag starts right after the tap, so the dragonfly moves while the tongue is on
            // its way; 1.5 s let the attempt end.
            Passi.Esegui(new[] { "tap", "Libellula", "drag", joystick, "Libellula", "wait", "1.5" });
        }

        [Fact]
        public void LaLibellulaPresaCostaUnaVitaESchivareTreVolteCostaUnaVitaAlCamaleonte()
        {
            var camaleonti = Avvia();
            // Red starts as the chameleon.
            Assert.Equal(Giocatore.Rosso, camaleonti.turnoCamaleonte);

            Tira("Libellula", 2f);
            // Both players start on 3 lives, and the catch costs Blue one.
            Assert.Equal((3, 2), (camaleonti.punteggioRosso, camaleonti.punteggioBlu));
            Assert.Equal(Giocatore.Blu, camaleonti.turnoCamaleonte);
            // After the swap Red steers the dragonfly, so only Red's joystick is shown.
            Assert.True(camaleonti.joystickRosso.gameObject.activeSelf);
            Assert.False(camaleonti.joystickBlu.gameObject.activeSelf);

            // tentativiMassimi dodged attempts in a row end Blue's turn.
            for (int tiro = 0; tiro < camaleonti.tentativiMassimi; tiro++) TiraESchiva("JoystickRosso");
            // Running out of attempts costs the chameleon's player, Blue, a life, and hands the
            // chameleon back to Red.
            Assert.Equal((3, 1), (camaleonti.punteggioRosso, camaleonti.punteggioBlu));
            Assert.Equal(Giocatore.Rosso, camaleonti.turnoCamaleonte);
            Assert.True(camaleonti.joystickBlu.gameObject.activeSelf);

            // Blue is down to 1 life, so this catch ends the match with Red's win.
            Tira("Libellula", 1f);
            Assert.True(camaleonti.vinto);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void UnColpoMancatoLasciaRiprovareConLaLinguaPiuVeloce()
        {
            var camaleonti = Avvia();
            var camaleonte = camaleonti.camaleonte;

            // Tapping the chameleon itself sends the tongue where there is no dragonfly.
            Tira("Camaleonte", 1f);
            // The miss uses one attempt, lets the chameleon lick again after a second and costs no
            // life.
            Assert.Equal(1, camaleonte.tentativi);
            Assert.True(camaleonte.canLick);
            Assert.Equal((3, 3), (camaleonti.punteggioRosso, camaleonti.punteggioBlu));
            Assert.Equal(Giocatore.Rosso, camaleonti.turnoCamaleonte);

            Tira("Camaleonte", 0.1f);
            // The next lick runs for tempoRidotto.x, and no new lick is possible while it is out.
            Assert.Equal(camaleonti.tempoRidotto.x, camaleonte.lingua.duration);
            Assert.False(camaleonte.canLick);
        }

        [Fact]
        public void LaCPUTiraDaSolaAllaLibellulaFermaEIlDitoNonTiraPerLei()
        {
            var camaleonti = Avvia(Difficolta.Medio);
            var libellula = camaleonti.libellulaCamaleonte;
            var centro = libellula.transform.position;

            // Red's catch leaves Blue with 2 lives and makes Blue, the CPU, the chameleon.
            Tira("Libellula", 1f);
            Assert.Equal(2, camaleonti.punteggioBlu);
            Assert.Equal(Giocatore.Blu, camaleonti.turnoCamaleonte);
            Assert.True(camaleonti.joystickRosso.gameObject.activeSelf);

            Tira("Camaleonte", 0.1f);
            // A tap on the chameleon does nothing when the CPU owns it.
            Assert.Equal(0, camaleonti.camaleonte.tentativi);
            Frames.Run(3f);
            // Within 3 seconds the CPU has licked the dragonfly Red was steering and taken a life.
            Assert.Equal((2, 2), (camaleonti.punteggioRosso, camaleonti.punteggioBlu));

            // Ora la libellula è della CPU: nessun joystick, resta al centro e poi vola a caso dentro la sua area
            Assert.False(camaleonti.joystickRosso.gameObject.activeSelf || camaleonti.joystickBlu.gameObject.activeSelf);
            // The CPU's dragonfly first waits exactly where the dragonfly began.
            Assert.Equal(centro, libellula.transform.position);
            Frames.Run(4f);
            Assert.NotEqual(centro, libellula.transform.position);
            // After 4 seconds it has moved, but only within its areaMovimento.
            Assert.True(libellula.areaMovimento.IsPositionInside(libellula.transform.position));
        }
    }
}
