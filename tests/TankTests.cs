/*
 * Plays Tank through the host: Avvia loads the game and returns its ControllerTank, and InVolo
 * lists a tank's projectiles in flight from its pool. The tests drive the joysticks, or move tanks
 * and projectiles by hand. They check lives and scores, which projectiles do damage, the Sterrato
 * effects, the fire joystick's touch area and the CPU's dodging.
 */
using System.Linq;
using CalveNor.TalviDex.Tank;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Tank: si gioca a vite, solo i proiettili dell'avversario tolgono vita e punti, chi resta senza perde;
    /// lo sterrato cambia tracce e motore; il joystick di sparo spara nel suo quarto di schermo; la CPU mira, schiva i
    /// proiettili che le arrivano addosso e segue i waypoint.
    /// </summary>
    public class TankTests : Mondo
    {
        private static ControllerTank Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Tank", difficolta);
            return Object.FindObjectOfType<ControllerTank>();
        }

        /// <summary>
        /// Pool entries that are null or inactive are skipped, so the array holds only the
        /// projectiles currently out.
        /// </summary>
        private static GameObject[] InVolo(Tank tank) => tank.poolProiettili.oggettiPool.Where(p => p != null && p.activeSelf).ToArray();

        [Fact]
        public void IlRossoSchivaMiraEColpisceTreVolteIlBluCheNonHaPiuVita()
        {
            var tank = Avvia();

            // Blue fires twice while Red moves east, then Red aims at Blue and holds fire for 1.1
            // s; Red is expected to end at 2 lives and Blue at 0, with each score equal to those
            // lives.
            Passi.Esegui(("hold JoystickSparoBlu 0.1 wait 1 drag JoystickRosso EstRosso wait 1 hold JoystickSparoBlu 0.1 wait 1 " +
                "drag JoystickSparoRosso TankBlu wait 0.5 hold JoystickSparoRosso 1.1 wait 1").Split(' '));

            Assert.Equal((2, 0), (tank.punteggioRosso, tank.punteggioBlu));
            Assert.Equal((2, 0), (tank.tankRosso.vita, tank.tankBlu.vita));
            Assert.True(tank.vinto);
            Assert.Equal(Vector2.zero, tank.tankRosso.myRigid.velocity);
            Frames.Run(1f);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            // Four seconds after the end, the menu is expected to have left the game.
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void SoloIlProiettileAvversarioTogliVitaETornaNellaPool()
        {
            var tank = Avvia();
            var rosso = tank.tankRosso;

            Passi.Esegui("hold JoystickSparoRosso 0.1".Split(' '));
            var proprio = InVolo(rosso).Single();
            // Moving Red's own projectile onto Red must leave its life at 3; Blue's shot right
            // after takes one.
            proprio.transform.position = rosso.transform.position;
            Frames.Step();
            Assert.Equal(3, rosso.vita);
            Passi.Esegui("hold JoystickSparoBlu 0.1 wait 1".Split(' '));

            Assert.Equal(2, rosso.vita);
            Assert.Equal(2, tank.punteggioRosso);
            Assert.Empty(InVolo(tank.tankBlu));
            // Damage is also expected to lower the red component of the smoke's start colour below
            // full.
            Assert.True(rosso.fumo.main.startColor.color.r < 1f);
        }

        [Fact]
        public void IlJoystickDiSparoSiToccaInTuttoIlSuoQuarto()
        {
            var tank = Avvia();

            // Tapping the DistanzaMassima child, rather than the joystick itself, still fires one
            // projectile.
            Passi.Tap(Passi.Trova("JoystickSparoRosso/DistanzaMassima"));
            Frames.Run(0.5f);

            Assert.Single(InVolo(tank.tankRosso));
        }

        [Fact]
        public void LoSterratoFaLasciareLeTracceESuonareIlMotoreDelloSterrato()
        {
            var rosso = Avvia().tankRosso;

            rosso.transform.position = Passi.Trova("Sterrato").transform.position;
            Passi.Esegui("drag JoystickRosso EstRosso wait 0.5".Split(' '));
            Assert.True(rosso.sterrato);
            Assert.True(rosso.sciaDx.emitting);
            Assert.True(rosso.motoreSterrato.volume > rosso.motore.volume);
            rosso.transform.position = new Vector3(0, -3, 0);
            Frames.Run(0.5f);

            Assert.False(rosso.sterrato);
            Assert.False(rosso.sciaDx.emitting);
        }

        [Fact]
        public void LaCPUSchivaIlProiettileCheLeArrivaESegueIWaypoint()
        {
            var tank = Avvia(Difficolta.Difficile);
            var blu = tank.tankBlu;
            Assert.True(blu.CPU);
            Assert.NotEqual(0, blu.waypointDaRaggiungere);

            Passi.Esegui("hold JoystickSparoRosso 0.1".Split(' '));
            var proiettile = InVolo(tank.tankRosso).Single().transform;
            blu.transform.position = new Vector3(-1f, 3.2f, 0);
            blu.waypointDaRaggiungere = 1;
            Frames.Run(0.5f);
            Assert.True(Mathf.Abs(blu.myRigid.velocity.x) > Mathf.Abs(blu.myRigid.velocity.y));
            // Zeroing the projectile's velocity keeps it where it is put, so only its rotation
            // differs between the two checks: at 90 degrees it is not reported, at -90 it is.
            proiettile.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            proiettile.SetPositionAndRotation(blu.transform.position + Vector3.left * 1.5f, Quaternion.Euler(0, 0, 90));
            Frames.Step();
            Assert.Null(blu.ProiettileNelleVicinanze());
            proiettile.rotation = Quaternion.Euler(0, 0, -90);
            Frames.Step();
            Assert.Same(proiettile, blu.ProiettileNelleVicinanze());
            Frames.Run(0.3f);
            // Once the projectile is reported, vertical speed is expected to dominate, the
            // opposite of the earlier waypoint run.
            Assert.True(Mathf.Abs(blu.myRigid.velocity.y) > Mathf.Abs(blu.myRigid.velocity.x));

            Frames.Run(3f);
            Assert.Equal(1, Controller.Instance.blueWinsCount);
        }
    }
}
