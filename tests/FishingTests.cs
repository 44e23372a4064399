/*
 * Exercises Fishing through Programma and the test helpers: each test starts the program, picks
 * the game and reads scores, state and the two rods from ControllerFishing. A cast is a drag from
 * a rod tip to the sea object. Arriva polls until the hook is within 0.01 units of a point in the
 * x-y plane, and Fulminata checks a rod's stunned look from its line renderer and hook scale. In
 * the CPU test, Medio makes blue's rod a CPU that casts and scores by itself.
 */
using CalveNor.TalviDex.Fishing;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole di Fishing: lo swipe lancia l'amo dove finisce, il pesce che lo tocca abbocca, fa punto e viene ritirato
    /// (resta appeso fino al lancio seguente); i pesci non presi escono dall'altro lato; la medusa e l'amo dell'altro
    /// fulminano la canna per durataImmunita; la CPU lancia da sola fino alla vittoria
    /// </summary>
    public class FishingTests : Mondo
    {
        /// <summary>
        /// Starts the program fresh, selects Fishing with the given difficulty or null, and returns
        /// the first ControllerFishing found.
        /// </summary>
        private static ControllerFishing Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Fishing", difficolta);
            return Object.FindObjectOfType<ControllerFishing>();
        }

        /// <summary>
        /// Converting to Vector2 drops z, so only x and y are compared; returns false if the hook
        /// has not arrived within secondi, 1 by default.
        /// </summary>
        private static bool Arriva(Transform amo, Vector3 punto, float secondi = 1f)
            => Frames.RunUntil(() => Vector2.Distance(amo.position, punto) < 0.01f, secondi);

        /// <summary>
        /// Both checks must hold together: a stunned rod hides its line and scales the hook to
        /// zero, while a free one shows the line with the hook at unit scale.
        /// </summary>
        private static void Fulminata(CannaDaPesca canna, bool fulminata)
        {
            Assert.Equal(!fulminata, canna.lineRenderer.enabled);
            Assert.Equal(fulminata ? Vector3.zero : Vector3.one, canna.amo.localScale);
        }

        [Fact]
        public void TreLanciSulMareFannoTrePesciEVinceIlRosso()
        {
            var fishing = Avvia();

            // Three casts, waiting 3 seconds after the first two and 1 after the last, by which
            // time the third fish has ended the level.
            for (int lancio = 0; lancio < 3; lancio++)
                Passi.Esegui(new[] { "drag", "PuntaRossa", "Mare", "wait", lancio < 2 ? "3" : "1" });

            Assert.Equal((3, 0), (fishing.punteggioRosso, fishing.punteggioBlu));
            Assert.Equal(ControllerLivello.StatoLivello.FINE, fishing.stato);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void LoSwipeLanciaDoveFinisceIlPescePresoSaleAppesoEIlLancioDopoLoLascia()
        {
            var fishing = Avvia();
            var amo = fishing.cannaRossa.amo;
            var riposo = amo.position;

            // A tap without a drag must not cast: the hook stays at rest and isLanciando stays
            // false.
            Passi.Tap(Passi.Trova("PuntaRossa"));
            Assert.Equal(riposo, amo.position);
            Assert.False(fishing.cannaRossa.isLanciando);

            Passi.Trascina(Passi.Trova("PuntaRossa"), Passi.Trova("Mare"));
            // The hook lands where the swipe ended, within 1 second, and a fish takes it within 5
            // seconds.
            Assert.True(Arriva(amo, Passi.Trova("Mare").transform.position));
            Assert.True(Frames.RunUntil(() => fishing.punteggioRosso == 1, 5f));
            // After the point the hook is reeled up to y of at least 7.
            Assert.True(Frames.RunUntil(() => amo.position.y >= 7f, 1f));
            // One more frame lets the hooked fish follow the hook before searching for it within
            // 0.01 units.
            Frames.Step();
            var pesce = System.Array.Find(Object.FindObjectsOfType<Pesce>(), p => Vector2.Distance(p.transform.position, amo.position) < 0.01f);
            Assert.NotNull(pesce);
            // The hanging fish has its collider off, so it cannot be caught again.
            Assert.False(pesce.collisore.enabled);

            // The next cast lets the hanging fish go, deactivating it at once.
            Passi.Trascina(Passi.Trova("PuntaRossa"), Passi.Trova("Mare"));
            Assert.False(pesce.gameObject.activeSelf);
        }

        [Fact]
        public void IlPesceNonPresoEsceDallAltroLatoETornaNellaPool()
        {
            var fishing = Avvia();

            // Takes the first active fish; one frame later the sign of its x change gives its
            // direction.
            var pesce = System.Array.Find(Object.FindObjectsOfType<Pesce>(), p => p.gameObject.activeSelf);
            var partenza = pesce.transform.position.x;
            Frames.Step();
            var verso = Mathf.Sign(pesce.transform.position.x - partenza);
            Assert.True(Frames.RunUntil(() => !pesce.gameObject.activeSelf, 8f));
            // Multiplying by the direction treats the two sides as mirror images about x = 0, so a
            // fish going either way must be past the right spawn's x when it is deactivated.
            Assert.True(pesce.transform.position.x * verso >= fishing.spawnPesciDestra.position.x);
            Assert.Equal((0, 0), (fishing.punteggioRosso, fishing.punteggioBlu));
        }

        [Fact]
        public void LaMedusaFulminaLAmoEGliAmiCheSiToccanoFulminanoLeCanne()
        {
            var fishing = Avvia();
            var amo = fishing.cannaRossa.amo;
            var riposo = amo.position;

            // Spawns the jellyfish on the red hook heading up; after 0.1 seconds only the red rod
            // is stunned.
            fishing.medusa.Spawna(amo.position, Vector3.up, amo.position + Vector3.up);
            Frames.Run(0.1f);
            Fulminata(fishing.cannaRossa, true);
            Fulminata(fishing.cannaBlu, false);
            // After durataImmunita the red rod recovers, with its hook back at rest.
            Frames.Run(fishing.durataImmunita);
            Fulminata(fishing.cannaRossa, false);
            Assert.Equal(riposo, amo.position);

            // Blue casts, then red casts to the same spot; when the hooks touch, blue's line goes
            // off within 1 second, red is stunned as well, and neither rod is still casting.
            Passi.Trascina(Passi.Trova("PuntaBlu"), Passi.Trova("Mare"));
            Passi.Trascina(Passi.Trova("PuntaRossa"), Passi.Trova("Mare"));
            Assert.True(Frames.RunUntil(() => !fishing.cannaBlu.lineRenderer.enabled, 1f));
            Fulminata(fishing.cannaRossa, true);
            Assert.False(fishing.cannaRossa.isLanciando || fishing.cannaBlu.isLanciando);
        }

        [Fact]
        public void LaCPULanciaDaSolaSullaRottaDeiPesciEVince()
        {
            var fishing = Avvia(Difficolta.Medio);
            var amo = fishing.cannaBlu.amo;

            // Within 2 seconds the CPU hook reaches destinazioneFinePesceDestra, where fish end
            // their run.
            Assert.True(fishing.cannaBlu.CPU);
            Assert.True(Arriva(amo, fishing.destinazioneFinePesceDestra.position, 2f));

            // Left alone, the CPU wins within 10 seconds at 0-3, adding one blue win.
            Assert.True(Frames.RunUntil(() => fishing.vinto, 10f));
            Assert.Equal((0, 3), (fishing.punteggioRosso, fishing.punteggioBlu));
            Assert.Equal(1, Controller.Instance.blueWinsCount);
        }
    }
}
