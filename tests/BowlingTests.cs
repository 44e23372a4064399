/*
 * Plays the Bowling game through simulated taps and drags and checks frame scoring, turns, rounds,
 * draws, pin falls and the CPU turn against the ControllerBowling fields. Each test starts the
 * program and picks the game through Avvia, then throws with Tira, which always waits 3 seconds so
 * every assertion sees the ball back and the next throw ready.
 */
using System.Linq;
using CalveNor.TalviDex.Bowling;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Bowling: un punto a birillo caduto (inclinato più di 22.5 gradi) nel frame, più lo strike o lo spare;
    /// il tiro rilasciato fuori dalla pista è perso; due round e vince chi ha più punti, o pareggio; la CPU tira da sola
    /// </summary>
    public class BowlingTests : Mondo
    {
        /// <summary>
        /// A null difficolta is passed on unchanged to ScegliGioco; only the CPU test passes a
        /// level. The controller is then looked up in the loaded scene.
        /// </summary>
        private static ControllerBowling Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Bowling", difficolta);
            return Object.FindObjectOfType<ControllerBowling>();
        }

        // Un tiro e l'attesa che la palla torni e sia pronto il tiro dopo
        private static void Tira(string mira)
        {
            // A plain tap on the ball, with no drag toward a target, is the throw the tests use as
            // one that knocks nothing down.
            if (mira == null) Passi.Esegui(new[] { "tap", "Palla", "wait", "3" });
            else Passi.Esegui(new[] { "drag", "Palla", mira, "wait", "3" });
        }

        [Fact]
        public void DueRoundConStrikeSpareEFrameApertoEVinceChiHaPiuPunti()
        {
            var bowling = Avvia();

            Tira("Becchiettivo");
            // Red's first throw at Becchiettivo is a strike, so the frame scores the six pins plus
            // punteggioStrike and passes the turn to Blue.
            Assert.Equal(6 + bowling.punteggioStrike, bowling.punteggioRosso);
            Tira("FugaDestra");
            // Blue's FugaDestra throw knocks one pin, and a fallen pin is deactivated, so five
            // stay active.
            Assert.Equal(5, bowling.birilli.Count(birillo => birillo.gameObject.activeSelf));
            Tira(null);
            // Blue's frame ends with a lost throw, scoring only the one pin and moving the game to
            // round 2.
            Assert.Equal(1, bowling.punteggioBlu);
            Assert.Equal(2, bowling.round);
            Tira("Becchiettivo");
            Tira("FugaDestra");
            Tira("Becchiettivo");
            // One extra second lets the last frame close and the match result appear.
            Frames.Run(1f);

            // If the second Becchiettivo is again a strike, Red's 14 is two frames of 6 +
            // punteggioStrike; Blue's second frame is 1 pin and then the other 5, a spare.
            Assert.Equal((14, 1 + 6 + bowling.punteggioSpare), (bowling.punteggioRosso, bowling.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            // Three seconds after the victory the game leaves play and returns to the menu.
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void LaPallaLanciataNonSiRiprendeMentreRotola()
        {
            var bowling = Avvia();

            // The ball is dragged and then only 0.1 s passes, so the next drag reaches it while it
            // is still rolling.
            Passi.Esegui(new[] { "drag", "Palla", "Becchiettivo", "wait", "0.1" });
            Tira("FugaDestra");

            // The score equals the first strike alone, so the drag on the rolling ball was
            // ignored.
            Assert.Equal(6 + bowling.punteggioStrike, bowling.punteggioRosso);
        }

        [Fact]
        public void SenzaBirilliCadutiLaPartitaEUnPareggio()
        {
            var bowling = Avvia();

            // Eight lost throws cover two rounds of two frames, each frame having two throws.
            for (int tiro = 0; tiro < 8; tiro++) Tira(null);

            Assert.Equal((0, 0), (bowling.punteggioRosso, bowling.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaNone.activeSelf);
        }

        [Fact]
        public void UnBirilloECadutoSoloInclinatoOltre22GradiEMezzo()
        {
            var bowling = Avvia();
            var birillo = bowling.birilli[0];

            // A 20 degree tilt stays under the 22.5 degree limit, so the pin still counts as
            // standing.
            birillo.rotation = Quaternion.AngleAxis(20, Vector3.right) * birillo.rotation;
            Assert.True(bowling.IsInPiedi(birillo));
            Assert.False(bowling.IsCaduto(birillo));
            // Ten more degrees bring the tilt to 30, past the limit.
            birillo.rotation = Quaternion.AngleAxis(10, Vector3.right) * birillo.rotation;
            Assert.True(bowling.IsCaduto(birillo));
        }

        [Fact]
        public void LaCPUTiraIlSuoFrameDaSolaConLaProbabilitaDiSbagliareDellaSuaDifficolta()
        {
            var bowling = Avvia(Difficolta.Difficile);

            Tira(null);
            Tira(null);
            // Two lost throws end Red's frame, and the turn passes to the CPU object.
            var cpu = Assert.IsType<CPU>(bowling.turno);
            // The CPU's miss chance is curvaHard sampled at difficoltaCalcolataInversa, compared
            // to three decimals.
            Assert.Equal(bowling.curvaHard.Evaluate(bowling.difficoltaCalcolataInversa), cpu.percentualeSbaglio, 3);
            Frames.Run(5f);

            Assert.True(bowling.punteggioBlu > 0);
            // After Blue's CPU frame the game is still in round 2, with the turn back on id 1.
            Assert.Equal((2, 1), (bowling.round, bowling.turno.id));
        }
    }
}
