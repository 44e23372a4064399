/*
 * Drives the robot arena through the host program and checks its rules: each robot's score mirrors
 * its remaining lives, laser and cannonball hits, blades that make safe zones unsafe, the CPU's
 * path to a safe zone, and pushes between robots. Each test starts the program fresh and finds the
 * arena controller in the scene. Most tests use AvviaSenzaRound, so that only the hazards the test
 * spawns itself are present while frames are advanced by hand.
 */
using System.Linq;
using CalveNor.TalviDex.Robot;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Robot: le vite come punti fino alla vittoria dell'altro, il laser che fa danno solo acceso e
    /// l'invulnerabilità dopo un colpo (non alle palle di cannone), le aree sicure tolte dai pericoli e rese a fine round,
    /// la CPU che va nell'area sicura più vicina, i robot che si urtano e si spingono via
    /// </summary>
    public class RobotTests : Mondo
    {
        /// <summary>
        /// Programma.Avvia must run before ScegliGioco, and the controller only exists in the scene
        /// after the game is chosen.
        /// </summary>
        private static ControllerRobotArena Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Robot", difficolta);
            return Object.FindObjectOfType<ControllerRobotArena>();
        }

        /// <summary>
        /// Dopo l'avvio, una pausa che non finisce: nessun round porta pericoli a caso
        /// </summary>
        private static ControllerRobotArena AvviaSenzaRound(Difficolta? difficolta = null)
        {
            var arena = Avvia(difficolta);
            // Both pause bounds are set to 1000, far beyond the few seconds any test runs, so the
            // pause that FinisciRound starts never reaches a new round.
            arena.durataPausaMinima = arena.durataPausaMassima = 1000;
            arena.FinisciRound();
            // One frame lets the pause take effect before the test spawns anything.
            Frames.Step();
            return arena;
        }

        [Fact]
        public void IlRossoSiScansaEIlCannoneTogliaTreViteAlBluCheResta()
        {
            var arena = Avvia();

            Passi.Esegui("wait 2.2 drag JoystickRosso EstRosso wait 8".Split(' '));

            // The scores are the lives themselves: red kept all three, and blue has none left.
            Assert.Equal((3, 0), (arena.punteggioRosso, arena.punteggioBlu));
            Assert.Equal(0, arena.robotBlu.vita);
            Assert.True(arena.vinto);
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void IlLaserFaDannoSoloAccesoPoiIlRobotEInvulnerabileMaNonAllaPallaDiCannone()
        {
            var arena = AvviaSenzaRound();
            var rosso = arena.robotRosso;
            // The turret's world position is converted into the pool container's local space
            // before it is handed to the pool.
            var laser = arena.poolLaser.Instantiate(arena.poolLaser.container.InverseTransformPoint(arena.posizioneTorrettaBassoCentro.position), Quaternion.identity).GetComponent<TorrettaLaser>();
            laser.Inizializza(arena, TorrettaLaser.TipoLaser.CentroBasso);

            // At 0.9 s the laser has not switched on yet, so there is no damage; by 1.4 s it has
            // hit once, and red's score drops along with its life.
            Frames.Run(0.9f);
            Assert.Equal(3, rosso.vita);
            Frames.Run(0.5f);
            Assert.Equal(2, rosso.vita);
            Assert.Equal(2, arena.punteggioRosso);

            // The cannonball is placed half a unit below red, right after the laser hit, to show
            // that the invulnerability window does not cover cannonballs.
            var palla = Object.Instantiate(arena.poolCannoni.prefab.GetComponent<TorrettaCannone>().prefabProiettile,
                rosso.transform.position + Vector3.down * 0.5f, Quaternion.identity, arena.transform);
            palla.SetActive(true);
            Frames.Run(0.2f);
            Assert.Equal(1, rosso.vita);
            // Unity's overloaded == returns true for a destroyed object, so this checks that the
            // ball was consumed by the hit.
            Assert.True(palla == null);
        }

        [Fact]
        public void LeLameTolgonoLeAreeVicineEAFineRoundSparisconoELeAreeTornanoSicure()
        {
            var arena = AvviaSenzaRound();
            // With the nine zones read as a 3×3 grid, these are the corners, 4 is the centre and 1
            // is an edge.
            var angoli = new[] { 0, 2, 6, 8 };

            arena.SpawnaLameRotanti();
            // The spawner picks either one central blade or four, so the test reads which case
            // happened: one blade makes only the centre unsafe, four blades make only the corners
            // unsafe, and zone 1 stays safe either way.
            bool centrale = arena.poolLameRotanti.GetNumeroOggettiAttivi() == 1;
            Assert.Equal(centrale ? 1 : 4, arena.poolLameRotanti.GetNumeroOggettiAttivi());
            Assert.Equal(!centrale, arena.listaSafeZone[4].sicura);
            Assert.All(angoli, i => Assert.Equal(centrale, arena.listaSafeZone[i].sicura));
            Assert.True(arena.listaSafeZone[1].sicura);

            arena.FinisciRound();
            Frames.Run(1f);
            Assert.Equal(0, arena.poolLameRotanti.GetNumeroOggettiAttivi());
            Assert.All(arena.listaSafeZone, zona => Assert.True(zona.sicura));
        }

        [Fact]
        public void LaCPUVaNellAreaSicuraPiuVicina()
        {
            var arena = AvviaSenzaRound(Difficolta.Difficile);
            foreach (var zona in arena.listaSafeZone) zona.sicura = false;
            // Only zones 2 and 8 are left safe, so the choice between them depends on distance
            // alone.
            arena.listaSafeZone[2].sicura = arena.listaSafeZone[8].sicura = true;

            Assert.Same(arena.listaSafeZone[8], arena.robotBlu.TrovaSafeZonePiuVicina());
            Frames.Run(2f);
            Assert.InRange(Vector3.Distance(arena.robotBlu.transform.position, arena.listaSafeZone[8].posizione.position), 0f, 0.6f);
            arena.listaSafeZone[8].sicura = arena.listaSafeZone[2].sicura = false;
            // With no safe zone left, the search returns null instead of a zone.
            Assert.Null(arena.robotBlu.TrovaSafeZonePiuVicina());
        }

        [Fact]
        public void IRobotCheSiUrtanoSiSpingonoVia()
        {
            var arena = AvviaSenzaRound();
            // An offset of 0.3 to the right and 0.5 up makes the two robots overlap at once.
            arena.robotBlu.transform.position = arena.robotRosso.transform.position + new Vector3(0.3f, 0.5f);

            Frames.Run(0.05f);

            Assert.True(arena.robotRosso.myRigid.velocity.y < 0 && arena.robotBlu.myRigid.velocity.y > 0);
            // The push from the collision exceeds red's normal maximum speed, so it is not capped
            // by velocitaMassima.
            Assert.True(arena.robotRosso.myRigid.velocity.magnitude > arena.robotRosso.velocitaMassima);
        }
    }
}
