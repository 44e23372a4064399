/*
 * Builds the sushi game's prefab. It creates the hierarchy first: a plate with eight piece
 * positions on a ring, a speed effect, and a sashimi template. Then it adds the components:
 * rotation and radial blur on the plate, the sashimi template on its own layer, a controller with
 * difficulty bands and CPU error thresholds, and two sets of chopsticks. The local Bacchette
 * captures radice and controller, so it is called only after the controller is configured. Each
 * chopstick set is mirrored by the sign of y and linked to its half-screen touch area through a
 * persistent listener.
 */
using CalveNor.TalviDex.Sushi;
using UnityEditor.Events;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Sushi: il piatto ("Piatto") gira in mezzo con otto pezzi sul bordo, a raggio 2; le bacchette di "BacchetteRosse"
        /// pinzano in basso (0, -2), quelle di "BacchetteBlu" in alto (0, 2); "ToccoRosso" e "ToccoBlu" sono le due metà dello
        /// schermo che le fanno pinzare.
        /// </summary>
        private static GameObject Sushi()
        {
            // Layer 8 feeds both the sashimi template's layer and the chopsticks' mask (1 << 8 =
            // 256), so changing this constant keeps the two consistent.
            const int LayerSushi = 8;
            var radice = Frames.CreatePrefab("Sushi");
            var piatto = Oggetto("Piatto", radice.transform);
            var effetto = Oggetto("EffettoVelocita", piatto.transform);
            var posizioni = new Transform[8];
            for (int i = 0; i < 8; i++)
            {
                posizioni[i] = Oggetto("PosizionePezzo" + i, piatto.transform).transform;
                // Angles start at 22.5° and step by 45°, so i = 0 is 22.5° and i = 7 is 337.5°.
                // Pieces at 67.5° and 112.5° straddle the vertical axis instead of sitting on it.
                var angolo = (22.5f + 45f * i) * Mathf.Deg2Rad;
                // The ring has radius 2. For example, i = 0 gives (cos 22.5°, sin 22.5°) · 2 ≈
                // (1.85, 0.77).
                posizioni[i].localPosition = new Vector3(Mathf.Cos(angolo), Mathf.Sin(angolo), 0) * 2f;
            }
            var sashimi = Oggetto("Sashimi", radice.transform);

            // I componenti dopo la gerarchia, come in un prefab
            piatto.AddComponent<SpriteRenderer>().sprite = Immagine("Piatto");
            var rotazione = piatto.AddComponent<Rotazione>();
            // An empty array rather than none: the rotation has no animation events.
            rotazione.eventiAnimazione = new EventoAnimazione[0];
            // The plate spins around Z, the axis facing the camera in this 2D layout.
            Imposta(rotazione, "asseRotazione", Asse.Z);
            var blur = piatto.AddComponent<BlurRadialeSushi>();
            blur.scriptRotazione = rotazione;
            blur.spriteEffettoVelocita = effetto.AddComponent<SpriteRenderer>();
            // The blur thresholds are 10 and 20. The controller's rotation speed, set below, is
            // also 20, equal to the upper threshold.
            blur.rotazioneMinimaPerEffetto = 10f;
            blur.rotazioneMassimaPerEffetto = 20f;
            sashimi.layer = LayerSushi;
            var pezzo = sashimi.AddComponent<Sashimi>();
            pezzo.spriteRenderer = sashimi.AddComponent<SpriteRenderer>();
            pezzo.spriteRenderer.sprite = Immagine("Sashimi");
            pezzo.spriteOnigiri = Immagine("Onigiri");
            // A quarter of the pieces, 0.25, are meant to use the Onigiri sprite.
            pezzo.percentualeOnigiri = 0.25f;
            var collider = sashimi.AddComponent<CircleCollider2D>();
            collider.isTrigger = true;
            collider.radius = 0.25f;
            // The sashimi is kept inactive as a template and handed to the controller as
            // prefabSashimi.
            sashimi.SetActive(false);

            var controller = radice.AddComponent<ControllerSushi>();
            controller.punteggioPerVincere = 5;
            // The three difficulty bands are contiguous: 0–0.3, 0.3–0.7 and 0.7–1.
            controller.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            controller.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            controller.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            controller.differenzaDiPunteggioPerEstremiDifficolta = 2;
            controller.velocitaRotazione = 20f;
            controller.numeroPezziInGioco = 8;
            controller.puntiInMenoPerErrore = 1;
            controller.difficoltaCPU = 0.5f;
            controller.sogliaErroreCPU = new ValoreDifficolta();
            // The CPU error threshold shrinks as difficulty rises: 0.5 on easy, 0.25 on medium,
            // 0.05 on hard.
            Imposta(controller.sogliaErroreCPU, "valoreEasy", 0.5f);
            Imposta(controller.sogliaErroreCPU, "valoreMedium", 0.25f);
            Imposta(controller.sogliaErroreCPU, "valoreHard", 0.05f);
            controller.scriptRotazione = rotazione;
            controller.suoniErrore = new[] { Suono("errore") };
            controller.suoniPreso = new[] { Suono("preso") };
            controller.suoniPresoOnigiri = new[] { Suono("presoOnigiri") };
            controller.suoniChomp = new[] { Suono("chomp") };
            // The controller receives the eight ring positions built above, matching
            // numeroPezziInGioco = 8.
            controller.posizioniInizialiPezzi = posizioni;
            controller.prefabSashimi = sashimi;
            Bacchette(Giocatore.Rosso, "BacchetteRosse", -3.2f, "ToccoRosso");
            controller.giocatoreBlu = Bacchette(Giocatore.Blu, "BacchetteBlu", 3.2f, "ToccoBlu");
            return radice;

            BacchetteSushi Bacchette(Giocatore giocatore, string nome, float y, string nomeTocco)
            {
                var oggetto = Oggetto(nome, radice.transform);
                oggetto.transform.localPosition = new Vector3(0, y, 0);
                // Blue's 180° turn mirrors every local point. For example, PosizioneSushi at local
                // (0, 1.2) lands at y -2.0 for Red (-3.2 + 1.2) and y 2.0 for Blue (3.2 - 1.2),
                // the pinch points at the plate's edge.
                if (y > 0) oggetto.transform.localRotation = Quaternion.Euler(0, 0, 180);
                // This local Punto hides Costruttore.Punto inside Bacchette. It always parents to
                // this chopstick object and sets only the local position.
                Transform Punto(string nomePunto, float x, float yPunto)
                {
                    var punto = Oggetto(nomePunto, oggetto.transform).transform;
                    punto.localPosition = new Vector3(x, yPunto, 0);
                    return punto;
                }
                var bacchette = oggetto.AddComponent<BacchetteSushi>();
                bacchette.controller = controller;
                bacchette.giocatore = giocatore;
                bacchette.velocitaRaccolta = 0.2f;
                bacchette.velocitaRitorno = 0.3f;
                bacchette.tempoPortareAllaBocca = 0.5f;
                bacchette.curvaAnimazioneDanno = AnimationCurve.Linear(0, 0, 1, 1);
                bacchette.coloreSfondo = Color.white;
                bacchette.coloreVisualizzazioneDanno = Color.red;
                // The mask selects the same layer the sashimi template was given above.
                bacchette.layerMaskSushi = 1 << LayerSushi;
                bacchette.raggioCerchioSushi = 0.2f;
                bacchette.visualizzazioneDanno = Punto("Danno", 0, 0).gameObject.AddComponent<SpriteRenderer>();
                bacchette.bocca = Punto("Bocca", 0, -0.5f);
                bacchette.bacchettaDestra = Punto("BacchettaDestra", 0.2f, 0);
                bacchette.bacchettaSinistra = Punto("BacchettaSinistra", -0.2f, 0);
                bacchette.posizioneDestraDaRaggiungere = Punto("PosizioneDestra", 0.1f, 1.2f);
                bacchette.posizioneSinistraDaRaggiungere = Punto("PosizioneSinistra", -0.1f, 1.2f);
                bacchette.posizioneSushi = Punto("PosizioneSushi", 0, 1.2f);

                var tocco = Oggetto(nomeTocco, radice.transform);
                // The touch area sits past the chopsticks, at ±3.75. With its 5.6 × 2.5 box,
                // Blue's covers y 2.5 to 5.0 and Red's covers -5.0 to -2.5.
                tocco.transform.localPosition = new Vector3(0, y > 0 ? 3.75f : -3.75f, 0);
                tocco.AddComponent<BoxCollider2D>().size = new Vector2(5.6f, 2.5f);
                bacchette.triggerTouchable = tocco.AddComponent<Touchable>();
                bacchette.triggerTouchable.giocatore = giocatore;
                // Pressing the Touchable calls the chopsticks' OnPress. The listener is
                // persistent, so it is saved with the prefab.
                UnityEventTools.AddPersistentListener(bacchette.triggerTouchable.OnPress, bacchette.OnPress);
                return bacchette;
            }
        }
    }
}
