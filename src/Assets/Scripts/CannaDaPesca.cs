/*
 * Drives one fishing rod and redraws its line curve every frame. A swipe, or for the CPU the hook
 * reaching local height 2.9, casts the hook toward a target through a MoveAmo coroutine. That
 * coroutine is handed LancioQuasiCompletato, which plays the cast sound and then, a quarter second
 * later, the splash, a point popup for the human rod and a fish spawn. Ritira pulls the hook up
 * and draws a new CPU depth threshold. Scossa hides hook and line for the controller's immunity
 * duration, blocks input meanwhile, and tells the hook to turn immune for the same time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;

namespace CalveNor.TalviDex.Fishing
{
    public class CannaDaPesca : MonoBehaviour
    {
        [Header("Variabili")]
        public Giocatore giocatore;

        public bool CPU = false;

        /// <summary>
        /// Redrawn by Ritira between 75% and 95% of the controller's ocean depth y; with y = 10 it
        /// lands between 7.5 and 9.5.
        /// </summary>
        public float sogliaCPU;

        public float potenzaLancio;
        public AnimationCurve curvaAnimazioneLancio;

        public float potenzaRitiro;

        /// <summary>
        /// Both launch and retrieve speeds are divided by 10 before they reach MoveAmo.
        /// </summary>
        public float velocitaLancio;
        public float velocitaRitiro;
        public float velocitaLerpSuonoMulinello;

        [Header("Particelle")]
        public ParticleSystem particellaScossa;
        public AudioClip suonoShock;
        public ControllerFishing controller;
        public CurvaBezier curvaFilo;
        public LineRenderer lineRenderer;

        public Transform amo;
        public Transform bordoSchermo;
        public ParticleSystem particelleSplash;
        public ParticleSystem particelleMulinello;

        public SpriteRenderer spriteAmo;

        public GameObject rete;
        [Header("Audio")]
        public AudioSource audioMulinello;
        public AudioClip[] suonoLancio;
        public AudioClip[] suonoSplash;

        [HideInInspector]
        public bool isLanciando = false;
        bool isShocking = false;
        bool isRitirando = false;

        float timerCPU = 0f;
        /// <summary>
        /// The hook's local position taken in Start; casts start from it and FineScossa puts the
        /// hook back there.
        /// </summary>
        Vector3 posizioneAmoIniziale;

        ParticleSystem.EmissionModule moduloEmissioneParticelleMulinello;

        void Start()
        {
            moduloEmissioneParticelleMulinello = particelleMulinello.emission;

            posizioneAmoIniziale = amo.transform.localPosition;
        }
        public void Punto()
        {
            PopupPunto.GeneraPunto(bordoSchermo.position, 1, false);
        }
        void Update()
        {
            // The line is redrawn before any early return, so it keeps following the hook while
            // reeling in or shocked.
            curvaFilo.Aggiorna();
            curvaFilo.Disegna(lineRenderer);

            if (isRitirando)
                return;

            if (Vector3.Distance(amo.transform.position, posizioneAmoIniziale) > 0.5f)
                audioMulinello.volume = Mathf.Lerp(1f, 0.25f, velocitaLerpSuonoMulinello * Time.deltaTime);

            if (isShocking)
                return;

            if (CPU == true && isLanciando == false && amo.localPosition.y < sogliaCPU)
            {
                timerCPU += Time.deltaTime;
            }
            // The CPU recasts only when it is not already casting and the hook sits at local
            // height 2.9 or above, aiming at the point on the fish route at the right.
            if (CPU == true && isLanciando == false && amo.localPosition.y >= 2.9f)
            {
                Lancia(controller.destinazioneFinePesceDestra.position);
                timerCPU = 0f;
            }
        }
        public void OnSwipe(Tocco tocco)
        {
            // Player input is ignored for CPU rods, and while the rod is shocked or reeling in.
            if (CPU || isShocking || isRitirando)
                return;

            // The touch is turned into a world point at the camera's near clip plane, and that
            // point becomes the cast target.
            Lancia(Camera.main.ScreenToWorldPoint(new Vector3(tocco.posizione.x, tocco.posizione.y, Camera.main.nearClipPlane)));
        }
        public void OnKeep(Tocco tocco)
        {
            if (CPU)
                return;
        }
        public void OnRelease()
        {
            if (CPU)
                return;

            audioMulinello.volume = 0f;
        }
        public void Lancia(Vector3 direzione)
        {
            foreach (Transform child in particelleSplash.transform)
            {
                Destroy(child.gameObject);
            }
            
            // Un nuovo lancio prende il posto di quello ancora in volo
            StopAllCoroutines();
            // The splash still pending from the previous cast is cancelled too, so it cannot fire
            // a second fish spawn.
            CancelInvoke(nameof(LancioCompletato));
            isLanciando = true;

            audioMulinello.volume = 1f;

            StartCoroutine(MoveAmo.Do(amo.gameObject, posizioneAmoIniziale, direzione, curvaAnimazioneLancio, velocitaLancio / 10f, "LanciAmo", LancioQuasiCompletato));
        }
        void LancioQuasiCompletato()
        {
            AudioManager.instance.Play(suonoLancio[Random.Range(0, suonoLancio.Length)]);
            // A 0.25 s gap separates the cast sound from the splash, the point and the fish spawn.
            Invoke("LancioCompletato", 0.25f);
        }
        void LancioCompletato()
        {
            AudioManager.instance.Play(suonoSplash[Random.Range(0, suonoSplash.Length)]);
            particelleSplash.Play();

            if (CPU == false)
                Punto();

            controller.SpawnaPesce();
        }
        public void Ritira(Vector3 posizioneRitiro)
        {
            isLanciando = false;
            isRitirando = true;
            foreach (Transform child in particelleSplash.transform)
            {
                Destroy(child.gameObject);
            }

            sogliaCPU = Random.Range(0.75f * controller.profonditaOceano.y, 0.95f * controller.profonditaOceano.y);

            // Whatever height is passed in, the hook is pulled to y = 7 from where it is now.
            // isRitirando stays true, blocking Update and input, until the MoveAmo callback clears
            // it.
            posizioneRitiro.y = 7f;
            StartCoroutine(MoveAmo.Do(amo.gameObject, amo.transform.position, posizioneRitiro, curvaAnimazioneLancio, velocitaRitiro / 10f, "RitiraAmo", () => isRitirando = false));
        }
        public void Scossa()
        {
            // Further shocks are ignored until FineScossa clears the flag, so repeated contacts
            // cannot restart the timer.
            if (isShocking)
                return;

            isShocking = true;
            particellaScossa.Play();
            AudioManager.instance.Play(suonoShock);
            GetComponent<LineRenderer>().enabled = false;
            // Scaling the hook to zero hides it while its transform stays in place.
            amo.localScale = new Vector3(0f, 0f, 0f);
            isLanciando = false;
            amo.GetComponent<AmoCannaDaPesca>().Scossa();
            // FineScossa runs after the same durataImmunita that the hook uses for its immunity,
            // so the two end together.
            Invoke(nameof(FineScossa), controller.durataImmunita);
        }
        /// <summary>
        /// Passata la scossa l'amo torna alla canna, col suo filo
        /// </summary>
        void FineScossa()
        {
            isShocking = false;
            GetComponent<LineRenderer>().enabled = true;
            amo.localScale = Vector3.one;
            amo.localPosition = posizioneAmoIniziale;
        }
        void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(amo.position, 0.25f);
        }
    }
}
