/*
 * Drives the Duell game through Programma and the test helpers, with each test following the same
 * steps. It starts the program and picks the game, then grabs the DuellController. It waits for a
 * given item between the sabres, taps a sabre, and checks the scores, the current item and the
 * sabre's angle from its guard. Aspetta polls ItemsController for up to 60 seconds, and Colpisci
 * lets 0.3 seconds run after the tap so the hit is resolved before the assertions. Tests that seed
 * Random do it after Avvia, so the seed governs the items that come after start-up.
 */
using CalveNor.TalviDex.Duell;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Duell: chi colpisce per primo un oggetto del suo colore segna, il colore dell'altro o un sasso fanno
    /// perdere il turno, la sciabola torna in guardia; la CPU colpisce le bombe di ghiaccio e non i frutti
    /// </summary>
    public class DuellTests : Mondo
    {
        /// <summary>
        /// Starts the program fresh and selects Duell, passing a null difficulty on as it is;
        /// returns the first DuellController found in the scene.
        /// </summary>
        private static DuellController Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Duell", difficolta);
            return Object.FindObjectOfType<DuellController>();
        }

        /// <summary>
        /// Aspetta che tra le sciabole arrivi un oggetto di quel tipo (null: un sasso)
        /// </summary>
        private static void Aspetta(FruitType? tipo)
        {
            // Looked up once, while the predicate below reads its current item on every frame.
            var oggetti = Object.FindObjectOfType<ItemsController>();
            // A stone is recognised by no current fruit plus an UncuttableController in the scene,
            // and a fruit by the current item's type; the assertion fails if neither appears
            // within 60 seconds.
            Assert.True(Frames.RunUntil(() => tipo == null
                ? oggetti.GetCurrentItem() == null && Object.FindObjectOfType<UncuttableController>() != null
                : oggetti.GetCurrentItem() is { } frutto && frutto.GetFruitType() == tipo, 60f));
        }

        private static void Colpisci(string sciabola)
        {
            Passi.Tap(Passi.Trova(sciabola));
            Frames.Run(0.3f);
        }

        /// <summary>
        /// Angle in degrees between the sabre and its guard object: near 0 means back in guard,
        /// about 90 means swung.
        /// </summary>
        private static float DallaGuardia(string sciabola) =>
            Quaternion.Angle(Passi.Trova(sciabola).transform.rotation, Passi.Trova("Guardia" + sciabola).transform.rotation);

        [Fact]
        public void IlRossoColpisceAOgniTurnoESegnaSuiFruttiFinoAllaVittoria()
        {
            var duell = Avvia();
            // Seeded after start-up, so the item sequence met in the loop repeats from seed 1.
            Random.InitState(1);

            // At most 30 turns, each a red tap followed by 2.5 seconds; the loop stops as soon as
            // vinto is set.
            for (int turno = 0; turno < 30 && !duell.vinto; turno++)
            {
                Passi.Tap(Passi.Trova("SaberRosso"));
                Frames.Run(2.5f);
            }

            Assert.Equal((3, 0), (duell.punteggioRosso, duell.punteggioBlu));
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void SegnaChiColpiscePerPrimoIlSuoColoreIlColoreDellAltroNonSegna()
        {
            var duell = Avvia();

            // Red hitting an ice bomb scores nothing, clears the current item and leaves the red
            // sabre 80 to 100 degrees from guard.
            Aspetta(FruitType.ICE_BOMB);
            Colpisci("SaberRosso");
            Assert.Equal((0, 0), (duell.punteggioRosso, duell.punteggioBlu));
            Assert.Null(Object.FindObjectOfType<ItemsController>().GetCurrentItem());
            Assert.InRange(DallaGuardia("SaberRosso"), 80f, 100f);

            Aspetta(FruitType.ICE_BOMB);
            // By the next ice bomb the red sabre is back in guard, within 1 degree.
            Assert.InRange(DallaGuardia("SaberRosso"), 0f, 1f);
            // Blue taps with no settling wait, so red's hit right after comes second and blue
            // takes the point: 0-1.
            Passi.Tap(Passi.Trova("SaberBlu"));
            Colpisci("SaberRosso");
            Assert.Equal((0, 1), (duell.punteggioRosso, duell.punteggioBlu));

            // Red hitting an orange scores for red: 1-1.
            Aspetta(FruitType.Orange);
            Colpisci("SaberRosso");
            Assert.Equal((1, 1), (duell.punteggioRosso, duell.punteggioBlu));
        }

        [Fact]
        public void ColpireUnSassoFaPerdereIlTurnoSenzaPunti()
        {
            var duell = Avvia();

            Aspetta(null);
            Colpisci("SaberBlu");
            // The extra 0.5 seconds lets the stone go before asserting that no
            // UncuttableController remains.
            Frames.Run(0.5f);

            Assert.Equal((0, 0), (duell.punteggioRosso, duell.punteggioBlu));
            Assert.Null(Object.FindObjectOfType<UncuttableController>());
            // Only that turn is lost: blue hitting the next ice bomb scores, 0-1.
            Aspetta(FruitType.ICE_BOMB);
            Colpisci("SaberBlu");
            Assert.Equal((0, 1), (duell.punteggioRosso, duell.punteggioBlu));
        }

        [Fact]
        public void LaCPUColpisceLeBombeDiGhiaccioENonIFrutti()
        {
            var duell = Avvia(Difficolta.Difficile);
            Random.InitState(1);
            // Hard makes blue the CPU, and its difficulty is then set explicitly to 1 after
            // seeding.
            duell.ImpostaDifficolta(1f);

            // With an orange in play the CPU keeps its sabre in guard and the score stays 0-0.
            Aspetta(FruitType.Orange);
            Frames.Run(0.4f);
            Assert.Equal((0, 0), (duell.punteggioRosso, duell.punteggioBlu));
            Assert.InRange(DallaGuardia("SaberBlu"), 0f, 1f);

            // On an ice bomb the CPU strikes within 0.5 seconds and scores 0-1.
            Aspetta(FruitType.ICE_BOMB);
            Frames.Run(0.5f);
            Assert.Equal((0, 1), (duell.punteggioRosso, duell.punteggioBlu));
        }
    }
}
