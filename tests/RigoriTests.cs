using CalveNor.TalviDex.Rigori;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole dei rigori: lo swipe tira da una parte della porta (o fuori), il portiere che si tuffa da quella parte para,
    /// un gol è un punto per chi tira, a ogni rigore i ruoli si scambiano e la telecamera gira; la CPU tira e para da sé
    /// </summary>
    public class RigoriTests : Mondo
    {
        private static ControllerRigori Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Rigori", difficolta);
            return Object.FindObjectOfType<ControllerRigori>();
        }

        private static void Gioca(string passi) => Passi.Esegui(passi.Split(' '));

        [Fact]
        public void TreGolVinconoLaPartitaDalMenu()
        {
            var rigori = Avvia();

            // The turns alternate. Red scores right, Blue shoots wide left, and Red scores left.
            // Blue's right shot is saved by Red diving right, and Red's third goal makes it 3-0.
            Gioca("drag AreaTiratore TiroDestra wait 2.5 drag AreaTiratore TiroSinistraFuori wait 2.5 drag AreaTiratore TiroSinistra wait 2.5 " +
                  "drag AreaTiratore TiroDestra drag AreaPortiere PortiereDestra wait 2.5 drag AreaTiratore TiroDestra wait 2");

            Assert.Equal((3, 0), (rigori.punteggioRosso, rigori.punteggioBlu));
            Assert.True(rigori.vinto);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void UnTiroFuoriNonSegnaEPassaIlTiroAllAltroConLaTelecameraGirata()
        {
            var rigori = Avvia();

            Gioca("drag AreaTiratore TiroDestraFuori wait 2.5");

            Assert.Equal((0, 0), (rigori.punteggioRosso, rigori.punteggioBlu));
            Assert.Equal(Giocatore.Blu, rigori.turno);
            // For Blue's turn the camera turns 180 degrees and the ball goes back to its start.
            Assert.Equal(180f, rigori.telecamera.transform.eulerAngles.z, 1);
            Assert.Equal(rigori.posizionePallaIniziale.position, rigori.palla.transform.position);
            // Il Blu tira verso la stessa porta del mondo: per lui è in alto sullo schermo
            Gioca("drag AreaTiratore TiroSinistra wait 1");
            Assert.Equal((0, 1), (rigori.punteggioRosso, rigori.punteggioBlu));
        }

        [Fact]
        public void IlPortiereCheSiTuffaDallaParteDelTiroParaQuelloCheSiTuffaDallAltraPrendeGol()
        {
            var rigori = Avvia();

            Gioca("drag AreaTiratore TiroSinistra drag AreaPortiere PortiereSinistra wait 0.5");
            Assert.Equal(ControllerRigori.PosizionePortiere.Sinistra, rigori.posizionePortiere);
            Assert.True(rigori.isBouncing);
            Gioca("wait 2");
            Assert.Equal((0, 0), (rigori.punteggioRosso, rigori.punteggioBlu));

            Gioca("drag AreaTiratore TiroSinistra drag AreaPortiere PortiereDestra wait 1");
            Assert.Equal((0, 1), (rigori.punteggioRosso, rigori.punteggioBlu));
        }

        [Fact]
        public void UnoSwipeAllIndietroNonTiraEDuranteIlTiroNonSeNeTiraUnAltro()
        {
            var rigori = Avvia();

            // This swipe runs from y 480 down to y 200, away from the goal, and no shot is taken.
            rigori.OnSwipeTiratore(new Tocco { posizioneIniziale = new Vector3(540, 480), posizione = new Vector3(540, 200) });
            Assert.False(rigori.pallaLanciata);

            // The second swipe during the wide shot is ignored, so TiroCentro never scores.
            Gioca("drag AreaTiratore TiroDestraFuori drag AreaTiratore TiroCentro wait 1");
            Assert.Equal((0, 0), (rigori.punteggioRosso, rigori.punteggioBlu));
        }

        [Fact]
        public void LaCPUInPortaSiTuffaDallaParteDelTiroEPoiTiraDaSe()
        {
            var rigori = Avvia(Difficolta.Difficile);
            // The test expects the CPU at difficulty 1 to dive to the side of the shot.
            rigori.ImpostaDifficolta(1f);

            Gioca("drag AreaTiratore TiroDestra wait 2");
            Assert.Equal(ControllerRigori.PosizionePortiere.Destra, rigori.posizionePortiere);
            Assert.Equal((0, 0), (rigori.punteggioRosso, rigori.punteggioBlu));
            // Il portiere umano non si muove: la CPU tira da sola e il rigore dopo è di nuovo del Rosso
            Gioca("wait 5");
            Assert.Equal(Giocatore.Rosso, rigori.turno);
            Assert.False(rigori.pallaLanciata);
        }
    }
}
