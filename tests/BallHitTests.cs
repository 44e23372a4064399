/*
 * Tests for BallHit. Some play scripted taps on the fire buttons; others place the ball, aim the
 * cannon or call the bot's shot directly, then step frames and check bullets, scores and cannon
 * state. One test checks the CPU's state choice directly on a Difficulty object with no game
 * running.
 */
using System.Collections.Generic;
using CalveNor.TalviDex.BallHit;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del BallHit: si spara solo all'angolo giusto, i proiettili rimbalzano sui muri e spingono la palla, il goal
    /// dà il punto e fa ripartire la partita, la CPU sceglie cosa fare secondo le probabilità della difficoltà e gioca da sola
    /// </summary>
    public class BallHitTests : Mondo
    {
        /// <summary>
        /// Each tap must land while the red cannon's angle is inside the firing window, or it fires
        /// nothing. The test expects these six shots to give red three goals.
        /// </summary>
        private const string PartitaVintaDalRosso = "wait 4.38 tap FuocoRosso wait 6.43 tap FuocoRosso wait 4.05 tap FuocoRosso " +
            "wait 6.37 tap FuocoRosso wait 4.05 tap FuocoRosso wait 6.37 tap FuocoRosso";

        private static BallHitController Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("BallHit", difficolta);
            return Object.FindObjectOfType<BallHitController>();
        }

        /// <summary>
        /// DeltaAngle from 0 maps localEulerAngles.z from 0..360 to -180..180, so 350° reads as -10
        /// and Abs gives the distance from upright.
        /// </summary>
        private static float Angolo(CannonSettings cannone) => Mathf.DeltaAngle(0f, cannone.cannonObj.transform.localEulerAngles.z);

        [Fact]
        public void IlRossoSegnaTreGoalEVinceLaPartita()
        {
            var ballHit = Avvia();

            Passi.Esegui(PartitaVintaDalRosso.Split(' '));
            Frames.Run(3f);

            Assert.Equal((3, 0), (ballHit.punteggioRosso, ballHit.punteggioBlu));
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void SiSparaSoloAllAngoloGiustoELaCannaSiFermaPerRiarmarsi()
        {
            var ballHit = Avvia();
            var rosso = ballHit.redCannon.GetComponent<CannonSettings>();

            // At the start the barrel is beyond 8° from upright, so a tap there must spawn no
            // bullet.
            Assert.False(Mathf.Abs(Angolo(rosso)) <= 8f);
            Passi.Tap(Passi.Trova("FuocoRosso"));
            Assert.Empty(Object.FindObjectsOfType<BulletSettings>());

            // Waits up to 10 seconds for the barrel to come within 4°. The tap that follows must
            // spawn exactly one bullet and clear canShoot.
            Frames.RunUntil(() => Mathf.Abs(Angolo(rosso)) < 4f, 10f);
            Passi.Tap(Passi.Trova("FuocoRosso"));
            Assert.Single(Object.FindObjectsOfType<BulletSettings>());
            Assert.False(rosso.canShoot);
            var angolo = Angolo(rosso);
            // For 0.3 seconds after the shot the angle must not change, so the barrel holds still.
            // By 1.3 seconds canShoot is back and the barrel is turning again.
            Frames.Run(0.3f);
            Assert.Equal(angolo, Angolo(rosso));
            Frames.Run(1f);
            Assert.True(rosso.canShoot);
            Assert.NotEqual(angolo, Angolo(rosso));
        }

        [Fact]
        public void IlProiettileRimbalzaSulMuroComeInUnoSpecchio()
        {
            var ballHit = Avvia();
            var rosso = ballHit.redCannon.GetComponent<CannonSettings>();

            // At -60° the bot's shot goes off at a slant and hits a wall. After the first bounce,
            // x velocity is expected to flip and y to stay the same, to 3 decimals. The bullet's
            // up axis follows the new direction.
            rosso.cannonObj.transform.localRotation = Quaternion.Euler(0, 0, -60);
            rosso.BotShootingCall();
            var proiettile = Object.FindObjectOfType<BulletSettings>();
            var prima = proiettile.GetComponent<Rigidbody2D>().velocity;
            Frames.RunUntil(() => proiettile.bounceCount > 0, 2f);

            var dopo = proiettile.GetComponent<Rigidbody2D>().velocity;
            Assert.Equal(1, proiettile.bounceCount);
            Assert.Equal(-prima.x, dopo.x, 3);
            Assert.Equal(prima.y, dopo.y, 3);
            Assert.Equal(dopo.normalized.x, proiettile.transform.up.x, 3);
        }

        [Fact]
        public void IlGoalDaIlPuntoAllAltroGiocatoreEFaRipartireLaPartita()
        {
            var ballHit = Avvia();
            var palla = ballHit.beachBall;
            var imbottitura = Passi.Trova("Imbottitura").GetComponent<Collider2D>();
            var blu = ballHit.blueCannon.GetComponent<CannonSettings>();

            // One frame with the ball at y = -3.3 must count a goal for blue and make the ball
            // kinematic. One second later the score is still 1 and the ball has not moved.
            palla.transform.position = new Vector3(0, -3.3f, 0);
            Frames.Step();
            Assert.Equal((0, 1), (ballHit.punteggioRosso, ballHit.punteggioBlu));
            Assert.True(palla.GetComponent<Rigidbody2D>().isKinematic);
            Frames.Run(1f);
            Assert.Equal(1, ballHit.punteggioBlu);
            Assert.Equal(-3.3f, palla.transform.position.y, 3);

            // At 3.4 seconds in all, the ball is back at the origin and dynamic, the padding
            // collider is on, and the blue cannon can fire from within 15° of upright.
            Frames.Run(2.4f);
            Assert.Equal(Vector3.zero, palla.transform.position);
            Assert.False(palla.GetComponent<Rigidbody2D>().isKinematic);
            Assert.True(imbottitura.enabled);
            Assert.True(blu.canShoot);
            Assert.True(Mathf.Abs(Angolo(blu)) < 15f);
        }

        [Fact]
        public void LoStatoDellaCPUSiScegliePerProbabilitaCumulateEIlRestoEAttesa()
        {
            // The ranges add up: ShootStraight covers values up to 0.5, and Missing covers up to
            // 0.7. Anything above that is Idle. GetState(0.5f) giving ShootStraight shows that a
            // value equal to a range's upper end still falls in that range.
            var difficolta = new Difficulty
            {
                states = new List<StateProbability>
                {
                    new StateProbability { state = StateProbability.StateName.ShootStraight, probabilityRange = 0.5f },
                    new StateProbability { state = StateProbability.StateName.Missing, probabilityRange = 0.2f },
                }
            };

            Assert.Equal(StateProbability.StateName.ShootStraight, difficolta.GetState(0.5f));
            Assert.Equal(StateProbability.StateName.Missing, difficolta.GetState(0.6f));
            Assert.Equal(StateProbability.StateName.Idle, difficolta.GetState(0.9f));
        }

        [Fact]
        public void LaCPUSparaDaSolaEVinceSeIlRossoNonGioca()
        {
            // Seeding Unity's Random before the game starts makes the CPU's choices repeat on
            // every run. RunUntil returns whether the CPU won within 120 seconds.
            Random.InitState(10);
            var ballHit = Avvia(Difficolta.Difficile);

            Assert.True(Frames.RunUntil(() => ballHit.vinto, 120f));
            Frames.Run(1.5f);

            Assert.Equal((0, 3), (ballHit.punteggioRosso, ballHit.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
        }
    }
}
