/*
 * Tests for Beyblade. Joystick drags in Passi push the tops around the arena, and the tests
 * advance frames before checking scores, colliders, tap locks, positions and velocities. The CPU
 * test uses Medio, which hands blue to the CPU.
 */
using CalveNor.TalviDex.Beyblade;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Beyblade: la trottola che esce dall'arena dà il punto all'altra e muore, il round riparte con le
    /// trottole al loro posto, punti fino alla vittoria; il joystick lasciato ferma la trottola; la CPU si muove da sola
    /// e si ferma tra un round e l'altro.
    /// </summary>
    public class BeybladeTests : Mondo
    {
        private static ControllerBeyBlade Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Beyblade", difficolta);
            return Object.FindObjectOfType<ControllerBeyBlade>();
        }

        /// <summary>
        /// Il Blu (a sud) va contro il Rosso e lo spinge fuori dall'arena, a nord
        /// </summary>
        private static void RossoEsce()
        {
            // Three drags of the south joystick toward the north joystick; the test expects the
            // third to leave red out of the arena with blue scoring.
            Passi.Esegui(new[] { "drag", "JoystickSud", "JoystickNord", "drag", "JoystickSud", "JoystickNord", "drag", "JoystickSud", "JoystickNord" });
        }

        [Fact]
        public void LaTrottolaUscitaDaIlPuntoAllAltraEIlRoundRiparteConLeTrottoleAlLoroPosto()
        {
            var beyblade = Avvia();
            var rossa = beyblade.giocatoreNORD;
            var partenza = rossa.transform.position;

            // After a drag and release, red's velocity must be zero and it must have moved south,
            // to a lower z.
            Passi.Esegui(new[] { "drag", "JoystickNord", "JoystickSud" });
            Assert.Equal(Vector3.zero, rossa.GetComponent<Rigidbody>().velocity);
            Assert.True(rossa.transform.position.z < partenza.z);
            Passi.Esegui(new[] { "drag", "JoystickSud", "JoystickNord" });
            RossoEsce();

            // Right after red goes out: blue has the point, red's collider is off and taps are
            // locked.
            Assert.Equal((0, 1), (beyblade.punteggioRosso, beyblade.punteggioBlu));
            Assert.False(rossa.collisore.enabled);
            Assert.False(beyblade.canTap);
            // Two seconds later taps work again, red's collider is on and red is back at its
            // start. After two more seconds the sprite's alpha is 1, to 2 decimals.
            Frames.Run(2f);
            Assert.True(beyblade.canTap);
            Assert.True(rossa.collisore.enabled);
            Assert.Equal(partenza, rossa.transform.position);
            Frames.Run(2f);
            Assert.Equal(1f, rossa.spriteRotazione.GetComponent<SpriteRenderer>().material.color.a, 2);
        }

        [Fact]
        public void LaTrottolaCheVaControLAltraLaSpingeEFuoriDallArenaIlPuntoEDiChiLaSpinge()
        {
            var beyblade = Avvia();
            var blu = beyblade.giocatoreSUD;

            // The first red drag must push blue below z = -2. Two more push it out, scoring for
            // red while red's own collider stays on.
            Passi.Esegui(new[] { "drag", "JoystickNord", "JoystickSud" });
            Assert.True(blu.transform.position.z < -2f);
            Passi.Esegui(new[] { "drag", "JoystickNord", "JoystickSud", "drag", "JoystickNord", "JoystickSud" });

            Assert.Equal((1, 0), (beyblade.punteggioRosso, beyblade.punteggioBlu));
            Assert.False(blu.collisore.enabled);
            Assert.True(beyblade.giocatoreNORD.collisore.enabled);
        }

        [Fact]
        public void ArrivatoAiPuntiPerVincereIlControllerDaLaVittoria()
        {
            var beyblade = Avvia();

            // Each round waits 2 seconds first, the time the tests expect taps to stay locked
            // after a point, then pushes red out. That gives punteggioPerVincere points to blue.
            for (int round = 0; round < beyblade.punteggioPerVincere; round++)
            {
                Frames.Run(2f);
                RossoEsce();
            }

            Assert.True(beyblade.vinto);
            Assert.Equal(1, Controller.Instance.blueWinsCount);
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void LaCPUGiocaIlBluSiMuoveDaSolaESiFermaTraIRound()
        {
            var beyblade = Avvia(Difficolta.Medio);
            var blu = beyblade.giocatoreSUD;

            Assert.True(blu.CPU);
            Assert.False(beyblade.giocatoreNORD.CPU);
            // The CPU must push red out within 5 seconds. One frame after that point its velocity
            // must be zero.
            Assert.True(Frames.RunUntil(() => beyblade.punteggioRosso == 1, 5f));
            Frames.Step();
            Assert.Equal(Vector3.zero, blu.GetComponent<Rigidbody>().velocity);
        }
    }
}
