/*
 * Checks the racing game through its ControllerMacchinine, which holds both cars, the two scores
 * and the win flag. Avvia launches the program, picks the game and looks up the controller. Passa
 * fires a car's triggers directly by moving it onto a named object and then off it, one frame
 * each. The tests cover a full three-lap win, the checkpoint order rule, slowing on dirt and a CPU
 * winning by itself.
 */
using System.Collections.Generic;
using CalveNor.TalviDex.Macchinina;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole della Macchinina: un giro è un punto e conta solo coi checkpoint presi in ordine, lo sterrato abbassa la
    /// velocità massima finché ci si sta sopra, la CPU gira da sola seguendo i waypoint, chi fa per primo i giri vince.
    /// </summary>
    public class MacchininaTests : Mondo
    {
        private static ControllerMacchinine Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Macchinina", difficolta);
            // The lookup runs after ScegliGioco so that the game's objects already exist.
            return Object.FindObjectOfType<ControllerMacchinine>();
        }

        /// <summary>
        /// La macchinina passa dal punto dell'oggetto e torna in un tratto di pista senza trigger
        /// </summary>
        private static void Passa(Macchinina macchinina, string nome)
        {
            macchinina.transform.position = Passi.Trova(nome).transform.position;
            // One frame on each position lets the physics register both the entry and the exit.
            // Without the exit, passing the same checkpoint twice in a row would register only
            // once.
            Frames.Step();
            macchinina.transform.position = new Vector3(2.3f, -1.5f, 0);
            Frames.Step();
        }

        [Fact]
        public void IlRossoFaTreGiriEVinceLaGara()
        {
            var macchinine = Avvia();
            // Each step group is "drag", the joystick, a target, then "wait" and a number of
            // seconds. Two east drags (0.6 s and 0.55 s) place the car first. Each lap is then six
            // drags, N, N, W, S, S, E, whose waits add up to 0.6+0.85+1+0.6+0.85+1 = 4.9 s.
            var passi = new List<string> { "drag", "JoystickRosso", "EstRosso", "wait", "0.6", "drag", "JoystickRosso", "EstRosso", "wait", "0.55" };
            for (int giro = 0; giro < 3; giro++)
                foreach (var (verso, attesa) in new[] { ("Nord", "0.6"), ("Nord", "0.85"), ("Ovest", "1"), ("Sud", "0.6"), ("Sud", "0.85"), ("Est", "1") })
                    passi.AddRange(new[] { "drag", "JoystickRosso", verso + "Rosso", "wait", attesa });

            Passi.Esegui(passi.ToArray());

            Assert.Equal((3, 0), (macchinine.punteggioRosso, macchinine.punteggioBlu));
            Assert.True(macchinine.vinto);
            // At the win the red car's velocity is already zero.
            Assert.Equal(Vector2.zero, macchinine.macchininaRossa.myRigid.velocity);
            Frames.Run(1f);
            // The win counter updates only after about a second, and the return to the menu comes
            // after three more.
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void IlGiroContaSoloConICheckpointInOrdine()
        {
            var rossa = Avvia().macchininaRossa;

            // In the order 1, 3, 0, only 1 counts: 3 skips 2, and the finish at 0 gives no point.
            // After that, 2, 3, 0 completes the lap for one point and resets the index to 0, and
            // the extra 0 adds nothing.
            foreach (var checkpoint in new[] { 1, 3, 0 }) Passa(rossa, "Checkpoint" + checkpoint);
            Assert.Equal(0, rossa.controllerMacchinine.punteggioRosso);
            Assert.Equal(1, rossa.ultimoCheckPointToccato);
            foreach (var checkpoint in new[] { 2, 3, 0, 0 }) Passa(rossa, "Checkpoint" + checkpoint);

            Assert.Equal(1, rossa.controllerMacchinine.punteggioRosso);
            Assert.Equal(0, rossa.ultimoCheckPointToccato);
        }

        [Fact]
        public void LoSterratoRallentaFinchéCiSiStaSopra()
        {
            var rossa = Avvia().macchininaRossa;
            // The starting value is saved so the check at the end can prove it is restored after
            // leaving the dirt.
            var velocitaMassima = rossa.velocitaMassima;

            rossa.transform.position = Vector3.zero;
            Passi.Esegui(new[] { "drag", "JoystickRosso", "EstRosso", "wait", "0.8" });
            Assert.True(rossa.sterrato);
            // On dirt the speed must stay between 0.1 and half of the normal maximum, and the dirt
            // engine sound must be louder than the normal one.
            Assert.InRange(rossa.myRigid.velocity.magnitude, 0.1f, velocitaMassima * 0.5f);
            Assert.True(rossa.motoreSterrato.volume > rossa.motore.volume);
            Passa(rossa, "Waypoint0");

            Assert.False(rossa.sterrato);
            Assert.Equal(velocitaMassima, rossa.velocitaMassima);
        }

        [Fact]
        public void LaCPUSegueIWaypointEVinceDaSola()
        {
            var macchinine = Avvia(Difficolta.Difficile);
            var blu = macchinine.macchininaBlu;
            Assert.True(blu.CPU);
            Assert.False(macchinine.macchininaRossa.CPU);

            Frames.Run(2f);
            // Two seconds in, the CPU car is already heading for waypoint 1. Twenty-five more
            // seconds leave it time for three laps.
            Assert.Equal(1, blu.waypointDaRaggiungere);
            Frames.Run(25f);

            Assert.Equal((0, 3), (macchinine.punteggioRosso, macchinine.punteggioBlu));
            Assert.Equal(1, Controller.Instance.blueWinsCount);
        }
    }
}
