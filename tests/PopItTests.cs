/*
 * Plays the Pop It game through its menu and checks the rules against the controller's state. Each
 * test starts the app and picks the game, with an optional CPU difficulty. It then drives the game
 * with space-separated step scripts passed to Passi.Esegui, where the waits let the pass handover
 * and the CPU turn finish. Rimaste reads the board back as the number of unpopped bubbles in each
 * row. Scoppiate flips toggles directly to set up a position without playing any turns.
 */
using System.Linq;
using CalveNor.TalviDex.PopIt;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Pop It: a turno si scoppiano bolle di una sola riga e si passa col proprio bottone; chi scoppia l'ultima
    /// bolla perde; la CPU (il Blu) sceglie a caso (Facile), a caso fino al finale giusto (Medio), per xor (Difficile).
    /// 16 bolle: comincia il Rosso. Le righe si leggono come le bolle che vi restano, dall'alto.
    /// </summary>
    public class PopItTests : Mondo
    {
        /// <summary>
        /// Without a difficulty the tests play both colours by hand, tapping for Blue as well as
        /// Red.
        /// </summary>
        private static PopItGameController Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("PopIt", difficolta);
            return Object.FindObjectOfType<PopItGameController>();
        }

        /// <summary>
        /// A bubble counts as popped when its toggle is on, so this counts what is left in each
        /// row. With Bolla00 and Bolla01 popped on a fresh board it gives "2,4,4,4".
        /// </summary>
        private static string Rimaste(PopItGameController gioco) =>
            string.Join(",", gioco.lines.Select(riga => riga.buttons.Count(bolla => !bolla.toggle.isOn)));

        private static void Gioca(string passi) => Passi.Esegui(passi.Split(' '));

        /// <summary>
        /// Bolle già scoppiate, per preparare il campo
        /// </summary>
        private static void Scoppiate(params string[] bolle)
        {
            // Setting isOn skips taps and turn rules, so the position is reached without either
            // player moving.
            foreach (var bolla in bolle) Passi.Trova(bolla).GetComponentInChildren<PopItButton>().toggle.isOn = true;
        }

        [Fact]
        public void ChiScoppiaLUltimaBollaPerdeLaPartita()
        {
            var gioco = Avvia();

            // Red clears row 0 and Blue clears row 1. Red then leaves one bubble in row 2 and Blue
            // one in row 3. Red pops Bolla23, so Blue is left with Bolla33, the last bubble, and
            // loses.
            Gioca("tap Bolla00 tap Bolla01 tap Bolla02 tap Bolla03 tap PassaRosso wait 0.5 tap Bolla10 tap Bolla11 tap Bolla12 tap Bolla13 " +
                  "tap PassaBlu wait 0.5 tap Bolla20 tap Bolla21 tap Bolla22 tap PassaRosso wait 0.5 tap Bolla30 tap Bolla31 tap Bolla32 " +
                  "tap PassaBlu wait 0.5 tap Bolla23 tap PassaRosso wait 0.5 tap Bolla33 wait 0.6");

            // Blue's loss is scored as a point for Red.
            Assert.Equal((1, 0), (gioco.punteggioRosso, gioco.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            // After the win the game closes by itself, and three seconds are enough to be out of
            // play.
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void NelTurnoSiScoppiaInUnaSolaRigaEPassandoToccaAllAltro()
        {
            var gioco = Avvia();

            // Bolla10 is in a different row from Red's first bubble, so it is ignored and only
            // Bolla00 and Bolla01 are popped.
            Gioca("tap Bolla00 tap Bolla10 tap Bolla01");
            Assert.Equal("2,4,4,4", Rimaste(gioco));
            Gioca("tap PassaRosso wait 0.5");
            Assert.Equal(PopItGameController.CurrentPlayer.blue, gioco.currentPlayer);
            Assert.True(Controller.Instance.turnoGiocatoreBlu.activeSelf);
            // Only the player whose turn it is has a pass button showing.
            Assert.False(gioco.redPlayerPassButton.activeSelf);
            // For Blue, Bolla10 fixes row 1, so Bolla02 in row 0 is ignored.
            Gioca("tap Bolla10 tap Bolla02 tap Bolla11");
            Assert.Equal("2,2,4,4", Rimaste(gioco));
        }

        [Fact]
        public void LaCPUDifficileLasciaRigheConXorZeroEPoiUnNumeroDispariDiBolleSole()
        {
            var gioco = Avvia(Difficolta.Difficile);

            // The 3-second wait covers the whole CPU turn. Facing 4,4,4 the CPU empties a row,
            // leaving 4 and 4, which xor to zero.
            Gioca("tap Bolla00 tap Bolla01 tap Bolla02 tap Bolla03 tap PassaRosso wait 3");
            Assert.Equal("0,0,4,4", Rimaste(gioco));
            // Mentre gioca la CPU le righe non si toccano
            Gioca("tap Bolla20 tap Bolla21 tap Bolla22 tap PassaRosso wait 0.3 tap Bolla23 wait 3");
            // Red's tap on Bolla23 during the CPU turn has no effect. Facing rows of 1 and 4, the
            // CPU empties row 3 and leaves one lone bubble, an odd count.
            Assert.Equal("0,0,1,0", Rimaste(gioco));
            // Red has to pop the last bubble and loses, so the point goes to Blue.
            Gioca("tap Bolla23 wait 1");
            Assert.Equal((0, 1), (gioco.punteggioRosso, gioco.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
        }

        [Fact]
        public void LaCPUMediaConUnaRigaGrandeLasciaUnNumeroDispariDiBolleSoleEConSoloBolleSoleNeScoppiaUna()
        {
            var gioco = Avvia(Difficolta.Medio);
            // This leaves the rows at 4,0,1,1 before anyone moves.
            Scoppiate("Bolla10", "Bolla11", "Bolla12", "Bolla13", "Bolla20", "Bolla21", "Bolla22", "Bolla30", "Bolla31", "Bolla32");

            // Red makes it 3,0,1,1, and the CPU cuts the big row to one bubble, leaving three lone
            // bubbles.
            Gioca("tap Bolla00 tap PassaRosso wait 3");
            Assert.Equal("1,0,1,1", Rimaste(gioco));
            // From 0,0,1,1 the CPU pops one of the two lone bubbles, so one bubble is left for Red
            // and nobody has lost yet.
            Gioca("tap Bolla03 tap PassaRosso wait 3");
            Assert.Equal(1, gioco.lines.Sum(riga => riga.buttons.Count(bolla => !bolla.toggle.isOn)));
            Assert.False(gioco.vinto);
        }

        [Fact]
        public void LaCPUFacileScoppiaBolleDiUnaRigaEPassa()
        {
            var gioco = Avvia(Difficolta.Facile);

            // After Red empties row 0, the Facile CPU is expected to pop two bubbles of row 2 and
            // then pass.
            Gioca("tap Bolla00 tap Bolla01 tap Bolla02 tap Bolla03 tap PassaRosso wait 3");

            Assert.Equal("0,4,2,4", Rimaste(gioco));
            // The CPU's pass hands the turn back to Red and shows his pass button again.
            Assert.Equal(PopItGameController.CurrentPlayer.red, gioco.currentPlayer);
            Assert.True(gioco.redPlayerPassButton.activeSelf);
        }
    }
}
