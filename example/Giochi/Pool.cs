/*
 * Builds the pool table prefab: cushions, pockets, the side zones the CPU searches, the touchable
 * table, a diamond of eight coloured balls around the black, and the cue ball. It then fills the
 * ControllerPool fields with those objects. The local helpers Rettangolo and Palla capture radice,
 * so every piece is parented to the root. The controller is added before the pockets so each
 * BucaBiliardo can receive it, and the ball lists are filled before they are copied into the
 * controller. UrtoPalla resolves ball contacts by hand: equal masses exchange velocity along the
 * contact normal, and a ball hitting a cushion is reflected.
 */
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.Pool;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Ball radius, reused for the collider, for the spacing of the diamond and for the scale
        /// of the potted-ball container.
        /// </summary>
        private const float RaggioPalla = 0.15f;

        /// <summary>
        /// Pool: il tavolo (x ±2.3, y ±4.3) chiuso dalle sponde, sei buche agli angoli e a metà dei lati lunghi ("BucaAltoSinistra",
        /// "BucaCentroDestra"...), lungo ogni lato lungo le tre zone verso le buche che la CPU cerca (TriggerTop, TriggerCenter,
        /// TriggerBot); il "Tavolo" toccabile; la "PallaBianca" al suo posto in basso e in alto il rombo di 4 rosse ("PallaRossa1"..),
        /// 4 blu ("PallaBlu1"..) e la "PallaNera" al centro; le palle colate vanno in fila sotto il tavolo.
        /// </summary>
        private static GameObject Pool()
        {
            var radice = Frames.CreatePrefab("Pool");
            // Places a point under the root with a box collider of the given size; trigger false
            // makes a solid cushion, true makes a sensing zone.
            GameObject Rettangolo(string nome, float x, float y, float larghezza, float altezza, bool trigger)
            {
                var rettangolo = Punto(nome, radice.transform, x, y).gameObject;
                var box = rettangolo.AddComponent<BoxCollider2D>();
                box.size = new Vector2(larghezza, altezza);
                box.isTrigger = trigger;
                return rettangolo;
            }
            // Must exist before the pocket loop, which hands this same controller to every
            // BucaBiliardo.
            var pool = radice.AddComponent<ControllerPool>();

            // Cushions are 0.3 thick and centred at ±2.45 and ±4.45, so their inner faces sit
            // exactly on the table edge: 2.45 - 0.15 = 2.3 and 4.45 - 0.15 = 4.3. The 9.2 and 5.2
            // lengths overlap at the corners, so the edge has no gaps.
            foreach (var (nome, x, y, larghezza, altezza) in new[] { ("SpondaSinistra", -2.45f, 0f, 0.3f, 9.2f),
                ("SpondaDestra", 2.45f, 0f, 0.3f, 9.2f), ("SpondaAlta", 0f, 4.45f, 5.2f, 0.3f), ("SpondaBassa", 0f, -4.45f, 5.2f, 0.3f) })
                Rettangolo(nome, x, y, larghezza, altezza, false).AddComponent<SpriteRenderer>().color = new Color(0.4f, 0.25f, 0.1f);
            // Three rows times two sides gives six pockets, named from row then side, e.g. "Buca"
            // + "Alto" + "Sinistra". Each pocket is a trigger of radius 0.3 centred on the table
            // edge.
            foreach (var (riga, y) in new[] { ("Alto", 4.3f), ("Centro", 0f), ("Basso", -4.3f) })
                foreach (var (lato, x) in new[] { ("Sinistra", -2.3f), ("Destra", 2.3f) })
                {
                    var buca = Punto("Buca" + riga + lato, radice.transform, x, y).gameObject;
                    var bordo = buca.AddComponent<CircleCollider2D>();
                    bordo.radius = 0.3f;
                    bordo.isTrigger = true;
                    buca.AddComponent<BucaBiliardo>().controllerPool = pool;
                }
            // Each long side gets three 2.86-long triggers centred at y 2.87, 0 and -2.87.
            // Together they span -4.3..4.3 with no gaps; for example, the top one covers 2.87 ±
            // 1.43, which is 1.44..4.3. They are on layer 8, the only layer in
            // layerMaskTraiettoria.
            foreach (var x in new[] { -2.45f, 2.45f })
                foreach (var (nome, y) in new[] { ("TriggerTop", 2.87f), ("TriggerCenter", 0f), ("TriggerBot", -2.87f) })
                    Rettangolo(nome, x, y, 0.3f, 2.86f, true).layer = 8;

            // A trigger covering the whole table, so it can take touches without stopping the
            // balls.
            var tavolo = Rettangolo("Tavolo", 0, 0, 5.2f, 9.2f, true);
            var input = tavolo.AddComponent<InputManager>();
            input.touchable = tavolo.AddComponent<Touchable>();

            // Gravity is zero so a ball only moves when it is hit, and drag 0.15 brings it to
            // rest. Every ball except the cue ball also gets a tagged child sensor of radius 0.05
            // with BigliaPool; the cue ball returns before that step.
            Rigidbody2D Palla(string nome, float x, float y, Color colore, TipoPallaBiliardo tipo)
            {
                var palla = Punto(nome, radice.transform, x, y).gameObject;
                palla.AddComponent<CircleCollider2D>().radius = RaggioPalla;
                palla.AddComponent<SpriteRenderer>().color = colore;
                palla.AddComponent<TagPallaBiliardo>().tipoPalla = tipo;
                palla.AddComponent<UrtoPalla>();
                var corpo = palla.AddComponent<Rigidbody2D>();
                corpo.gravityScale = 0;
                corpo.drag = 0.15f;
                if (tipo == TipoPallaBiliardo.BIANCA) return corpo;
                var sensore = Oggetto("Collider_Biglia", palla.transform);
                sensore.tag = "Collider_Biglia";
                var cerchio = sensore.AddComponent<CircleCollider2D>();
                cerchio.radius = 0.05f;
                cerchio.isTrigger = true;
                sensore.AddComponent<BigliaPool>();
                return corpo;
            }
            // Il rombo: la punta verso la bianca, la nera al centro
            var rosse = new List<Rigidbody2D>();
            var blu = new List<Rigidbody2D>();
            Rigidbody2D nera = null;
            // Centre-to-centre spacing: a diameter of 0.3 plus a gap of 0.08 gives 0.38.
            float passo = 2 * RaggioPalla + 0.08f;
            // Rows 0..4 hold 3 - |fila - 2| balls, which is 1, 2, 3, 2, 1, so nine in all, and n
            // counts them in order. Rows are passo * 0.866 (about 0.33) apart, so the single-ball
            // tip at y 1.5 faces the cue ball.
            for (int fila = 0, n = 0; fila < 5; fila++)
                for (int i = 0, palle = 3 - System.Math.Abs(fila - 2); i < palle; i++, n++)
                {
                    // Centres each row on x = 0; with three balls, i = 0, 1, 2 gives -0.38, 0 and
                    // 0.38.
                    float x = (i - (palle - 1) / 2f) * passo, y = 1.5f + fila * passo * 0.866f;
                    // The middle ball of the three-ball row (n = 4) is the black. The others
                    // alternate by n: n = 0, 2, 6, 8 are red and n = 1, 3, 5, 7 are blue, four of
                    // each. Names are numbered from the list count, e.g. PallaRossa1..4.
                    if (fila == 2 && i == 1) nera = Palla("PallaNera", x, y, Color.black, TipoPallaBiliardo.NERA);
                    else if (n % 2 == 0) rosse.Add(Palla("PallaRossa" + (rosse.Count + 1), x, y, Color.red, TipoPallaBiliardo.ROSSA));
                    else blu.Add(Palla("PallaBlu" + (blu.Count + 1), x, y, Color.blue, TipoPallaBiliardo.BLU));
                }
            // nera is never null here, because the loop always reaches fila 2, i 1.
            var otto = nera.gameObject.AddComponent<PallaOtto>();
            otto.myRigidbody = nera;
            otto.scritta = Oggetto("Scritta8", nera.transform).transform;
            // Starts at (0, -2.5), the same point later stored as posizioneBiancaIniziale.
            var bianca = Palla("PallaBianca", 0, -2.5f, Color.white, TipoPallaBiliardo.BIANCA);
            var biancaScript = bianca.gameObject.AddComponent<PallaBiliardoBianca>();
            biancaScript.myRigidbody = bianca;
            biancaScript.controllerLivello = pool;
            biancaScript.sogliaVelocita = 0.1f;
            var indicatore = Oggetto("IndicatorePallaFerma", bianca.transform);
            var segno = indicatore.AddComponent<MarkerPool>();
            segno.sprite = indicatore.AddComponent<SpriteRenderer>();

            pool.punteggioPerVincere = 99; // la partita la decide la nera, non i punti
            pool.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            pool.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            pool.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            pool.differenzaDiPunteggioPerEstremiDifficolta = 2;
            pool.telecamera = Camera.main;
            pool.suonoPallaInBuca = Suono("pallaInBuca");
            pool.fischio = Oggetto("Fischio", radice.transform).AddComponent<AudioSource>();
            pool.sogliaFermo = 4;
            pool.potenzaLancio = 1;
            pool.potenzaMassima = 6;
            pool.velocitaMassimaPerEntrareInBuca = 4.5f;
            // Only layer 8 is included: the CPU trigger zones along the long sides.
            pool.layerMaskTraiettoria = 1 << 8;
            pool.posizioneBiancaIniziale = Punto("PosizioneBiancaIniziale", radice.transform, 0, -2.5f);
            // Placed just outside the bottom cushion, whose outer face is at -4.6, and scaled to
            // one ball diameter (0.3).
            pool.containerPalline = Punto("PallineColate", radice.transform, -2.1f, -4.85f);
            pool.containerPalline.localScale = new Vector3(2 * RaggioPalla, 2 * RaggioPalla, 1);
            // Le blu per prime: la CPU cerca tra le sue palle prima che tra le rosse
            pool.listaPalle = blu.Concat(rosse).Append(nera).Append(bianca).ToArray();
            // listaPalle holds ten bodies: blue at 0-3, red at 4-7, the black at 8 and the cue
            // ball at 9.
            pool.listaPalleBlu = blu.ToArray();
            pool.pallaBianca = bianca.transform;
            pool.pallaBiancaRigidbody = bianca;
            pool.pallaBiancaScript = biancaScript;
            pool.pallaNera = nera.transform;
            pool.indicatorePallaFerma = indicatore.transform;
            pool.gamePad = input;
            pool.powerBar = Oggetto("BarraColpo", radice.transform).AddComponent<PowerBar>();
            pool.powerBar.controllerPool = pool;
            pool.powerBar.touchable = input.touchable;
            // The rules object gets the same marker that sits on the cue ball.
            Oggetto("Regole", radice.transform).AddComponent<GestorePoolMode>().MarkerCorrente = segno;

            // La freccia di colpo: il terzo figlio segue la palla e porta la linea della traiettoria
            var freccia = Oggetto("Freccia", radice.transform);
            // Punta and Coda have to be created before Mira, so that Mira becomes the third child
            // of the arrow.
            pool.freccia = freccia.AddComponent<LineRenderer>();
            Oggetto("Punta", freccia.transform);
            Oggetto("Coda", freccia.transform);
            pool.traiettoria = Oggetto("Traiettoria", Oggetto("Mira", freccia.transform).transform).AddComponent<LineRenderer>();
            pool.resultPanel = Oggetto("PannelloRisultato", radice.transform);
            pool.reazioneFallo = Oggetto("ReazioneFallo", radice.transform);
            pool.reazionePunto = Oggetto("ReazionePunto", radice.transform);
            // Both reaction objects start hidden.
            pool.reazioneFallo.SetActive(false);
            pool.reazionePunto.SetActive(false);
            return radice;
        }
    }

    /// <summary>
    /// Gli urti che in Unity darebbe il motore fisico: due palle (masse uguali, urto elastico) si scambiano la velocità lungo
    /// la normale del contatto; su una sponda la velocità si riflette
    /// </summary>
    public class UrtoPalla : MonoBehaviour
    {
        /// <summary>
        /// Closing speed along the contact normal: the relative velocity (just the ball's own
        /// velocity against a cushion with no body) dotted with the normal. Example: the ball at
        /// (2,0), the other at rest, normal (-1,0) gives -2; the ball becomes (0,0) and the other
        /// (2,0). Both balls receive the event. After the first one resolves it, the relative speed
        /// along the normal flips to +2, so the second returns early and the exchange happens once.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D urto)
        {
            var corpo = GetComponent<Rigidbody2D>();
            var altro = urto.collider.attachedRigidbody;
            var normale = urto.contacts[0].normal;
            var avvicinamento = Vector2.Dot(corpo.velocity - (altro != null ? altro.velocity : Vector2.zero), normale);
            if (avvicinamento >= 0) return;
            // Cushions have no Rigidbody2D, so the ball's velocity is mirrored about the normal.
            if (altro == null)
            {
                corpo.velocity = Vector2.Reflect(corpo.velocity, normale);
                return;
            }
            corpo.velocity -= normale * avvicinamento;
            altro.velocity += normale * avvicinamento;
        }

        /// <summary>
        /// Runs the same resolution while contact lasts, so balls still pressing together are
        /// pushed apart again.
        /// </summary>
        private void OnCollisionStay2D(Collision2D urto) => OnCollisionEnter2D(urto);
    }
}
