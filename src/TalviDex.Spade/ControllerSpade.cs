/*
 * Runs the sword level. Each player has one free sword at its spawn, which a finger in that
 * player's half of the screen grabs, drags and throws on release. Lancia gives a thrown sword a
 * fixed velocity, destroys it after three seconds and records it as that side's thrown sword. It
 * then calls CreaSpada, which spawns the new current sword. When the CPU plays blue, the blue half
 * ignores touches and CPU_Spada takes that sword instead. A target hit scores for the other player
 * and shakes the camera around the position saved in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static FluffyUnderware.DevTools.Extensions.TransformExtensions;

namespace CalveNor.TalviDex.Spade
{
    public class ControllerSpade : ControllerLivello
    {
        [Header("Facile [ 2,2 | 3,2 ] / Medio [ 1,2 | 2,2 ] / Difficile [ 1,00 | 2,00 ]")]
        public Vector2 intervalloSogliaPrimaDiLanciareCPUEasy;
        /// <summary>
        /// PrendiSogliaPrimaDiLanciare does not read this interval; only the easy and hard
        /// intervals are interpolated.
        /// </summary>
        public Vector2 intervalloSogliaPrimaDiLanciareCPUMedium;
        public Vector2 intervalloSogliaPrimaDiLanciareCPUHard;

        [Space]
        public GameObject containerSpade;

        [ReadOnly]
        public Spada spadaRossa;

        private GameObject spadaRossaObj;

        [ReadOnly]
        public Spada spadaBlu;

        private GameObject spadaBluObj;

        /// <summary>
        /// Finger ids of the touches that grabbed each sword, set in OnKeep.
        /// </summary>
        public int toccoRossoAttivo;
        public int toccoBluAttivo;

        public GameObject telecamera;

        public GameObject prefabSpadaRossa;
        public GameObject prefabSpadaBlu;

        /// <summary>
        /// The last sword each side threw. CPU_Spada reads the red one to move toward it.
        /// </summary>
        [HideInInspector]
        public Spada spadaLanciataRossa;

        [HideInInspector]
        public Spada spadaLanciataBlu;

        /// <summary>
        /// True while that side's current sword is held. CreaSpada clears it for each new sword,
        /// and OnKeep refuses a grab while it is set.
        /// </summary>
        public bool spadaRossaPresa = false;
        public bool spadaBluPresa = false;

        public AudioClip[] suoniSwish;
        public AudioClip[] suoniClang;
        public AudioClip suonoBersaglio;

        public CPU_Spada scriptCPU;

        [Header("Spada")]
        public float tempoMassimoPresaSpada;
        [ReadOnly] public Tocco tocco;
        [ReadOnly] public bool primoIncontro, isBreaking;
        [ReadOnly] public int nTocchi;
        [ReadOnly] public float primaPressioneSpada;
        [ReadOnly] public List<GameObject> pezziSparsi = new List<GameObject>();

        /// <summary>
        /// La velocità di una spada lanciata, in unità al secondo
        /// </summary>
        private const float VELOCITA_SPADA_LANCIATA = 12f;

        public float PrendiSogliaPrimaDiLanciare()
        {
            // Interpolates from easy to hard by difficoltaCalcolata, which Vector2.Lerp clamps to
            // the 0–1 range, and keeps only x. For example, easy x 2 and hard x 1 at 0.5 give a
            // threshold of 1.5 seconds.
            return Vector2.Lerp(new Vector2(intervalloSogliaPrimaDiLanciareCPUEasy.x, intervalloSogliaPrimaDiLanciareCPUEasy.y), new Vector2(intervalloSogliaPrimaDiLanciareCPUHard.x, intervalloSogliaPrimaDiLanciareCPUHard.y), difficoltaCalcolata).x;
        }

        private Vector3 posizioneInizialeTelecamera;

        public override void Start()
        {
            // Saved before any shake so that Scuoti always returns the camera to this position.
            posizioneInizialeTelecamera = telecamera.transform.position;
            // Both current swords exist before base.Start runs and before the CPU hand is placed
            // on the blue spawn.
            CreaSpada(prefabSpadaRossa.GetComponent<Spada>().giocatore);
            CreaSpada(prefabSpadaBlu.GetComponent<Spada>().giocatore);
            base.Start();
            if (CPU) scriptCPU.Inizializza();
        }

        public void CreaSpada(Giocatore giocatore)
        {
            // Una spada nuova al suo posto, libera
            GameObject spadaObj = Instantiate(giocatore.id == 1 ? prefabSpadaRossa : prefabSpadaBlu, containerSpade.transform);
            Spada spada = spadaObj.GetComponent<Spada>();
            spada.controllerSpade = this;
            spada.Inizializza();
            spadaObj.SetActive(true);
            // Id 1 is red, and any other id fills the blue fields.
            if (giocatore.id == 1)
            {
                spadaRossaObj = spadaObj;
                spadaRossa = spada;
                spadaRossaPresa = false;
            }
            else
            {
                spadaBluObj = spadaObj;
                spadaBlu = spada;
                spadaBluPresa = false;
            }
        }

        public void OnKeep(Tocco tocco)
        {
            if (!canTap) return;
            Vector3 punto = tocco.pointOnClipPlane;
            // The lower half, with y below zero, belongs to red, and the upper half to blue.
            bool metaRossa = punto.y < 0;
            // Il dito che tiene una spada la porta con sé finché resta nella metà del suo giocatore
            foreach (Spada spada in new[] { spadaRossa, spadaBlu })
            {
                if (!spada.giocatore.attivo || spada.giocatore.tocco != tocco) continue;
                if (metaRossa == (spada.giocatore.id == 1)) spada.transform.position = new Vector3(punto.x, punto.y, spada.transform.position.z);
                // Returning on a match means a finger already holding a sword never also grabs the
                // free one, even when it is outside its half.
                return;
            }

            // Un dito sulla spada libera della sua metà la prende (quella del Blu, contro la CPU, è della CPU)
            Spada libera = metaRossa ? spadaRossa : spadaBlu;
            // A touch 1.2 units from the free sword does nothing, since a grab needs the touch
            // within one unit.
            if ((metaRossa ? spadaRossaPresa : spadaBluPresa) || (!metaRossa && CPU) || Vector2.Distance(punto, libera.transform.position) > 1f) return;
            if (metaRossa)
            {
                spadaRossaPresa = true;
                toccoRossoAttivo = tocco.fingerId;
            }
            else
            {
                spadaBluPresa = true;
                toccoBluAttivo = tocco.fingerId;
            }
            // Binding the touch to the player lets the loop above and SpadaLanciata find this
            // sword from that touch later.
            libera.giocatore.tocco = tocco;
            libera.giocatore.Premi();
        }

        public void BersaglioColpito(Giocatore bersaglioColpito, Transform bersaglio)
        {
            // Il punto va all'avversario del giocatore del bersaglio, finché la partita è in gioco
            if (!canTap) return;
            AudioSource.PlayClipAtPoint(suonoBersaglio, bersaglio.position);
            ScuotiCamera();
            // A hit on player 1's target scores for Blu, and a hit on any other target scores for
            // Rosso.
            AumentaPunteggioGiocatore(bersaglioColpito.id == 1 ? global::Giocatore.Blu : global::Giocatore.Rosso);
        }

        public void ScuotiCamera(float tempoTotale = 0.2f)
        {
            StartCoroutine(Scuoti(tempoTotale));
        }

        public void SpadaLanciata()
        {
            // Al rilascio di un dito (OnRelease del Touchable) la spada che teneva vola nella direzione in cui l'ha trascinata
            foreach (Spada spada in new[] { spadaRossa, spadaBlu })
            {
                // Only a held sword whose touch has ended is thrown, along the drag from the
                // touch's start position to its current position. For example, a drag from (0,-3)
                // to (0.5,-1) throws up and slightly right.
                if (spada.giocatore.attivo && spada.giocatore.tocco.fase == TouchPhase.Ended)
                    Lancia(spada, spada.giocatore.tocco.posizione - spada.giocatore.tocco.posizioneIniziale);
            }
        }

        public void LanciaSpadaRossa()
        {
            Lancia(spadaRossa, Vector2.up);
        }

        /// <summary>
        /// La spada lasciata vola nella direzione data e il suo giocatore ne ha una nuova
        /// </summary>
        public void Lancia(Spada spada, Vector2 direzione)
        {
            spada.giocatore.Rilascia();
            // Normalizing gives every throw the same speed of 12 units per second, while a zero
            // drag gives zero velocity.
            spada.GetComponent<Rigidbody2D>().velocity = direzione.normalized * VELOCITA_SPADA_LANCIATA;
            // The thrown sword is removed after 3 seconds whether or not it hit anything.
            Destroy(spada.gameObject, 3f);
            if (spada.giocatore.id == 1) spadaLanciataRossa = spada;
            else spadaLanciataBlu = spada;
            suoniSwish.Play();
            // CreaSpada overwrites spadaRossa or spadaBlu and clears the held flag. After that the
            // thrown sword is reachable only through spadaLanciataRossa or spadaLanciataBlu.
            CreaSpada(spada.giocatore);
        }

        /// <summary>
        /// Le spade in mano tornano libere
        /// </summary>
        public void DisattivaSpade()
        {
            spadaRossa.giocatore.Rilascia();
            spadaBlu.giocatore.Rilascia();
            // Clearing both flags lets either free sword be grabbed again.
            spadaRossaPresa = spadaBluPresa = false;
        }

        private IEnumerator Scuoti(float tempoTotale)
        {
            for (float tempo = 0; tempo < tempoTotale; tempo += Time.deltaTime)
            {
                // Each frame the camera jumps to a random point within 0.15 units of its saved
                // position. With the default 0.2 seconds that is about 12 frames at 60 fps, after
                // which it snaps back.
                telecamera.transform.position = posizioneInizialeTelecamera + (Vector3)(Random.insideUnitCircle * 0.15f);
                yield return null;
            }
            telecamera.transform.position = posizioneInizialeTelecamera;
        }
    }
}
