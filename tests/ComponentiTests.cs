/*
 * Exercises the shared components the games rely on, each test building its own objects without
 * starting the program. It covers the tween's progress, the pool, the enter and exit transition
 * and the button's tap, long press and disabled state. Frames.Step runs one frame so the
 * components can set themselves up before use, and Frames.Run advances game time.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// I componenti condivisi su cui poggiano i giochi: il passo del tween, la pool, la transizione, il bottone
    /// </summary>
    public class ComponentiTests : Mondo
    {
        [Fact]
        public void IlTweenAvanzaConIFrameEArrivaAllaFine()
        {
            var oggetto = new GameObject("Mobile");
            bool finito = false;
            // The object starts at the origin and moves to x 2 over one second, setting the flag
            // on completion.
            LorrariaTween.Muovi(oggetto, new Vector3(2, 0, 0), 1f).SetOnComplete(() => finito = true);

            Frames.Run(0.5f);
            // Halfway through it is clearly between the two ends and not yet complete.
            Assert.InRange(oggetto.transform.position.x, 0.1f, 1.9f);
            Assert.False(finito);

            Frames.Run(0.6f);
            // After 1.1 seconds in all it sits at x 2, compared to three decimals, and the
            // callback has run.
            Assert.Equal(2f, oggetto.transform.position.x, 3);
            Assert.True(finito);
        }

        [Fact]
        public void LaPoolDaOggettiLiberiSiEspandeERiprendeQuelliRiciclati()
        {
            var prefab = new GameObject("Palla");
            var pool = new GameObject("Pool").AddComponent<PoolSystem>();
            pool.prefab = prefab;
            pool.numeroOggetti = 2;
            pool.container = pool.transform;
            // One frame lets the pool fill itself before it reports inizializzato.
            Frames.Step();
            Assert.True(pool.inizializzato);

            var presi = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                presi[i] = pool.GetItemDisponibile();
                // Each item is activated after it is taken, so the pool counts it as busy and
                // hands out a different one next time.
                presi[i].SetActive(true);
            }
            // Two prepared objects are not enough for three requests, so the pool has grown to
            // three.
            Assert.Equal(3, pool.oggettiPool.Length);
            Assert.Equal(3, presi.Distinct().Count());
            Assert.Equal(3, pool.GetNumeroOggettiAttivi());

            // Recycling returns the item to the pool as free, so the next request gets that same
            // object back, inactive.
            pool.Ricicla(presi[1]);
            Assert.Same(presi[1], pool.GetItemDisponibile());
            Assert.False(presi[1].activeSelf);
        }

        [Fact]
        public void LaTransizioneAppareEScompareDisattivandoLOggetto()
        {
            var oggetto = new GameObject("Pannello");
            var transizione = oggetto.AddComponent<Transizione>();
            // Both animations scale from zero to one and back, each over 0.5 seconds.
            transizione.animazioneEntrata.SCALA = true;
            transizione.animazioneEntrata.scala.scala = Vector3.zero;
            transizione.animazioneEntrata.scala.parametri.durata = 0.5f;
            transizione.animazioneUscita.SCALA = true;
            transizione.animazioneUscita.scala.scala = Vector3.zero;
            transizione.animazioneUscita.scala.parametri.durata = 0.5f;
            // With this flag the exit ends by deactivating the object.
            transizione.disattivaAllUscita = true;
            Frames.Step();

            transizione.Appari();
            Frames.Run(0.25f);
            // A quarter of a second into the entry the scale is partway.
            Assert.InRange(oggetto.transform.localScale.x, 0.05f, 0.95f);
            Frames.Run(0.4f);
            // After 0.65 seconds the entry has finished at full scale and isAppearing is cleared.
            Assert.Equal(1f, oggetto.transform.localScale.x, 3);
            Assert.False(transizione.isAppearing);

            transizione.Scompari();
            Frames.Run(0.7f);
            Assert.False(oggetto.activeSelf);
            // After the exit the object is off, but its scale is back to one for the next entry.
            Assert.Equal(1f, oggetto.transform.localScale.x, 3);
        }

        [Fact]
        public void IlBottoneDaIlTapIlLongPressSoloSeAscoltatoENienteDaDisattivato()
        {
            // The button gets pointer events only when an EventSystem exists.
            new GameObject("EventSystem", typeof(EventSystem));
            var canvas = Costruttore.Canvas("UI");
            var bottone = Costruttore.OggettoUI("Bottone", canvas.transform, typeof(Image)).AddComponent<Bottone>();
            // attivo and interactable are set by name because the test has no other way to set
            // them.
            Costruttore.Imposta(bottone, "attivo", true);
            Costruttore.Imposta(bottone, "interactable", true);
            bottone.sogliaLongPress = 0.5f;
            int tap = 0, pressioniLunghe = 0;
            bottone.callback.onTap.AddRuntimeListener(() => tap++);
            Frames.Step();

            Passi.Tap(bottone.gameObject);
            // A one-second hold, longer than the 0.5 threshold, with nobody listening for long
            // press.
            Passi.Premi(bottone.gameObject);
            Frames.Run(1f);
            Passi.Rilascia();
            // Without a long-press listener, the hold still counts as a tap, giving two taps.
            Assert.Equal(2, tap);

            bottone.callback.onLongPress.AddRuntimeListener(() => pressioniLunghe++);
            Passi.Premi(bottone.gameObject);
            Frames.Run(1f);
            Passi.Rilascia();
            // Once a listener is added, the same hold fires only the long press and adds no tap.
            Assert.Equal((2, 1), (tap, pressioniLunghe));

            bottone.Disattiva(true);
            Passi.Tap(bottone.gameObject);
            // A deactivated button ignores the tap.
            Assert.Equal(2, tap);
        }
    }
}
