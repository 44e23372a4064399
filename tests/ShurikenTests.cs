using CalveNor.TalviDex.Shuriken;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole dello Shuriken: lo shuriken preso, trascinato e lasciato vola su o giù secondo la metà in cui è lasciato;
    /// la canna tagliata dà il punto all'altro colore e non conta più; ai punti per vincere il Controller dà la vittoria;
    /// la CPU lancia da sola al suo turno, mirando una canna rossa in piedi
    /// </summary>
    public class ShurikenTests : Mondo
    {
        private static ControllerShuriken Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Shuriken", difficolta);
            return Object.FindObjectOfType<ControllerShuriken>();
        }

        private static void Lancia(params string[] mire)
        {
            // Each throw drags the shuriken to an aim point; the 1 s lets it fly, cut and respawn.
            foreach (var mira in mire) Passi.Esegui($"drag Shuriken(Clone) {mira} wait 1".Split(' '));
        }

        [Fact]
        public void LeCanneTagliateDannoIPuntiAllAltroColoreFinoAllaVittoria()
        {
            var shuriken = Avvia();

            // A cut cane scores for the other colour. Blue0 gives Red 1, Red1 gives Blue 1, Blue2
            // gives Red 2: 2-1.
            Lancia("MiraBlu0", "MiraRossa1", "MiraBlu2");
            Assert.Equal((2, 1), (shuriken.punteggioRosso, shuriken.punteggioBlu));
            // A third blue cane brings Red to 3, which wins.
            Lancia("MiraBlu1");

            Assert.Equal((3, 1), (shuriken.punteggioRosso, shuriken.punteggioBlu));
            Assert.True(shuriken.vinto);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void LaCannaTagliataNonContaPiuELoShurikenRinasceAlCentroFermo()
        {
            var shuriken = Avvia();

            Lancia("MiraRossa1");
            // Unity's == null is also true for a destroyed object, so a cut cane may be gone or
            // only inactive.
            Assert.True(shuriken.listaCanneRosse[1] == null || shuriken.listaCanneRosse[1].isInattivo);
            // A second throw at the same cane scores nothing: still 0-1.
            Lancia("MiraRossa1");
            Assert.Equal((0, 1), (shuriken.punteggioRosso, shuriken.punteggioBlu));

            var stella = shuriken.shuriken;
            // The shuriken respawns still, at y 0 and within 1.2 of the centre.
            Assert.Equal(0, stella.transform.position.y, 3);
            Assert.InRange(stella.transform.position.x, -1.2f, 1.2f);
            Assert.Equal(Vector2.zero, stella.myRigid.velocity);
        }

        [Fact]
        public void LaCPUTiraSoloAlSuoTurnoEADifficileTagliaUnaCannaRossa()
        {
            var shuriken = Avvia(Difficolta.Difficile);

            // During Red's turn the CPU neither picks up nor throws.
            Frames.Run(3f);
            Assert.False(shuriken.shuriken.isRaccolto);
            Assert.Equal(0, shuriken.punteggioBlu);
            Lancia("MiraBlu0");
            Frames.Run(3f);
            // After Red's throw the CPU cuts exactly one red cane, giving 1-1.
            Assert.Equal((1, 1), (shuriken.punteggioRosso, shuriken.punteggioBlu));
            Assert.Single(shuriken.listaCanneRosse, canna => canna == null || canna.isInattivo);
            Frames.Run(3f);
            // No second CPU throw comes while it is Red's turn again.
            Assert.Equal(1, shuriken.punteggioBlu);
        }
    }
}
