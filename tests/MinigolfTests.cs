using CalveNor.TalviDex.Minigolf;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Minigolf: la pallina in buca dopo un rimbalzo è un punto, dritta in buca no e il turno passa; ferma
    /// dopo la frenata (o dopo i suoi rimbalzi) passa il turno, e dopo i due turni la pista; la CPU tira da sola;
    /// dopo l'ultima pista vince chi ha più punti.
    /// </summary>
    public class MinigolfTests : Mondo
    {
        private static ControllerMinigolf Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Minigolf", difficolta);
            return Object.FindObjectOfType<ControllerMinigolf>();
        }

        private static void Gioca(string passi) => Passi.Esegui(passi.Split(' '));

        [Fact]
        public void DopoLUltimaPistaVinceIlRossoConPiuPunti()
        {
            var minigolf = Avvia();

            Gioca("drag Pallina MiraRossoSinistra wait 4.5 drag Pallina MiraBluSinistra wait 3 drag Pallina MiraBluDestra wait 4.5 " +
                  "drag Pallina MiraRossoSinistra wait 3 drag Pallina Buca wait 4.5 drag Pallina MiraRossoDestra wait 2");

            Assert.Equal((2, 1), (minigolf.punteggioRosso, minigolf.punteggioBlu));
            Assert.True(minigolf.vinto);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void DrittaInBucaNonEUnPuntoEIlTurnoPassa()
        {
            var minigolf = Avvia();

            Gioca("drag Pallina Buca wait 0.5");

            Assert.Equal((0, 0), (minigolf.punteggioRosso, minigolf.punteggioBlu));
            Assert.Equal(Giocatore.Blu, minigolf.turno);
            Assert.Equal(Vector2.zero, minigolf.pallinaRigid.velocity);
            Frames.Run(2f);
            Assert.Equal((Vector2)minigolf.posizioneGiocatoreBlu.position, minigolf.pallinaRigid.position);
        }

        [Fact]
        public void DrittaInBucaNelSecondoTurnoPassaAllaPistaDopo()
        {
            var minigolf = Avvia();

            Gioca("drag Pallina MiraRossoSinistra wait 4.5 drag Pallina Buca wait 3");

            Assert.Equal((0, 0), (minigolf.punteggioRosso, minigolf.punteggioBlu));
            Assert.Equal((Giocatore.Blu, 1), (minigolf.turno, minigolf.pistaCorrente));
        }

        [Fact]
        public void LaPallinaFermaPassaIlTurnoEDopoDueTurniLaPista()
        {
            var minigolf = Avvia();

            Gioca("drag Pallina MiraRossoSinistra wait 2");
            Assert.Equal(Vector2.zero, minigolf.pallinaRigid.velocity);
            Assert.Equal(Giocatore.Rosso, minigolf.turno);
            Frames.Run(2.5f);
            Assert.Equal(Giocatore.Blu, minigolf.turno);

            // Blu va in buca e la pista cambia; sulla seconda, tra il bordo e il blocco a destra, la pallina si ferma ai suoi rimbalzi
            Gioca("drag Pallina MiraBluSinistra wait 3");
            Assert.Equal(1, minigolf.pistaCorrente);
            Gioca("drag Pallina MiraBluDestra wait 0.5");
            Assert.Equal(minigolf.rimbalziPrimaDiFermarsi, minigolf.rimbalzi);
            Assert.Equal(Vector2.zero, minigolf.pallinaRigid.velocity);
        }

        [Fact]
        public void UnTiroNelSecondoPrimaDelCambioTurnoNonRubaIlTurnoAlBlu()
        {
            var minigolf = Avvia();

            Gioca("drag Pallina MiraRossoSinistra wait 2 drag Pallina MiraRossoSinistra wait 5");

            Assert.Equal((Giocatore.Blu, 0), (minigolf.turno, minigolf.pistaCorrente));
        }

        [Fact]
        public void LaCPUTiraDaSolaConLaPotenzaDellaSuaDifficolta()
        {
            var minigolf = Avvia(Difficolta.Medio);

            Gioca("drag Pallina MiraRossoSinistra");
            Assert.True(Frames.RunUntil(() => minigolf.turno == Giocatore.Blu && minigolf.pallinaRigid.velocity != Vector2.zero, 8f));
            Assert.Equal(minigolf.potenzaMassimaCPUMedium, minigolf.pallinaRigid.velocity.magnitude, 0);
            Frames.Run(1.5f);
            Assert.Equal((0, 1), (minigolf.punteggioRosso, minigolf.punteggioBlu));
        }
    }
}
