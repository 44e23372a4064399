/*
 * Plays Stercorari through the host: Avvia loads the game and returns its controller, and Punto
 * and Ripeti build joystick scripts. The tests check the scores, the reset after a point, the
 * growth of letame, the CoccinellaBumper and the CPU's route around letame. They either drag
 * joysticks or place letame and the stercorari directly, then run frames.
 */
using System.Linq;
using CalveNor.TalviDex.Stercorari;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole degli Stercorari: lo sterco oltre una linea del traguardo è un punto di quel giocatore e si riparte dal
    /// mezzo con lo sterco piccolo; spinto cresce e lo stercorario che lo spinge rallenta; la coccinella lo respinge e apre
    /// le ali; la CPU lo spinge verso il suo traguardo, girandoci attorno se è dalla parte sbagliata
    /// </summary>
    public class StercorariTests : Mondo
    {
        private static ControllerStercorari Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Stercorari", difficolta);
            return Object.FindObjectOfType<ControllerStercorari>();
        }

        /// <summary>
        /// Joins copies of one step with single spaces, so the caller's Split(' ') gets clean
        /// tokens.
        /// </summary>
        private static string Ripeti(int volte, string passo) => string.Join(" ", Enumerable.Repeat(passo, volte));

        /// <summary>
        /// The scansa player first drags west three times to clear the way, then spinge drags
        /// fourteen times toward verso: Punto("Rosso", "Blu", "Nord") gives three "drag JoystickBlu
        /// OvestBlu", fourteen "drag JoystickRosso NordRosso" and "wait 2.5".
        /// </summary>
        private static void Punto(string spinge, string scansa, string verso) =>
            Passi.Esegui($"{Ripeti(3, $"drag Joystick{scansa} Ovest{scansa}")} {Ripeti(14, $"drag Joystick{spinge} {verso}{spinge}")} wait 2.5".Split(' '));

        [Fact]
        public void IlRossoSpingeLoStercoOltreIlSuoTraguardoTreVolteEVinceTreAUno()
        {
            var stercorari = Avvia();

            // Four points in turn, Red, Blue, Red and Red, so the expected result is 3 to 1.
            Punto("Rosso", "Blu", "Nord");
            Punto("Blu", "Rosso", "Sud");
            Punto("Rosso", "Blu", "Nord");
            Punto("Rosso", "Blu", "Nord");

            Assert.Equal((3, 1), (stercorari.punteggioRosso, stercorari.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void DopoUnPuntoTuttiTornanoAlPostoELoStercoRipartePiccoloDalMezzo()
        {
            var stercorari = Avvia();
            var letame = stercorari.letame;
            Passi.Esegui(Ripeti(3, "drag JoystickRosso NordRosso").Split(' '));
            // Putting letame 0.1 below Blue's finish line scores for Blue, as asserted next,
            // without anyone pushing it there.
            letame.transform.position = stercorari.lineaTraguardoBlu.position + Vector3.down * 0.1f;

            // Half a second later the point is counted and letame is hidden; a further second
            // brings it back to the origin with physics on and distanzaPercorsa reset.
            Frames.Run(0.5f);
            Assert.Equal((0, 1), (stercorari.punteggioRosso, stercorari.punteggioBlu));
            Assert.False(letame.gameObject.activeSelf);
            Frames.Run(1f);

            Assert.Equal(Vector3.zero, letame.transform.position);
            Assert.True(letame.myRigidbody.simulated);
            Assert.Equal(0, letame.distanzaPercorsa, 2);
            Assert.Equal(-2.5f, stercorari.stercorarioRosso.transform.position.y, 2);
        }

        [Fact]
        public void LoStercoSpintoCresceELoStercorarioCheLoSpingeRallenta()
        {
            var stercorari = Avvia();
            var letame = stercorari.letame;
            float raggio = letame.colliderCerchio.radius, massa = letame.myRigidbody.mass;

            Passi.Esegui(Ripeti(5, "drag JoystickRosso NordRosso").Split(' '));
            var joystick = Passi.Trova("JoystickRosso");
            // Pressing and then simulating a drag keeps the joystick held, so Red is still pushing
            // while its speed is measured against velocitaRidotta.
            Passi.Premi(joystick);
            EventSystem.current.SimulatePointer(joystick, "drag", EventSystem.ScreenPointOf(Passi.Trova("NordRosso")));
            Frames.Run(0.1f);

            Assert.Equal(stercorari.stercorarioRosso.velocitaRidotta, stercorari.stercorarioRosso.myRigid.velocity.magnitude, 2);
            Assert.True(letame.colliderCerchio.radius > raggio);
            Assert.True(letame.myRigidbody.mass > massa);
        }

        [Fact]
        public void LaCoccinellaRespingeLoStercoEApreLeAli()
        {
            var stercorari = Avvia();
            var letame = stercorari.letame;
            var coccinella = Passi.Trova("Coccinella0").GetComponent<CoccinellaBumper>();
            // Letame starts 0.8 to the right of Coccinella0 and moves left, so after the bounce
            // its x velocity is expected above 1.5.
            letame.transform.position = coccinella.transform.position + Vector3.right * 0.8f;
            letame.myRigidbody.velocity = Vector2.left;

            Frames.Run(0.2f);

            Assert.True(letame.myRigidbody.velocity.x > 1.5f);
            Assert.NotEqual(Quaternion.identity, coccinella.alaSinistra.transform.localRotation);
            Frames.Run(1f);
            Assert.Equal(Quaternion.identity, coccinella.alaSinistra.transform.localRotation);
        }

        [Fact]
        public void LaCPUSpingeLoStercoVersoIlSuoTraguardoGirandociAttorno()
        {
            var stercorari = Avvia(Difficolta.Difficile);
            var blu = stercorari.stercorarioBlu;
            // Blue starts below letame; within a second it is expected to get above it, and within
            // two more to push letame below y -1.
            blu.transform.position = new Vector3(0.2f, -1.5f, 0);

            Frames.Run(1f);
            Assert.True(stercorari.letame.transform.position.y > -0.2f);
            Assert.True(blu.transform.position.y > stercorari.letame.transform.position.y);
            Frames.Run(2f);
            Assert.True(stercorari.letame.transform.position.y < -1f);
        }
    }
}
