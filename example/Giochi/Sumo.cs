/*
 * Builds the sumo game's prefab. It makes a root with a ControllerSumo, two boundary points at y =
 * 3 and y = -3, a hidden flash sprite, a whistle sound, a UI text, and two wrestlers made by the
 * local Lottatore. Lottatore captures radice and sumo, so it can only run after both exist. Each
 * wrestler gets a touch area on its own half of the screen, and a persistent listener there calls
 * its Avanza when pressed.
 */
using CalveNor.TalviDex.Sumo;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Sumo: il ring tra "LimiteSud" e "LimiteNord", il lottatore Rosso ("SumokaRosso") in basso che guarda in su e il Blu
        /// ("SumokaBlu") in alto, girato; "PunchRosso" e "PunchBlu" sono le due metà dello schermo che li fanno spingere.
        /// </summary>
        private static GameObject Sumo()
        {
            var radice = Frames.CreatePrefab("Sumo");
            var sumo = radice.AddComponent<ControllerSumo>();
            // The chained assignment gives both win thresholds the same value, 3.
            sumo.punteggioPerVincere = sumo.vittorieNecessarie = 3;
            sumo.limiteNord = Punto("LimiteNord", radice.transform, 0, 3);
            sumo.limiteSud = Punto("LimiteSud", radice.transform, 0, -3);
            sumo.flash = Oggetto("Flash", radice.transform, typeof(SpriteRenderer));
            // The flash starts inactive.
            sumo.flash.SetActive(false);
            sumo.suonoFischio = Suono("fischio");
            // The Text is created under a new canvas "UISumo", which is itself a child of the
            // root.
            sumo.JOut = OggettoUI("JOut", Canvas("UISumo", radice.transform).transform, typeof(Text)).GetComponent<Text>();
            // The sign of y decides everything that differs per side. Red (-1.2) gets its punch
            // area at -2.5 and no rotation, while Blue (1.2) gets +2.5 and a 180° turn.
            sumo.sumokaRosso = Lottatore("Rosso", 1, -1.2f);
            sumo.sumokaBlu = Lottatore("Blu", 2, 1.2f);
            return radice;

            Sumoka Lottatore(string colore, int id, float y)
            {
                // The punch area is always on the wrestler's own side. For example, y = -1.2 gives
                // a centre of (0, -2.5).
                var punch = Punto("Punch" + colore, radice.transform, 0, y > 0 ? 2.5f : -2.5f).gameObject;
                punch.AddComponent<SpriteRenderer>().sprite = Immagine("Punch");
                var area = punch.AddComponent<BoxCollider2D>();
                area.size = new Vector2(5.6f, 5f);
                // A trigger, so touches register without the area pushing the wrestlers.
                area.isTrigger = true;
                var oggetto = Punto("Sumoka" + colore, radice.transform, 0, y).gameObject;
                // Turning Blue by 180° makes its local up point down toward Red, so the same arm
                // and pivot offsets work for both wrestlers.
                if (y > 0) oggetto.transform.localRotation = Quaternion.Euler(0, 0, 180);
                var pivot = Punto("Pivot", oggetto.transform, 0, 0);
                var sumoka = oggetto.AddComponent<Sumoka>();
                // The player object carries the numeric id and a reference back to the same
                // controller the wrestler gets.
                sumoka.giocatore = new CalveNor.TalviDex.Sumo.Giocatore { id = id, controllerLivello = sumo };
                sumoka.pivot = pivot;
                sumoka.pulsantePunch = punch.AddComponent<Punch>();
                sumoka.controllerLivello = sumo;
                sumoka.myRigidbody = oggetto.AddComponent<Rigidbody2D>();
                sumoka.myRigidbody.gravityScale = 0;
                sumoka.myRigidbody.drag = 4;
                // With X and rotation frozen, the body can only slide along Y, toward LimiteNord
                // or LimiteSud. Zero gravity and drag 4 make each push fade out.
                sumoka.myRigidbody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
                oggetto.AddComponent<CircleCollider2D>().radius = 0.6f;
                oggetto.AddComponent<Contatto>(); // senza rimbalzo
                sumoka.potenzaSpinta = 1.5f;
                sumoka.suonoSpinta = new[] { Suono("spinta") };
                sumoka.pancia = Oggetto("Pancia", pivot, typeof(SpriteRenderer));
                sumoka.testa = Oggetto("Testa", pivot, typeof(SpriteRenderer));
                sumoka.braccioSX = Punto("BraccioSX", pivot, -0.5f, 0.2f).gameObject;
                sumoka.braccioDX = Punto("BraccioDX", pivot, 0.5f, 0.2f).gameObject;
                // The raised and lowered arm targets sit at local y 0.6 and 0, on either side of
                // the arms' rest height of 0.2.
                sumoka.posizioneBraccioSX_SU = Punto("BraccioSX_SU", pivot, -0.5f, 0.6f);
                sumoka.posizioneBraccioSX_GIU = Punto("BraccioSX_GIU", pivot, -0.5f, 0);
                sumoka.posizioneBraccioDX_SU = Punto("BraccioDX_SU", pivot, 0.5f, 0.6f);
                sumoka.posizioneBraccioDX_GIU = Punto("BraccioDX_GIU", pivot, 0.5f, 0);
                sumoka.velocitaAnimazione = 4;
                sumoka.curvaAnimazione = AnimationCurve.EaseInOut(0, 0, 1, 1);
                // A persistent listener is serialized into the event, so the link to Avanza is
                // stored with the prefab instead of being added at run time.
                UnityEventTools.AddPersistentListener(sumoka.pulsantePunch.OnPress, sumoka.Avanza);
                return sumoka;
            }
        }
    }
}
