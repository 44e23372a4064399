using CalveNor.TalviDex.Spade;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole delle Spade: la spada lanciata sul bersaglio dell'altro segna, sul proprio no; contro una spada dell'avversario
    /// si spezza; la CPU prende la sua spada e la lancia da sola, prima quanto è più difficile, e con la spada in mano va
    /// incontro a quella rossa in volo
    /// </summary>
    public class SpadeTests : Mondo
    {
        private static ControllerSpade Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Spade", difficolta);
            return Object.FindObjectOfType<ControllerSpade>();
        }

        /// <summary>
        /// Drags the sword onto the target, then waits 0.6 s so the throw has landed before the
        /// next step runs.
        /// </summary>
        private static void Lancia(string spada, string verso) => Passi.Esegui(new[] { "drag", spada, verso, "wait", "0.6" });

        [Fact]
        public void TreSpadeSuiBersagliDelBluDannoLaVittoriaAlRosso()
        {
            var spade = Avvia();

            // Red scores on BersaglioBlu1 and blue once on BersaglioRosso0, then red scores twice
            // more: 3 to 1, and the third red point must already show the win.
            Lancia("SpadaRossa", "BersaglioBlu1");
            Lancia("SpadaBlu", "BersaglioRosso0");
            Lancia("SpadaRossa", "BersaglioBlu0");
            Lancia("SpadaRossa", "BersaglioBlu1");

            Assert.Equal((3, 1), (spade.punteggioRosso, spade.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void LaSpadaLanciataSulProprioBersaglioNonSegnaControUnaSpadaAvversariaSiSpezza()
        {
            var spade = Avvia();

            // Thrown by vector rather than by drag; this direction is expected to end on red's own
            // target, which leaves the score at 0 to 0.
            spade.Lancia(spade.spadaRossa, new Vector2(1.4f, -1.2f));
            Frames.Run(0.5f);
            Assert.Equal((0, 0), (spade.punteggioRosso, spade.punteggioBlu));

            // Contro la spada blu al suo posto si spezza solo quella lanciata
            Passi.Trascina(Passi.Trova("SpadaRossa"), Passi.Trova("SpadaBlu"));
            // Read before waiting, so the assertion checks this throw even if the field holds
            // another sword afterwards.
            var rossa = spade.spadaLanciataRossa;
            Frames.Run(0.6f);
            Assert.True(rossa.isRotta);
            Assert.False(spade.spadaBlu.isRotta);

            // Due spade lanciate l'una contro l'altra si spezzano entrambe
            spade.Lancia(spade.spadaRossa, Vector2.up);
            spade.Lancia(spade.spadaBlu, Vector2.down);
            Frames.Run(0.5f);
            Assert.True(spade.spadaLanciataRossa.isRotta && spade.spadaLanciataBlu.isRotta);
            Assert.Equal((0, 0), (spade.punteggioRosso, spade.punteggioBlu));
        }

        [Fact]
        public void LaCPUPrendeLaSuaSpadaELaLanciaDaSolaFinoAllaVittoria()
        {
            var spade = Avvia(Difficolta.Difficile);

            Assert.True(Frames.RunUntil(() => spade.vinto, 30f));
            Assert.Equal(3, spade.punteggioBlu);
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
        }

        [Fact]
        public void PiuLaCPUEDifficilePrimaLancia()
        {
            var spade = Avvia(Difficolta.Facile);
            float facile = spade.PrendiSogliaPrimaDiLanciare();

            spade.impostazioneDifficolta = Difficolta.Difficile;
            spade.CalcolaDifficolta();

            Assert.True(spade.PrendiSogliaPrimaDiLanciare() < facile);
        }

        [Fact]
        public void LaCPUConLaSpadaInManoVaIncontroAllaSpadaRossaInVolo()
        {
            var spade = Avvia(Difficolta.Facile);
            // Waits until the CPU holds its sword, so the check below sees it keep the sword
            // rather than still picking it up.
            Frames.RunUntil(() => spade.scriptCPU.spadaInMano, 3f);

            Passi.Trascina(Passi.Trova("SpadaRossa"), Passi.Trova("BersaglioBlu1"));
            Frames.Run(0.2f);

            Assert.True(spade.scriptCPU.spadaInMano);
            Assert.True(spade.spadaBlu.transform.position.x > 0.3f);
        }
    }
}
