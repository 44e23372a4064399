/*
 * Builds the penalty prefab: the spot and ball at the bottom, swipe areas for shooter and keeper,
 * five shot targets above the goal line, the posts, and the keeper with its arms and their lowered
 * and raised poses. Components are added after the hierarchy, and the controller is filled through
 * tuple assignments. The swipe areas call OnSwipeTiratore and OnSwipePortiere through persistent
 * listeners. TelecameraDelGioco stores the scene camera's rotation when enabled and puts it back
 * when disabled.
 */
using CalveNor.TalviDex.Rigori;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Rigori: il dischetto in basso e la porta in alto (pali a x = ±1.8, y = 3.5), così la vede chi tira; a ogni rigore la
        /// telecamera gira dalla parte di chi tira. Uno swipe dall'"AreaTiratore" (attorno alla palla) verso un punto tira da
        /// quella parte: "TiroSinistraFuori", "TiroSinistra", "TiroCentro", "TiroDestra", "TiroDestraFuori" (sinistra e destra
        /// del mondo). Uno swipe dall'"AreaPortiere" (attorno al portiere) verso "PortiereSinistra" o "PortiereDestra" lo tuffa.
        /// </summary>
        private static GameObject Rigori()
        {
            var radice = Frames.CreatePrefab("Rigori");
            var dischetto = Punto("Dischetto", radice.transform, 0, -2.5f);
            var areaTiratore = Punto("AreaTiratore", radice.transform, 0, -2.5f);
            var areaPortiere = Punto("AreaPortiere", radice.transform, 0, 3.2f);
            // Targets at x ±2.5 lie outside the posts at ±1.8; those at -1.2, 0 and 1.2 lie
            // inside. All sit at y 3.8, beyond the goal line at 3.5.
            var tiri = new[] { -2.5f, -1.2f, 0f, 1.2f, 2.5f };
            var nomiTiri = new[] { "TiroSinistraFuori", "TiroSinistra", "TiroCentro", "TiroDestra", "TiroDestraFuori" };
            var traiettorie = new Transform[5];
            for (int i = 0; i < 5; i++) traiettorie[i] = Punto(nomiTiri[i], radice.transform, tiri[i], 3.8f);
            var paloSinistro = Punto("PaloSinistro", radice.transform, -1.8f, 3.5f);
            var paloDestro = Punto("PaloDestro", radice.transform, 1.8f, 3.5f);
            var portiereCentro = Punto("PortiereCentro", radice.transform, 0, 3.2f);
            var portiereSinistra = Punto("PortiereSinistra", radice.transform, -1.2f, 3.2f);
            var portiereDestra = Punto("PortiereDestra", radice.transform, 1.2f, 3.2f);
            var portiere = Punto("Portiere", radice.transform, 0, 3.2f).gameObject;
            // The arm points are children of the keeper, so their offsets are local and move with
            // it.
            var braccioSx = Punto("BraccioSx", portiere.transform, -0.45f, -0.2f);
            var braccioDx = Punto("BraccioDx", portiere.transform, 0.45f, -0.2f);
            // The lowered poses are at the same offsets as the arms themselves; the raised ones
            // are 0.5 higher and 0.05 further out.
            var braccioAbbassatoSx = Punto("BraccioAbbassatoSX", portiere.transform, -0.45f, -0.2f);
            var braccioAbbassatoDx = Punto("BraccioAbbassatoDX", portiere.transform, 0.45f, -0.2f);
            var braccioAlzatoSx = Punto("BraccioAlzatoSX", portiere.transform, -0.5f, 0.3f);
            var braccioAlzatoDx = Punto("BraccioAlzatoDX", portiere.transform, 0.5f, 0.3f);
            var palla = Punto("Palla", radice.transform, 0, -2.5f).gameObject;
            var ombra = Oggetto("Ombra", palla.transform, typeof(SpriteRenderer));

            // I componenti dopo la gerarchia, come in un prefab
            var rigori = radice.AddComponent<ControllerRigori>();
            // Casting the first element fixes the tuple type, so the second method group converts
            // to UnityAction<Tocco>. The shooter area is 5.6×5 around y -2.5 (-5..0) and the
            // keeper area 5.6×3.6 around y 3.2 (1.4..5), so the two do not overlap.
            foreach (var (area, dimensione, azione) in new[] { (areaTiratore, new Vector2(5.6f, 5f), (UnityAction<Tocco>)rigori.OnSwipeTiratore),
                (areaPortiere, new Vector2(5.6f, 3.6f), rigori.OnSwipePortiere) })
            {
                var collisore = area.gameObject.AddComponent<BoxCollider2D>();
                (collisore.size, collisore.isTrigger) = (dimensione, true);
                UnityEventTools.AddPersistentListener(area.gameObject.AddComponent<Touchable>().OnSwipe, azione);
            }
            var corpo = portiere.AddComponent<SpriteRenderer>();
            (corpo.sprite, corpo.sortingOrder) = (Immagine("Portiere"), 1);
            portiere.AddComponent<BoxCollider2D>().size = new Vector2(1.1f, 0.6f);
            braccioSx.gameObject.AddComponent<SpriteRenderer>().sprite = Immagine("Braccio");
            braccioDx.gameObject.AddComponent<SpriteRenderer>().sprite = Immagine("Braccio");
            palla.AddComponent<SpriteRenderer>().sprite = Immagine("Palla");
            palla.AddComponent<CircleCollider2D>().radius = 0.25f;
            // With zero gravity the ball stays on the spot until it is moved.
            palla.AddComponent<Rigidbody2D>().gravityScale = 0f;
            var scriptPalla = palla.AddComponent<PallaCalcio>();
            scriptPalla.controllerLivello = rigori;
            (scriptPalla.potenzaRimbalzo, scriptPalla.velocitaRimbalzo, scriptPalla.offsetOmbra) = (1.5f, 5f, 0.5f);
            scriptPalla.curvaAnimazioneRimbalzo = AnimationCurve.Linear(0, 0, 1, 1);
            scriptPalla.trailRenderer = palla.AddComponent<TrailRenderer>();
            scriptPalla.ombra = ombra.transform;

            rigori.punteggioPerVincere = 3;
            rigori.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            rigori.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            rigori.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            rigori.differenzaDiPunteggioPerEstremiDifficolta = 2;
            (rigori.suonoOvazione, rigori.suonoFischio, rigori.suonoTuffo) = (Suono("ovazione"), Suono("fischio"), Suono("tuffo"));
            rigori.suonoPalla = new[] { Suono("calcio0"), Suono("calcio1") };
            rigori.MyAudioSource = radice.AddComponent<AudioSource>();
            rigori.telecamera = Camera.main;
            (rigori.palla, rigori.scriptPalla, rigori.posizionePallaIniziale) = (palla, scriptPalla, dischetto);
            (rigori.traiettoriaTiroSinistraFuori, rigori.traiettoriaTiroSinistra, rigori.traiettoriaTiroCentro) = (traiettorie[0], traiettorie[1], traiettorie[2]);
            (rigori.traiettoriaTiroDestra, rigori.traiettoriaTiroDestraFuori) = (traiettorie[3], traiettorie[4]);
            (rigori.limitePortaSinistra, rigori.limitePortaDestra) = (paloSinistro, paloDestro);
            // The curve rises to 0.3 at 0.6 and ends at 0.2.
            rigori.curvaIngrandimentoPalla = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.6f, 0.3f), new Keyframe(1, 0.2f));
            rigori.velocitaTiro = 8;
            rigori.curvaAnimazionePalla = AnimationCurve.Linear(0, 0, 1, 1);
            (rigori.portiere, rigori.corpoPortiere, rigori.braccioSx, rigori.braccioDx) = (portiere, corpo, braccioSx, braccioDx);
            (rigori.posizionePortiereCentro, rigori.posizionePortiereSinistra, rigori.posizionePortiereDestra) = (portiereCentro, portiereSinistra, portiereDestra);
            (rigori.posizioneBraccioAbbassatoSX, rigori.posizioneBraccioAbbassatoDX) = (braccioAbbassatoSx, braccioAbbassatoDx);
            (rigori.posizioneBraccioAlzatoSX, rigori.posizioneBraccioAlzatoDX) = (braccioAlzatoSx, braccioAlzatoDx);
            rigori.velocitaTuffo = 6;
            rigori.curvaAnimazioneTuffo = AnimationCurve.Linear(0, 0, 1, 1);
            radice.AddComponent<TelecameraDelGioco>();
            return radice;
        }

        /// <summary>
        /// In Unity il gioco gira la sua telecamera, che se ne va con lui; qui gira quella della scena, che a fine gioco torna com'era
        /// </summary>
        public class TelecameraDelGioco : MonoBehaviour
        {
            /// <summary>
            /// The scene camera's rotation, saved at enable time.
            /// </summary>
            private Quaternion rotazione;

            /// <summary>
            /// Reads Camera.main, so a main camera has to exist when the component is enabled.
            /// </summary>
            private void OnEnable() => rotazione = Camera.main.transform.rotation;

            private void OnDisable()
            {
                // Checks for null because the scene camera may already be gone during teardown.
                if (Camera.main != null) Camera.main.transform.rotation = rotazione;
            }
        }
    }
}
