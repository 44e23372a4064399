using System.Linq;
using CalveNor.TalviDex.KnifeHit;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole di KnifeHit: il coltello che si pianta segna e gira col tronco, quello che ne colpisce un altro si rompe;
    /// a fine round il punto va a chi ha piantato più coltelli e il round dopo ha la sua serie di coltelli nel tronco;
    /// la CPU non lancia mentre un coltello arriva al suo punto d'impatto
    /// </summary>
    public class KnifeHitTests : Mondo
    {
        private static KnifeHitController Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("KnifeHit", difficolta);
            return Object.FindObjectOfType<KnifeHitController>();
        }

        /// <summary>
        /// Il tronco fermo (le velocità del rotator a zero) e i coltelli pronti
        /// </summary>
        private static KnifeHitController AvviaFermo(Difficolta? difficolta = null, float gradi = 0)
        {
            var controller = Avvia(difficolta);
            // With every rotator speed at zero the trunk stays still, so the knives land where the
            // test turns it
            foreach (var info in controller.currentRotator.rotator) info.speed = 0;
            Ruota(gradi);
            // Waits up to 6 s for both players to be able to throw, then a little longer before
            // throwing
            Frames.RunUntil(() => controller.redCanThrow && controller.blueCanThrow, 6f);
            Frames.Run(0.5f);
            return controller;
        }

        private static void Lancia(string tocco, int volte = 1)
        {
            // 0.7 s per throw lets the knife land before the next one
            for (int i = 0; i < volte; i++) Passi.Esegui(new[] { "tap", tocco, "wait", "0.7" });
        }

        /// <summary>
        /// Null entries in knifeList are skipped
        /// </summary>
        private static Knife[] Piantati() => Knife.knifeList.Where(k => k != null).ToArray();

        private static void Ruota(float gradi) => Trunk.instance.transform.Rotate(0, 0, gradi);

        /// <summary>
        /// Inactive objects are searched too, since the indicators being checked may be off
        /// </summary>
        private static bool Attivo(string nome) => Object.FindObjectOfType<KnifeHitController>().GetComponentsInChildren<Transform>(true).First(t => t.name == nome).gameObject.activeSelf;

        [Fact]
        public void ConITocchiDelREADMEIlRossoVinceTreAZero()
        {
            var controller = Avvia();

            for (int i = 0; i < 30; i++) Passi.Esegui(new[] { "tap", "ToccoRosso", "wait", "0.5", "tap", "ToccoBlu", "wait", "0.6" });

            Assert.Equal((3, 0), (controller.punteggioRosso, controller.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void IlColtelloPiantatoGiraColTroncoQuelloCheNeColpisceUnAltroSiRompe()
        {
            AvviaFermo();

            Lancia("ToccoRosso");
            var piantato = Assert.Single(Piantati());
            // The planted knife is a child of the trunk, so it turns with it
            Assert.Same(Trunk.instance.transform, piantato.transform.parent);
            Assert.True(Attivo("acceptReds0"));

            // On the still trunk the second knife hits the first and breaks: the miss shows and
            // the dot goes off
            Lancia("ToccoRosso");
            Assert.Single(Piantati());
            Assert.True(Attivo("missReds1"));
            Assert.False(Attivo("redDots1"));
        }

        [Fact]
        public void IlPuntoDelRoundVaAChiHaPiantatoPiuColtelliAPariNonVaANessuno()
        {
            var controller = AvviaFermo();

            // Nel tronco fermo ognuno pianta il primo coltello e rompe gli altri due sul primo: pari
            Lancia("ToccoRosso", 3);
            Lancia("ToccoBlu", 3);
            Assert.Equal((0, 0), (controller.punteggioRosso, controller.punteggioBlu));
            // At the end of the round the planted knives are cleared and the indicators reset
            Assert.Empty(Piantati());
            Assert.True(Attivo("redDots0") && !Attivo("missReds1"));
            // Il secondo round a due giocatori ha nel tronco i coltelli 1 e 3
            Assert.Equal(new[] { false, true, false, true }, Enumerable.Range(0, 4).Select(i => Attivo("Knife" + i)));

            Frames.RunUntil(() => controller.redCanThrow && controller.blueCanThrow, 6f);
            Frames.Run(0.5f);
            // Blue throws on the still trunk, while red turns it 60 degrees after each throw so
            // its knives land on free spots
            Lancia("ToccoBlu", 3);
            for (int i = 0; i < 3; i++)
            {
                Lancia("ToccoRosso");
                Ruota(60);
            }
            Assert.Equal((1, 0), (controller.punteggioRosso, controller.punteggioBlu));
        }

        [Fact]
        public void LaCPUAspettaCheIlColtelloNelSuoSensoreSiaPassatoPoiLancia()
        {
            // Il coltello 0 (a 45 gradi) girato di 155 sta nel sensore di sinistra, sopra al punto d'impatto del Blu
            AvviaFermo(Difficolta.Medio, 155);
            Frames.Run(1.5f);
            Assert.True(Attivo("blueDots0"));

            // Turned back, the knife leaves the sensor and the CPU throws and plants its knife
            Ruota(-155);
            Frames.Run(1.5f);
            Assert.False(Attivo("blueDots0"));
            Assert.True(Attivo("acceptBlues0"));
        }
    }
}
