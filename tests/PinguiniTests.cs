/*
 * Exercises the Pinguini game: a scripted match won by Red, a hard CPU winning alone, scoring only
 * fish flagged edible, sliding after a drag, falling through the hole and respawning, and the
 * CPU's choice of target fish. Gioca splits a space-separated script into steps for Passi, and
 * PesciSulGhiaccio finds the fish currently flagged edible. After moving the joysticks and
 * advancing frames, the tests read penguin state, fish flags and the fish pool.
 */
using System.Linq;
using CalveNor.TalviDex.Pinguini;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole dei Pinguini: un pesce sul ghiaccio mangiato è un punto (non quando è ancora in volo), lasciato il joystick
    /// mentre cammina il pinguino scivola, sul buco cade in acqua e rinasce alla partenza, la CPU insegue il pesce più vicino
    /// </summary>
    public class PinguiniTests : Mondo
    {
        private static ControllerPinguini Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Pinguini", difficolta);
            return Object.FindObjectOfType<ControllerPinguini>();
        }

        private static void Gioca(string passi) => Passi.Esegui(passi.Split(' '));

        /// <summary>
        /// The isEdibile filter separates fish that have landed from fish still in flight.
        /// </summary>
        private static PescePinguni[] PesciSulGhiaccio() => Object.FindObjectsOfType<PescePinguni>().Where(p => p.isEdibile).ToArray();

        [Fact]
        public void IlRossoMangiaTrePesciEVinceTreAUno()
        {
            var pinguini = Avvia();

            // The drags and waits steer the red penguin onto three fish while the blue one gets
            // one, which gives 3 to 1.
            Gioca("wait 1.5 drag JoystickRosso NordOvestRosso wait 1.3 drag JoystickRosso NordRosso wait 1.3 drag JoystickRosso NordRosso " +
                  "wait 1.3 drag JoystickRosso SudRosso wait 1.5 drag JoystickBlu NordEstBlu wait 1.3 drag JoystickBlu EstBlu " +
                  "wait 1.5 drag JoystickRosso SudEstRosso wait 1.3 drag JoystickRosso SudEstRosso wait 1.5");

            Assert.Equal((3, 1), (pinguini.punteggioRosso, pinguini.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            // Once the match is won, the red player can no longer tap.
            Assert.False(pinguini.giocatoreRosso.canTap);
        }

        [Fact]
        public void LaCPUDifficileMangiaTrePesciEVince()
        {
            var pinguini = Avvia(Difficolta.Difficile);

            Gioca("wait 11");

            Assert.Equal((0, 3), (pinguini.punteggioRosso, pinguini.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
        }

        [Fact]
        public void SoloIlPesceAtterratoEMangiatoEdEUnPunto()
        {
            var pinguini = Avvia();
            Gioca("wait 2");
            // Two seconds in, exactly one fish is expected to be edible, and Single fails
            // otherwise.
            var pesce = PesciSulGhiaccio().Single();
            var rosso = pinguini.giocatoreRosso.transform.position;

            // A fish that is not edible, placed right on the penguin, scores nothing, so contact
            // alone is not enough.
            pesce.isEdibile = false;
            pesce.transform.position = rosso;
            Gioca("wait 0.1");
            Assert.Equal(0, pinguini.punteggioRosso);

            pesce.isEdibile = true;
            Gioca("wait 0.1");
            Assert.Equal(1, pinguini.punteggioRosso);
            Assert.False(pesce.gameObject.activeSelf);
            // An eaten fish is deactivated and goes back under the pool's container rather than
            // being destroyed.
            Assert.Same(pinguini.poolPesci.container, pesce.transform.parent);
        }

        [Fact]
        public void LasciatoIlJoystickMentreCamminaScivolaFinoAFermarsi()
        {
            var rosso = Avvia().giocatoreRosso;

            // A tap without a drag leaves the penguin walking.
            Gioca("tap JoystickRosso");
            Assert.Equal(Pinguino.Stato.Camminata, rosso.stato);

            // Releasing right after a drag switches it to sliding, at a speed above the walking
            // maximum.
            Gioca("drag JoystickRosso EstRosso");
            Assert.Equal(Pinguino.Stato.Scivolata, rosso.stato);
            Assert.True(rosso.velocitaIstantanea > rosso.velocitaMassimaCamminata);
            Gioca("wait 1.5");
            Assert.Equal(Pinguino.Stato.Camminata, rosso.stato);
            Assert.True(rosso.isFermo);
            // After 1.5 seconds it has stopped, is back to walking and has moved east past x 1.
            Assert.True(rosso.transform.position.x > 1f);
        }

        [Fact]
        public void SulBucoCadeInAcquaERinasceAllaPartenza()
        {
            var rosso = Avvia().giocatoreRosso;
            var partenza = rosso.transform.position;

            // Two northward drags take the penguin onto the hole; the disabled collider and the
            // hidden shadow show the fall.
            Gioca("drag JoystickRosso NordRosso wait 1 drag JoystickRosso NordRosso wait 0.5");
            Assert.False(rosso.myCollider.enabled);
            Assert.False(rosso.ombra.gameObject.activeSelf);

            Gioca("wait 2");
            Assert.True(rosso.myCollider.enabled);
            // Two seconds later the collider is back, the penguin stands exactly at its start and
            // it can slide again.
            Assert.Equal(partenza, rosso.transform.position);
            Gioca("drag JoystickRosso EstRosso");
            Assert.Equal(Pinguino.Stato.Scivolata, rosso.stato);
        }

        [Fact]
        public void LaCPUInsegueIlPesceEdibilePiuVicino()
        {
            var pinguini = Avvia(Difficolta.Difficile);
            var blu = pinguini.giocatoreBlu;
            // Three inactive fish are taken from the pool, placed by hand, activated and made
            // catchable through Preso.
            var pesci = pinguini.poolPesci.oggettiPool.Where(o => !o.activeSelf).Take(3).Select(o => o.GetComponent<PescePinguni>()).ToArray();
            var posizioni = new[] { new Vector3(-2f, -3f, 0), new Vector3(2f, 1.5f, 0), new Vector3(-1f, 2f, 0) };
            for (int i = 0; i < 3; i++)
            {
                pesci[i].transform.position = posizioni[i];
                pesci[i].gameObject.SetActive(true);
                pesci[i].Preso();
            }
            // Il più vicino non è ancora atterrato: non conta
            pesci[2].isEdibile = false;
            // With the third fish excluded, the nearest edible fish from the blue penguin is
            // expected to be the second one.
            Assert.Same(pesci[1], pinguini.PrendiPesceEdibilePiuVicino(blu.transform.position));

            Gioca("wait 0.5");

            Assert.Same(pesci[1], blu.bersaglioCPU);
            // After half a second the blue penguin targets that fish and moves with positive x and
            // negative y velocity.
            Assert.True(blu.myRigid.velocity.x > 0 && blu.myRigid.velocity.y < 0);
        }
    }
}
