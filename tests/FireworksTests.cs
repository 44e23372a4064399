using CalveNor.TalviDex.Fireworks;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole dei Fireworks: un punto per ogni razzo sul muro avversario, un razzo alla volta, i razzi che escono
    /// dallo schermo o si scontrano esplodono senza punti, il power-up fa partire il drago che para i razzi avversari,
    /// la CPU lancia da sola
    /// </summary>
    public class FireworksTests : Mondo
    {
        /// <summary>
        /// The controller is looked up after ScegliGioco, so it is the one of the game just opened
        /// </summary>
        private static ControllerFireworks Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Fireworks", difficolta);
            return Object.FindObjectOfType<ControllerFireworks>();
        }

        /// <summary>
        /// Gira la ruota perché il razzo punti a quell'angolo dalla verticale verso l'avversario, e tocca la metà del giocatore
        /// </summary>
        private static void Lancia(GirandolaRazzi girandola, float angolo = 0f)
        {
            // The wheel is turned before the tap because the rocket leaves at the angle the wheel
            // has when launched; 0 points straight at the opponent
            girandola.girandola.localRotation = Quaternion.Euler(0, 0, angolo);
            // The touch zone name is built from the player value, so it is TouchRosso or TouchBlu
            Passi.Tap(Passi.Trova("Touch" + girandola.giocatore));
        }

        [Fact]
        public void IlRossoColpisceTreVolteIlMuroBluEVince()
        {
            var fireworks = Avvia();

            // Each 2.95 s wait lets the rocket hit the wall and come back, since a tap while a
            // rocket is flying launches nothing
            Passi.Esegui("wait 1 tap TouchRosso wait 2.95 tap TouchRosso wait 2.95 tap TouchRosso wait 2".Split(' '));

            Assert.Equal((3, 0), (fireworks.punteggioRosso, fireworks.punteggioBlu));
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void UnRazzoAllaVoltaEQuelloCheEsceDalloSchermoEsplodeSenzaPuntiETornaSullaGirandola()
        {
            var fireworks = Avvia();
            var rosso = fireworks.girandole[(int)Giocatore.Rosso];

            // At 170 degrees from the vertical the rocket goes almost backwards and leaves the
            // screen instead of reaching the wall
            Lancia(rosso, 170f);
            Frames.Run(0.1f);
            var posizione = rosso.razzo.transform.position;
            // This second tap comes while the first rocket is in flight: the rocket must stay
            // under the container and keep moving down
            Lancia(rosso);
            Assert.Equal(rosso.container, rosso.razzo.transform.parent);
            Assert.True(rosso.razzo.transform.position.y < posizione.y);

            Assert.True(Frames.RunUntil(() => rosso.razzo.transform.parent == rosso.incavo, 3f));
            Assert.Equal((0, 0), (fireworks.punteggioRosso, fireworks.punteggioBlu));
        }

        [Fact]
        public void IRazziAvversariSiScontranoEdEsplodonoSenzaPunti()
        {
            var fireworks = Avvia();

            Lancia(fireworks.girandole[(int)Giocatore.Rosso]);
            Lancia(fireworks.girandole[(int)Giocatore.Blu]);
            // After 0.8 s the two straight rockets have met, and a hidden mesh means each one has
            // exploded
            Frames.Run(0.8f);
            Assert.All(fireworks.girandole, g => Assert.False(g.razzo.mesh.activeSelf));
            Frames.Run(1f);

            Assert.Equal((0, 0), (fireworks.punteggioRosso, fireworks.punteggioBlu));
        }

        [Fact]
        public void IlPowerUpPresoFaPartireIlDragoCheParaIRazziAvversariRideEFinisceIlViaggio()
        {
            var fireworks = Avvia();
            var rosso = fireworks.girandole[(int)Giocatore.Rosso];
            var drago = rosso.drago;
            Assert.True(Frames.RunUntil(() => fireworks.powerUp.isAttivo, 10f));
            // At the origin the power-up sits on the path of the straight red rocket
            fireworks.powerUp.transform.position = Vector3.zero;

            Lancia(rosso);
            Assert.True(Frames.RunUntil(() => drago.gameObject.activeSelf, 1f));
            Frames.Run(1f);
            Assert.False(fireworks.powerUp.gameObject.activeSelf);
            // The rocket that takes the power-up still scores its point
            Assert.Equal(1, fireworks.punteggioRosso);

            // Il razzo Blu arriva all'altezza del drago quando la sua testa passa davanti alla girandola Rossa
            Frames.RunUntil(() => drago.transform.position.x > -1.2f, 5f);
            Lancia(fireworks.girandole[(int)Giocatore.Blu]);
            Frames.Run(1.5f);
            Assert.Equal(0, fireworks.punteggioBlu);
            // A jaw more than 1 degree from its closed pose means the dragon is laughing after the
            // parry
            Assert.True(Quaternion.Angle(drago.mandibola.rotation, drago.rotazioneMandibolaChiusa.rotation) > 1f);

            Assert.True(Frames.RunUntil(() => !drago.gameObject.activeSelf, 5f));
        }

        [Fact]
        public void LaCPULanciaDaSolaEIlSuoTouchableESpento()
        {
            var fireworks = Avvia(Difficolta.Difficile);

            // With a CPU opponent the blue touch zone is switched off, so taps cannot launch for
            // it
            Assert.False(fireworks.girandole[(int)Giocatore.Blu].touchable.activeSelf);
            Frames.Run(12f);

            Assert.True(fireworks.punteggioBlu >= 2);
            Assert.Equal(0, fireworks.punteggioRosso);
        }
    }
}
