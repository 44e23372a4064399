/*
 * Tests the Traffico game, where one player drives at a time. Avvia waits up to 5 s for the
 * PARTITA state, and Macchinina finds a player's car. Tests move obstacles or the road directly to
 * force a crash or a finish. They then check the score, the turn, and the countdown before the
 * next drive. The first test replays a whole match from the Round script.
 */
using System.Linq;
using CalveNor.TalviDex.Traffico;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Traffico: a turno un giocatore guida sulla strada; il tap sulla propria metà cambia corsia, un urto dà
    /// il punto all'altro, l'arrivo in fondo lo dà a chi guida, e il giro passa all'altro dopo il conto alla rovescia;
    /// il traffico passato oltre la soglia riparte dal fondo.
    /// </summary>
    public class TrafficoTests : Mondo
    {
        /// <summary>
        /// Split on spaces into step tokens. The waits are timed so that the match ends 2 to 3 for
        /// blue.
        /// </summary>
        private const string Round = "wait 3.3 tap ToccoRosso wait 8.05 tap ToccoBlu wait 12.45 tap ToccoRosso wait 14.65 tap ToccoBlu wait 20.1 tap ToccoRosso wait 8.65";

        private static ControllerTraffico Avvia()
        {
            Programma.Avvia();
            Programma.ScegliGioco("Traffico", null);
            var traffico = Object.FindObjectOfType<ControllerTraffico>();
            Assert.True(Frames.RunUntil(() => traffico.stato == ControllerLivello.StatoLivello.PARTITA, 5f));
            return traffico;
        }

        private static MacchininaTraffico Macchinina(ControllerTraffico traffico, Giocatore giocatore) =>
            traffico.macchinine.First(m => m.giocatore == giocatore);

        [Fact]
        public void OgnunoSchivaUnVeicoloEPoiLoUrtaEIlBluVinceTreADue()
        {
            // Avvia is not used here, so the script's first 3.3 s wait covers startup.
            Programma.Avvia();
            Programma.ScegliGioco("Traffico", null);
            var traffico = Object.FindObjectOfType<ControllerTraffico>();

            Passi.Esegui(Round.Split(' '));

            Assert.Equal((2, 3), (traffico.punteggioRosso, traffico.punteggioBlu));
            Assert.Equal(1, Controller.Instance.blueWinsCount);
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void IlTapSullaPropriaMetaCambiaCorsiaAllaPropriaMacchinina()
        {
            var traffico = Avvia();
            var rossa = Macchinina(traffico, Giocatore.Rosso);

            // Red's tap moves the red car to x -1. Blue's tap leaves it alone, and a second red
            // tap moves it to x 1.
            Passi.Tap(Passi.Trova("ToccoRosso"));
            Assert.Equal(-1f, rossa.transform.position.x, 3);
            Passi.Tap(Passi.Trova("ToccoBlu"));
            Assert.Equal(-1f, rossa.transform.position.x, 3);
            Passi.Tap(Passi.Trova("ToccoRosso"));
            Assert.Equal(1f, rossa.transform.position.x, 3);
        }

        [Fact]
        public void LUrtoDaIlPuntoAllAltroEIlSuoGiroPartePassatoIlContoAllaRovescia()
        {
            var traffico = Avvia();
            Frames.Run(0.5f);
            var ostacolo = traffico.ostacoli[0];
            // The obstacle is stopped and put one unit behind the red car on z. The crash gives
            // blue the point and the turn: blue's car is active at z 0 and red's car is hidden.
            ostacolo.GetComponent<Rigidbody>().velocity = Vector3.zero;
            ostacolo.transform.position = Macchinina(traffico, Giocatore.Rosso).transform.position + Vector3.back;
            Frames.Run(0.1f);

            Assert.Equal((0, 1), (traffico.punteggioRosso, traffico.punteggioBlu));
            Assert.Equal(Giocatore.Blu, traffico.turno);
            var blu = Macchinina(traffico, Giocatore.Blu);
            Assert.True(blu.gameObject.activeSelf);
            Assert.False(Macchinina(traffico, Giocatore.Rosso).gameObject.activeSelf);
            Assert.Equal(0f, blu.transform.position.z, 3);

            // Durante il conto alla rovescia la strada è ferma e un urto non conta
            ostacolo.transform.position = blu.transform.position + Vector3.back;
            // During the first second blue's car stays at z 0 and the crash scores nothing. By 2.5
            // s the state is PARTITA again and the car has moved to negative z.
            Frames.Run(1f);
            Assert.Equal(0, traffico.punteggioRosso);
            Assert.Equal(0f, blu.transform.position.z, 3);
            Frames.Run(1.5f);
            Assert.Equal(ControllerLivello.StatoLivello.PARTITA, traffico.stato);
            Assert.True(blu.transform.position.z < 0f);
        }

        [Fact]
        public void InFondoAllaStradaIlPuntoEDiChiGuidaEIlGiroPassa()
        {
            var traffico = Avvia();
            // The road is put 0.05 past sogliaResetStrada. Red, the driver, scores, and the turn
            // passes to blue, whose car starts near z 0.
            traffico.strada.position = new Vector3(0, 0, traffico.sogliaResetStrada + 0.05f);

            Frames.Run(0.2f);

            Assert.Equal((1, 0), (traffico.punteggioRosso, traffico.punteggioBlu));
            Assert.Equal(Giocatore.Blu, traffico.turno);
            Assert.Equal(0f, Macchinina(traffico, Giocatore.Blu).transform.position.z, 1);
        }

        [Fact]
        public void IlTrafficoOltreLaSogliaRipartiDalFondoAllaVelocitaDelSuoTipo()
        {
            var traffico = Avvia();
            // Every obstacle starts past sogliaResetOstacoli, so within 0.2 s all of them restart.
            Assert.All(traffico.ostacoli, o => Assert.True(o.transform.position.z > traffico.sogliaResetOstacoli));

            Frames.Run(0.2f);

            foreach (var ostacolo in traffico.ostacoli)
            {
                var velocita = ostacolo.GetComponent<Rigidbody>().velocity.z;
                var veicoli = new[] { ostacolo.oggettoAutobus, ostacolo.oggettoMacchina, ostacolo.oggettoCamion };
                // The speed must be velocita times the factor picked by tipoOstacolo, in the order
                // bus, car, truck. Only that model is active, and the offset from the parent is at
                // most the distance covered in 0.2 s.
                Assert.Equal(ostacolo.velocita * new[] { ostacolo.velocitaAutobus, ostacolo.velocitaMacchina, ostacolo.velocitaCamion }[(int)ostacolo.tipoOstacolo], velocita, 3);
                Assert.Equal(new[] { veicoli[(int)ostacolo.tipoOstacolo] }, veicoli.Where(v => v.activeSelf));
                Assert.InRange(ostacolo.transform.position.z - ostacolo.transform.parent.position.z, 0f, velocita * 0.2f);
            }
        }
    }
}
