/*
 * Builds the red hands prefab with two of everything, indexed by player: rest and offscreen poses,
 * hands with shadow and red spot children, turn arrows, and half-screen touch panels on a canvas.
 * Each panel's PointerDown calls the controller's Hit with the panel's own index. The controller's
 * timings, sounds, curves, sizes and all those objects are then assigned by field name from a
 * single name/value list.
 */
using CalveNor.TalviDex.RedHands;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// RedHands: la mano di Rosso a sinistra e quella di Blu a destra, al centro; chi attacca la tiene un po' più in basso.
        /// Un tocco sulla propria metà dello schermo ("TouchRosso", "TouchBlu") schiaffeggia o tira indietro la mano.
        /// </summary>
        private static GameObject RedHands()
        {
            var radice = Frames.CreatePrefab("RedHands");
            var canvas = Canvas("TouchCanvas", radice.transform);
            var mani = new GameObject[2];
            var ombre = new GameObject[2];
            var macchie = new GameObject[2];
            var frecce = new GameObject[2];
            var tocchi = new GameObject[2];
            var pose = new Transform[2];
            var fuori = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                // The loop index is cast to Giocatore, so object names use the enum name and the
                // index doubles as the player. Index 0 gets lato -1 (left) and index 1 gets +1
                // (right).
                var colore = (Giocatore)i;
                float lato = i == 0 ? -1f : 1f;
                pose[i] = Oggetto("Posa" + colore, radice.transform).transform;
                // Rest poses are at x ±0.6 and offscreen poses at x ±4; each hand starts
                // offscreen.
                pose[i].localPosition = new Vector3(0.6f * lato, 0, 0);
                fuori[i] = Oggetto("Fuori" + colore, radice.transform).transform;
                fuori[i].localPosition = new Vector3(4f * lato, 0, 0);
                mani[i] = Oggetto("Mano" + colore, radice.transform, typeof(SpriteRenderer));
                mani[i].transform.localPosition = fuori[i].localPosition;
                ombre[i] = Oggetto("Ombra" + colore, mani[i].transform, typeof(SpriteRenderer));
                macchie[i] = Oggetto("Macchia" + colore, mani[i].transform, typeof(SpriteRenderer));
                // The red spot starts hidden.
                macchie[i].SetActive(false);
                frecce[i] = Oggetto("Freccia" + colore, radice.transform, typeof(SpriteRenderer));
                frecce[i].transform.localPosition = new Vector3(2f * lato, -2f, 0);
                // Each panel is 540×1920 and centred at x ±270, so the left one spans -540..0 and
                // the right one 0..540.
                tocchi[i] = OggettoUI("Touch" + colore, canvas.transform, typeof(Image), typeof(EventTrigger));
                ((RectTransform)tocchi[i].transform).sizeDelta = new Vector2(540, 1920);
                tocchi[i].transform.localPosition = new Vector3(270 * lato, 0, 0);
            }

            var redHands = radice.AddComponent<ControllerRedHands>();
            for (int i = 0; i < 2; i++)
            {
                // A fresh entry per panel, with its index stored in the persistent listener, so
                // each panel calls Hit with its own number.
                var entrata = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
                UnityEventTools.AddIntPersistentListener(entrata.callback, redHands.Hit, i);
                tocchi[i].GetComponent<EventTrigger>().triggers.Add(entrata);
            }
            // sali rises from 0 to 1 over the first half of the time and scendi over the second
            // half; both are reused for the forward and return scale curves.
            var sali = AnimationCurve.EaseInOut(0, 0, 0.5f, 1);
            var scendi = AnimationCurve.EaseInOut(0.5f, 0, 1, 1);
            // Each pair is passed to Imposta by field name, with the values boxed as object. The
            // dodge curve goes up to 1 at 0.4 and back to 0. The three dodge-time ranges each
            // start earlier and are shorter than the one before.
            foreach (var (campo, valore) in new (string, object)[] { ("_hitAnimationLength", 0.3f), ("_dodgeAnimationLength", 0.5f),
                ("_disableInputAfterDodgeForSeconds", 1f), ("_waitForSecondsAfterSuccessfulDodge", 0.5f),
                ("_inputEnableDelayAfterChangeTurn", 1f), ("_xDistanceRequiredForDodging", 1f),
                ("_hitAudio", Suono("schiaffo")), ("_dodgeAudio", Suono("schivata")), ("_finishScore", 5), ("_redSpotShowAfterHowManyHits", 1),
                ("_redSpotsStartSize", new Vector2(0.3f, 0.3f)), ("_redSpotsMaxSize", new Vector2(1f, 1f)), ("_hitEffectSize", 1.5f),
                ("_scaleSize", 1.3f), ("_attackerPosOffset", new Vector2(0, -0.5f)), ("_arrowColorWhenDisabled", Color.gray),
                ("_arrowColorWhenTurn", Color.white), ("_arrowColorWhenTurnAndEnabled", Color.green), ("_attackAttemptDelay", new Vector2(1f, 2.5f)),
                ("_handAttackForwardMoveCurve", AnimationCurve.EaseInOut(0, 0, 1, 1)), ("_handAttackReturnMoveCurve", AnimationCurve.EaseInOut(0, 0, 1, 1)),
                ("_handAttackScaleForwardScaleUpCurve", sali), ("_handAttackScaleForwardScaleDownCurve", scendi),
                ("_handAttackScaleReturnScaleUpCurve", sali), ("_handAttackScaleReturnScaleDownCurve", scendi),
                ("_shadowRotationForwardCurve", AnimationCurve.Linear(0, 0, 1, 15)), ("_shadowRotationReturnCurve", AnimationCurve.Linear(0, 15, 1, 0)),
                ("_handDodgeCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.4f, 1), new Keyframe(1, 0))),
                ("_randomDodgeTimeRange", new[] { new Vector2(0.1f, 0.4f), new Vector2(0.05f, 0.3f), new Vector2(0.02f, 0.25f) }),
                ("_handPoses", pose), ("_handOutsideScreenPoses", fuori), ("_hands", mani), ("_handShadows", ombre), ("_handRedSpots", macchie),
                ("_touchCanvas", canvas.gameObject), ("_touchInputs", tocchi), ("_gameCamera", Camera.main), ("_turnIndicators", frecce),
                ("_hitPrefab", Frames.CreatePrefab("EffettoColpo", typeof(ParticleSystem))) })
                Imposta(redHands, campo, valore);
            return radice;
        }
    }
}
