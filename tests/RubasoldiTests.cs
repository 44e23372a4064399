/*
 * Plays the money-stealing game with scripted drags and frame steps, and checks the scores, the
 * safes, the hook bookkeeping, the CPU's hook limit and the cap on money on the table. Money is
 * found by its clone name, and a drag to a safe delivers the first match found. Rampini() re-reads
 * every hook from the scene on each call, so its counts always reflect the current frame. Scripts
 * interleave waits with drags, because the money appears on the table over time.
 */
using System.Linq;
using CalveNor.TalviDex.Rubasoldi;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Rubasoldi: i soldi compaiono sul tavolo fino a otto, un dito aggancia un soldo solo con un rampino
    /// libero, la cassaforte prende il soldo per il suo giocatore (moneta 1, banconota 5), la CPU usa i rampini della sua difficoltà
    /// </summary>
    public class RubasoldiTests : Mondo
    {
        /// <summary>
        /// These are the names Unity gives to instantiated coin and banknote prefabs, and Passi
        /// uses them as drag targets.
        /// </summary>
        private const string Moneta = "Moneta(Clone)", Banconota = "Banconota(Clone)";

        private static ControllerRubasoldi Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Rubasoldi", difficolta);
            return Object.FindObjectOfType<ControllerRubasoldi>();
        }

        /// <summary>
        /// The tokens are passed already split, as Passi.Esegui expects.
        /// </summary>
        private static void Gioca(params string[] passi) => Passi.Esegui(passi);

        private static RampinoRubasoldi[] Rampini() => Object.FindObjectsOfType<RampinoRubasoldi>();

        [Fact]
        public void IlRossoPortaDieciPuntiNellaSuaCassaforteEVince()
        {
            var rubasoldi = Avvia();

            // The waits let new money appear. Red gets coin 1 + banknote 5 here plus four more
            // coins below, 1+5+4 = 10. Blue gets coin 1 + banknote 5 = 6.
            Gioca("wait", "1", "drag", Moneta, "CassaforteRossa", "wait", "1.5", "drag", Moneta, "CassaforteBlu", "wait", "1.5",
                "drag", Banconota, "CassaforteRossa", "drag", Banconota, "CassaforteBlu", "wait", "4.5");
            for (int i = 0; i < 4; i++) Gioca("drag", Moneta, "CassaforteRossa");

            Assert.Equal((10, 6), (rubasoldi.punteggioRosso, rubasoldi.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void ControLaCPUIlRossoRubaPiuInFretta()
        {
            var rubasoldi = Avvia(Difficolta.Medio);

            // Red's hauls add up to 1+5+1+1+5 = 13. Blue's 6 are scored by the Medio CPU in the
            // same span without any scripted drag.
            Gioca("wait", "1", "drag", Moneta, "CassaforteRossa", "wait", "1.5", "drag", Banconota, "CassaforteRossa", "wait", "3.5",
                "drag", Moneta, "CassaforteRossa", "drag", Moneta, "CassaforteRossa", "wait", "1.5", "drag", Banconota, "CassaforteRossa");

            Assert.Equal((13, 6), (rubasoldi.punteggioRosso, rubasoldi.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void LaCPUFacileTrascinaUnSoldoAllaVoltaNellaCassaforteBlu()
        {
            var rubasoldi = Avvia(Difficolta.Facile);

            // Facile gives the CPU one hook, so at every one of 600 frames at most one hook may be
            // bound to a CPU touch. By the end, the CPU has still scored something.
            Assert.Equal(1, rubasoldi.PrendiRampiniMassimiCPU());
            for (int frame = 0; frame < 600; frame++)
            {
                Frames.Step();
                Assert.True(Rampini().Count(r => r.toccoCPUAssociato) <= 1);
            }
            Assert.Equal(0, rubasoldi.punteggioRosso);
            Assert.True(rubasoldi.punteggioBlu > 0);
        }

        [Fact]
        public void LaCassaforteDaIlPrezzoDelSoldoAlSuoGiocatoreELoRimetteNellaPool()
        {
            var rubasoldi = Avvia();
            Gioca("wait", "1", "drag", Moneta, "CassaforteRossa", "wait", "1.5");
            var banconota = Passi.Trova(Banconota);
            // The count is taken before the drop, because a banknote also counts in moneteInGioco
            // and the drop should lower it by exactly one.
            int monete = rubasoldi.moneteInGioco;

            Gioca("drag", Banconota, "CassaforteBlu");

            Assert.Equal((1, 5), (rubasoldi.punteggioRosso, rubasoldi.punteggioBlu));
            Assert.False(banconota.activeSelf);
            // The banknote is both deactivated and parented back under its pool container, which
            // is how it returns to the pool.
            Assert.Same(rubasoldi.poolBanconote.container, banconota.transform.parent);
            Assert.Equal(monete - 1, rubasoldi.moneteInGioco);
            // Il rampino è partito dalla cassaforte blu ed è tornato libero
            var rampino = Rampini().Single(r => r.zampa.position == rubasoldi.cassaforteBlu.transform.position);
            Assert.Null(rampino.toccoAssociato);
            // A free hook's claw is red, while a hooked one turns white, as the next test checks.
            Assert.Equal(Color.red, rampino.zampaSpriteRenderer.color);
        }

        [Fact]
        public void UnDitoAgganciaUnSoloSoldoEIlRampinoSiColora()
        {
            var rubasoldi = Avvia();
            Gioca("wait", "1", "drag", Moneta, "CassaforteRossa", "wait", "1.5");
            var soldi = Object.FindObjectsOfType<Trascinabile>();
            // Two pieces are stacked on one spot so that a single press covers both; only one hook
            // may engage.
            soldi[1].transform.position = soldi[0].transform.position;

            Passi.Premi(soldi[0].gameObject);

            var agganciati = Rampini().Where(r => r.toccoAssociato != null).ToArray();
            Assert.Single(agganciati);
            Assert.Single(rubasoldi.listaTocchiPresenti);
            Assert.Equal(Color.white, agganciati[0].zampaSpriteRenderer.color);
            // Releasing the finger frees every hook and empties the list of touches.
            Passi.Rilascia();
            Assert.All(Rampini(), r => Assert.Null(r.toccoAssociato));
            Assert.Empty(rubasoldi.listaTocchiPresenti);
        }

        [Fact]
        public void SulTavoloCompaionoAlPiuOttoSoldiTraIDueLati()
        {
            var rubasoldi = Avvia();

            // Twenty seconds is long enough to reach the cap of eight, which must hold with every
            // piece between the two sides at y = 0.
            Gioca("wait", "20");

            var soldi = Object.FindObjectsOfType<Trascinabile>();
            Assert.Equal(8, soldi.Length);
            Assert.Equal(8, rubasoldi.moneteInGioco);
            Assert.All(soldi, s => Assert.InRange(s.transform.position.x, rubasoldi.latoSinistro.position.x, rubasoldi.latoDestro.position.x));
            Assert.All(soldi, s => Assert.Equal(0f, s.transform.position.y));
        }
    }
}
