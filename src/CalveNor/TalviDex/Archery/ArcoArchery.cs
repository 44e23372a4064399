/*
 * Runs one player's bow and quiver. Touch callbacks (OnPress, OnKeep, OnRelease) move the central
 * string anchor and build up charge. In CPU mode, Update charges and fires by itself after a
 * cooldown. LanciaFreccia fires the nocked arrow, and that arrow's onCollisioneArco (or the
 * dry-string tween) calls FrecciaConclusa. FrecciaConclusa then runs SpawnaFrecciaCoroutine, which
 * takes an arrow from the quiver list filled by RiempiFaretra. The flags isCaricato,
 * isSpawnandoFreccia and isRiempendoFaretra keep launches, spawns and refills from overlapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Swipe;

namespace CalveNor.TalviDex.Archery
{
    [ExecuteInEditMode]
    public partial class ArcoArchery : MonoBehaviour
    {
        /// <summary>
        /// Sets the quiver's sorting layer ("P2Topmost" for Blu, otherwise "P1Topmost") and the bow
        /// flip in RotazioneGiocatore. Only Rosso launches record metriFreccia.
        /// </summary>
        [OnValueChanged("AssegnaSorgenti")]
        [Header("Opzioni giocatore")]
        [SerializeField] public Giocatore giocatore;
        /// <summary>
        /// Multiplied by 10 before it reaches the arrow's LanciaFreccia, so 1 gives a speed
        /// argument of 10.
        /// </summary>
        public float velocitaThrow = 1;
        public float velocitaLerpRotazione = 1;
        /// <summary>
        /// Lerp factor for dragging the anchor is sensibilitaInclinazione*10*deltaTime; with 1 at
        /// 60 fps the anchor covers about 17% of the gap per frame.
        /// </summary>
        public float sensibilitaInclinazione = 1;
        public float velocitaRitornoInclinazione = 1;
        public float lerpRotazione = 5f;
        public Transform arco;
        public Transform centro;
        public Transform posizioneToccoIniziale;
        public float sensibilitaCaricamento = 1f;
        /// <summary>
        /// Charge cap. A launch below half of it takes the dry-string path, and a launch above half
        /// plays the launch sound.
        /// </summary>
        public float tensioneMassimaCorda = 1f;
        public float secondiCooldown = 1f;
        /// <summary>
        /// Number of arrows RiempiFaretraCoroutine places in the quiver.
        /// </summary>
        public int munizioni = 3; //gettoni per frecce
        /// <summary>
        /// Copied into timerCooldownCPU on every CPU launch; Update will not charge again until the
        /// timer reaches zero.
        /// </summary>
        public float tempoCooldownCPU = 3; //per dargli delay

        [Header("Opzioni assets")]
        [SerializeField] public ControllerArchery controller;
        public LineRenderer corda;
        public GameObject frecciaFaretraPrefab;
        public Transform ancoraCordaSinistra;
        public Transform ancoraCordaDestra;
        public Transform ancoraCordaCentrale;
        public SpriteRenderer spriteSinistro;
        public SpriteRenderer spriteDestro;
        public Transform inclinazioneMinima;
        public Transform inclinazioneMassima;
        public PoolSystem poolFrecce;
        public PoolSystem poolFrecceFaretra;
        public Transform containerFrecceFaretra;
        public SpriteRenderer faretra;
        public Touchable triggerTouchable;

        [Header("Opzioni spawn frecce")]
        public Transform posizionePrimaFreccia;
        public Transform posizioneUltimaFreccia;

        [Header("Opzioni effetti")]
        [SerializeField] public AudioClip[] suonoFrecciaLanciata;
        [SerializeField] public AudioClip suonoCordaVuota;

        [Header("Opzioni debug")]
        [Range(-1f, 1f)][SerializeField] public float inclinazione;
        /// <summary>
        /// Clamped to 0..tensioneMassimaCorda by OnKeep. The CPU path adds without clamping and
        /// fires once it reaches the cap.
        /// </summary>
        [Range(0f, 1f)][SerializeField] public float caricamento;
        [SerializeField] public FrecciaArchery frecciaIncoccata;
        [SerializeField][ButtonInspector] private bool inspector_bottone_55;
        [SerializeField][ButtonInspector] private bool inspector_bottone_51;
        [SerializeField][ButtonInspector] private bool inspector_bottone251;

        /// <summary>
        /// Changed only by ImpostaCPU, and forced false by the early branch of ImpostaGiocatore.
        /// </summary>
        private bool CPU;
        private float coordinataInizialeCordaCentrale;
        private float coordinataInizialeFreccia;
        /// <summary>
        /// True from a launch until SpawnaFrecciaCoroutine nocks a new arrow, so a second
        /// LanciaFreccia in between returns at once.
        /// </summary>
        private bool isCaricato;
        private bool isDitoDown;
        private bool isSpawnandoFreccia;
        private Tween tweenRitornoCorda;
        private float timerCooldownCPU;
        private bool isRiempendoFaretra;
        [SerializeField] private List<GameObject> listaFrecceFaretra = new List<GameObject>();
        /// <summary>
        /// CPU charging only runs while the arrow's local x is at or below this value. Enabling CPU
        /// sets it to 0 and disabling sets it to 20.
        /// </summary>
        private float incertezza;

        void Start()
        {
            // Runs first so that controller and giocatore are final before the rest of Start reads
            // them.
            ImpostaGiocatore();

            // Both pools report to the same handler; if poolFrecce is already initialized, the
            // handler is called directly.
            poolFrecce.callbackInizializzazione.AddListener(PoolInizializzato);
            poolFrecceFaretra.callbackInizializzazione.AddListener(PoolInizializzato);

            if (poolFrecce.GetComponent<PoolSystem>().inizializzato)
                PoolInizializzato();

            faretra.sortingLayerName = giocatore == Giocatore.Blu ? "P2Topmost" : "P1Topmost";
            // Captures the anchor and arrow x before any drag moves them. The quiver refill then
            // nocks the first arrow through its FrecciaConclusa callback.
            try
            {
                triggerTouchable.giocatore = giocatore;
                coordinataInizialeCordaCentrale = ancoraCordaCentrale.localPosition.x;
                coordinataInizialeFreccia = controller.corpoFrecciaPrefab.transform.position.x;
                RiempiFaretra(FrecciaConclusa);
            }
            catch { }
        }

        // Funzione che imposta la modalità CPU
        public void ImpostaCPU()
        {
            // Toggles CPU mode.
            if (!CPU)
            {
                incertezza = 0;
                CPU = true;
            }
            else
            {
                incertezza = 20;
                CPU = false;
            }
        }

        // Funzione richiamata quando il pool è stato inizializzato
        public void PoolInizializzato()
        {
            // In CPU mode a pool becoming ready while no shot is in flight triggers a refill. A
            // spawn still pending with no cooldown left is completed through FrecciaConclusa.
            if (CPU && !isCaricato)
            {
                RiempiFaretra();
            }
            if (timerCooldownCPU <= 0 && isSpawnandoFreccia)
                FrecciaConclusa();
        }

        // Funzione per svuotare la faretra delle frecce
        public void SvuotaFaretra()
        {
            // Walks children from last to first, so if recycling detaches a child, the indices
            // still to visit stay valid.
            for (int i = containerFrecceFaretra.transform.childCount - 1; i >= 0; i--)
            {
                GameObject freccia = containerFrecceFaretra.GetChild(i).gameObject;
                poolFrecceFaretra.Ricicla(freccia);
            }
            listaFrecceFaretra.Clear();

            // Clears the guard so that the FrecciaConclusa call below can start a spawn.
            isSpawnandoFreccia = false;
            FrecciaConclusa();
        }

        // Funzione richiamata quando la faretra deve venire riempita delle frecce
        public void RiempiFaretra(Action callback = null)
        {
            // When no earlier fill is running, the spawn started inside SvuotaFaretra finds an
            // empty list with isRiempendoFaretra still false. For a human player it ends without
            // nocking, and the fill's callback nocks the arrow instead.
            SvuotaFaretra();
            StartCoroutine(RiempiFaretraCoroutine(callback));
        }

        // Funzione per riempire la faretra
        private IEnumerator RiempiFaretraCoroutine(Action callback = null)
        {
            isRiempendoFaretra = true;
            float delay = 0f;
            // The first arrow appears with no delay; each later one follows 0.1 s after the
            // previous one. Every placement first waits while the pool reports active objects.
            for (int i = 0; i < munizioni; i++)
            {
                while (poolFrecceFaretra.GetNumeroOggettiAttivi() > 0)
                    yield return null;

                // Steps half the first-to-last distance per arrow, away from the last position.
                // With the first at x=0 and the last at x=-2, arrows land at x=0, 1 and 2.
                Vector3 posizione = posizionePrimaFreccia.position + (posizionePrimaFreccia.position - posizioneUltimaFreccia.position) / 2 * i;
                Quaternion rotazione = controller.corpoFrecciaPrefab.transform.rotation;
                listaFrecceFaretra.Add(CreaFrecciaFaretra(posizione, rotazione));
                yield return new WaitForSeconds(delay);
                delay = 0.1f;
            }

            while (poolFrecceFaretra.GetNumeroOggettiAttivi() > 0)
                yield return null;

            isRiempendoFaretra = false;
            // The callback fires only after the final pool wait.
            callback?.Invoke();
        }

        // Funzione per creare una freccia nella faretra
        private GameObject CreaFrecciaFaretra(Vector3 posizione, Quaternion rotazione)
        {
            GameObject freccia = poolFrecceFaretra.GetItemDisponibile();
            // Cleared so a reused quiver object carries no earlier collision callback.
            if (freccia.TryGetComponent(out FrecciaArchery frecciaField))
                frecciaField.onCollisioneArco = null;

            freccia.transform.SetParent(containerFrecceFaretra);
            freccia.transform.position = posizione;
            freccia.transform.rotation = rotazione;

            // Static keeps physics from moving the arrow out of the quiver.
            if (freccia.TryGetComponent(out Rigidbody2D rigidbody2D))
                rigidbody2D.bodyType = RigidbodyType2D.Static;

            return freccia;
        }

        void Update()
        {
            // Either flag halts all per-frame CPU logic and drag tracking.
            if (existException || existPause)
                return;
            if (CPU)
            {
                if (frecciaIncoccata != null)
                {
                    inclinazione = frecciaIncoccata.transform.localPosition.x;
                    if (controller != null && controller.isIncoccata && timerCooldownCPU <= 0)
                    {
                        // Charge grows by sensibilitaCaricamento*10 per second; at 1 and 60 fps it
                        // gains about 0.167 per frame, reaching a cap of 1 in six frames. The next
                        // qualifying frame then fires.
                        if (frecciaIncoccata.transform.localPosition.x <= incertezza && caricamento < tensioneMassimaCorda)
                            caricamento += sensibilitaCaricamento * 10 * Time.deltaTime;
                        else if (caricamento >= tensioneMassimaCorda)
                            LanciaFreccia();
                    }
                }
                // Overrides the value just read from the arrow, moving it 1*deltaTime of the way
                // toward 0 each frame.
                inclinazione = Mathf.Lerp(inclinazione, 0, 1 * Time.deltaTime);
                if(timerCooldownCPU > 0)
                timerCooldownCPU -= Time.deltaTime;
            }
            else if (isDitoDown)
            {
                // While held, the anchor sits one world unit above the pointer.
                Vector3 coordinate = ConvertScreenToWorldPosition(Input.mousePosition);
                ancoraCordaCentrale.transform.position = coordinate + Vector3.up;
            }
        }

        // Funzione richiamata quando la freccia è stata lanciata
        public void FrecciaConclusa()
        {
            caricamento = 0;
            corda.widthMultiplier = 0.5f;
            SpawnaFreccia();
        }

        // Funzione per ruotare il giocatore con l'arco
        private Quaternion RotazioneGiocatore(Giocatore giocatore)
        {
            // Rosso keeps the base rotation; any other player is turned a further -180°.
            Quaternion degree = Quaternion.Euler(0, 0, giocatore == Giocatore.Rosso ? 0 : -180);
            return controller.arcoBase.transform.rotation * degree;
        }

        // Funzione per eseguire le azioni per ogni frame
        private void LateUpdate()
        {
            if (frecciaIncoccata != null)
            {
                // Points the base's right axis from the string toward the arrow tip, with z zeroed
                // to stay in the 2D plane. With lerpRotazione 5 at 60 fps the factor is about 0.83
                // per frame.
                Vector3 direzioneArco = frecciaIncoccata.puntaFrecciaPrefab.position - corda.transform.position;
                direzioneArco.z = 0;
                controller.arcoBase.transform.right = Vector3.Lerp(controller.arcoBase.transform.right, direzioneArco, lerpRotazione*10 * Time.deltaTime);

                // The visible bow copies the base rotation plus the player's flip.
                Quaternion nuovaRotazione = RotazioneGiocatore(giocatore);
                controller.arco.transform.rotation = nuovaRotazione;
            }
        }

        // Funzione richiamata quando si preme lo schermo
        public void OnPress(Tocco tocco)
        {
            if (CPU)
                return;

            isDitoDown = true;
            var coordinate = ConvertScreenToWorldPosition(Input.mousePosition);
            // The anchor is not moved when the conversion returns Vector3.zero.
            if (coordinate != Vector3.zero)
                ancoraCordaCentrale.transform.position = coordinate + Vector3.up;
        }

        // Funzione richiamata ogni frame in cui l'utente tiene il dito premuto sullo schermo
        public void OnKeep(Tocco tocco)
        {
            if (CPU)
                return;

            // On the first held frame with low left priority, only the sprite priorities are
            // swapped and the method returns, so that frame adds no charge.
            if (spriteSinistro.rendererPriority < 10)
            {
                spriteSinistro.rendererPriority = 99;
                spriteDestro.rendererPriority = 98;
                swipeControls.rendererPriority = 98;
                swipeControls.UpdateFunzioniTocco2();
                return;
            }

            Vector3 coordinate = ConvertScreenToWorldPosition(Input.mousePosition);
            // The anchor only follows the pointer while the string is below
            // posizioneMassimaEsclusione.
            if (coordinate != Vector3.zero && corda.transform.position.y < controller.posizioneMassimaEsclusione.position.y)
            {
                Vector3 minimo = ConvertScreenToWorldPosition(inclinazioneMinima.position);
                Vector3 massimo = ConvertScreenToWorldPosition(inclinazioneMassima.position);
                ancoraCordaCentrale.transform.position = Vector3.Lerp(ancoraCordaCentrale.transform.position, coordinate + Vector3.up, sensibilitaInclinazione*10 * Time.deltaTime);
                ancoraCordaCentrale.localPosition = new Vector3(Mathf.Clamp(ancoraCordaCentrale.localPosition.x, minimo.x, massimo.x), ancoraCordaCentrale.localPosition.y, 0);
                // The sprite on the anchor's side goes on top; at exactly x=0 both sprites get
                // priority 0.
                if (ancoraCordaCentrale.localPosition.x < 0)
                    spriteSinistro.rendererPriority = 99;
                else
                    spriteSinistro.rendererPriority = 0;
                if (ancoraCordaCentrale.localPosition.x > 0)
                    spriteDestro.rendererPriority = 99;
                else
                    spriteDestro.rendererPriority = 0;
            }

            // The charge rate scales with perc: x when x≥0, 1+x when x<0. So x=0.3 gives 0.3,
            // x=-0.3 gives 0.7 and x=0 adds nothing.
            inclinazione = ancoraCordaCentrale.localPosition.x;
            float perc = inclinazione;
            if (perc < 0)
                perc = 1 + inclinazione;
            caricamento = Mathf.Clamp(caricamento + (sensibilitaCaricamento * 10 * (perc) * Time.deltaTime), 0, tensioneMassimaCorda);
        }

        // Funzione richiamata quando l'utente rilascia la pressione dello schermo
        public void OnRelease(Tocco tocco)
        {
            if (!CPU)
            {
                isDitoDown = false;
                // With existException set, or with windows open for Rosso, the release is handed
                // to ReleaseAspetta instead of firing now.
                if (existException || (finestreAperte != 0 && giocatore == Giocatore.Rosso))
                {
                    StartCoroutine(ReleaseAspetta(tocco));
                    return;
                }

                LasciaTouchable();
                LanciaFreccia();

                // Cancels the swipe tween and restores the right-over-left sprite order after the
                // shot.
                LeanTween.cancel(SistemaBase.singletonSistemaArchery.swipeControls.tweenRegolazione.id);
                spriteDestro.rendererPriority = 99;
                spriteSinistro.rendererPriority = 98;
                swipeControls.UpdateFunzioniTocco2();
            }
        }

        // Funzione che lancia la freccia
        public void LanciaFreccia()
        {
            // Blocks double launches, and launches when no arrow is nocked.
            if (isCaricato || (frecciaIncoccata == null))
                return;

            LasciaTouchable();

            controller.isIncoccata = false;
            isCaricato = true;
            if (CPU)
                timerCooldownCPU = tempoCooldownCPU;

            // Drops a dry-string tween still pending from the previous shot.
            if (tweenRitornoCorda != null)
                LeanTween.cancel(tweenRitornoCorda.id);
            tweenRitornoCorda = null;

            // With a cap of 1: a charge of 0.3 takes the dry path; 0.5 plays no sound and snaps
            // the anchor left; 0.8 plays the sound and snaps left.
            if (caricamento / tensioneMassimaCorda > 0.5f)
            {
                SoundEffects.FrecciaLanciata();
                if (giocatore == Giocatore.Rosso)
                    SistemaBase.singletonSistemaArchery.metriFreccia = frecciaIncoccata.scagliata.transform.position;
            }

            if (caricamento < tensioneMassimaCorda * 0.5)
            {
                // After the tween, the callback zeroes the charge, returns the anchor's x to its
                // start and nocks the next arrow through FrecciaConclusa.
                tweenRitornoCorda = SoundEffects.CordaVuotaWrapper(0f, 1.2f, 1f, delegate ()
                {
                    caricamento = 0;
                    ancoraCordaCentrale.localPosition = new Vector3(coordinataInizialeCordaCentrale, ancoraCordaCentrale.localPosition.y, ancoraCordaCentrale.localPosition.z);
                    FrecciaConclusa();
                });
            }
            else
            {
                ancoraCordaCentrale.transform.position = ancoraCordaSinistra.transform.position;
            }

            // The arrow's own coroutine receives the charge, velocitaThrow*10 and the inclination.
            StartCoroutine(frecciaIncoccata.LanciaFreccia(caricamento, velocitaThrow * 10, inclinazione));
        }

        // Funzione per spawnare una freccia
        public void SpawnaFreccia()
        {
            // Only one spawn coroutine runs at a time.
            if (!isSpawnandoFreccia)
                StartCoroutine(SpawnaFrecciaCoroutine());
        }

        // Coroutine per spawnare la freccia
        private IEnumerator SpawnaFrecciaCoroutine()
        {
            isSpawnandoFreccia = true;

            // CPU waits until the trail time reaches 0, for at most about 0.7 s, or 0.3 s flat
            // when there is no trail.
            if (CPU && frecciaIncoccata != null)
            {
                if (frecciaIncoccata.gameObject.GetComponentInChildren<TrailRenderer>() != null)
                {
                    float t = 0f;
                    while ((frecciaIncoccata.gameObject.GetComponentInChildren<TrailRenderer>().time > 0f) && (t <= 0.7))
                    {
                        yield return null;
                        t += Time.deltaTime;
                    }
                }
                else
                {
                    yield return new WaitForSeconds(0.3f);
                }
            }

            // During a refill, waits until at least one quiver arrow exists.
            if (isRiempendoFaretra)
            {
                while (listaFrecceFaretra.Count <= 0)
                    yield return null;
            }

            GameObject frecciaInFaretra = listaFrecceFaretra.Count > 0 ? listaFrecceFaretra[0] : null;
            // A human player needs and consumes the front quiver arrow; CPU nocks an arrow even
            // with an empty quiver.
            if (frecciaInFaretra != null || CPU)
            {
                if (!CPU)
                {
                    listaFrecceFaretra.RemoveAt(0);
                    poolFrecceFaretra.Ricicla(frecciaInFaretra);
                }

                Quaternion defaultRotation = controller.corpoFrecciaPrefab.transform.rotation;
                GameObject freccia = poolFrecce.GetItemDisponibile();

                // The pooled arrow takes the placeholder's parent, position and rotation, and the
                // placeholder is hidden.
                freccia.transform.SetParent(controller.corpoFrecciaPrefab.transform.parent);
                controller.corpoFrecciaPrefab.SetActive(false);

                freccia.transform.position = controller.corpoFrecciaPrefab.transform.position;
                freccia.transform.rotation = defaultRotation;

                frecciaIncoccata = freccia.GetComponentInChildren<FrecciaArchery>(true);
                // Closes the loop: this arrow's arc collision calls FrecciaConclusa, which nocks
                // the next arrow.
                frecciaIncoccata.onCollisioneArco = FrecciaConclusa;
                frecciaIncoccata.giocatore = giocatore;

                controller.isIncoccata = true;
                controller.trazeFrecciaController.SetActive(true);

                if (astante != null)
                {
                    astante.transform.SetParent(controller.spritePrefabFrecce[0].transform.parent);
                    astante.transform.position = controller.spritePrefabFrecce[0].transform.position;
                    astante.SpawnaFreccia();
                }

                freccia.SetActive(true);

                // Resets the anchor's x to its starting value; a human player's anchor is also
                // snapped to the left anchor. Clearing isCaricato allows the next launch.
                ancoraCordaCentrale.localPosition = new Vector3(coordinataInizialeCordaCentrale, ancoraCordaCentrale.localPosition.y, ancoraCordaCentrale.localPosition.z);
                if (!CPU)
                    ancoraCordaCentrale.transform.position = ancoraCordaSinistra.transform.position;
                isCaricato = false;

                if (CPU && isRiempendoFaretra && listaFrecceFaretra.Count <= 0)
                    yield return new WaitForSeconds(0.5f);

                // A replacement arrow slides from the last quiver slot toward the first over 0.4
                // s. For CPU it is added to the list only when the slide completes.
                GameObject freccia2 = poolFrecceFaretra.GetItemDisponibile();
                freccia2.transform.SetParent(containerFrecceFaretra);
                freccia2.transform.position = posizioneUltimaFreccia.position;
                freccia2.transform.rotation = defaultRotation;

                LeanTween.moveLocal(freccia2, posizionePrimaFreccia.position, 1 * 0.4f).setEase(LeanTweenType.easeInBounce).setOnComplete(delegate ()
                {
                    if (freccia2.TryGetComponent(out FrecciaArchery frecciaField))
                        frecciaField.onCollisioneArco = null;
                    if (freccia2.TryGetComponent(out Rigidbody2D rigidbody2D))
                        rigidbody2D.bodyType = RigidbodyType2D.Static;
                    if (CPU)
                    {
                        listaFrecceFaretra.Add(freccia2);
                        isSpawnandoFreccia = false;
                    }
                });

                // An empty list starts a refill, whose callback clears the spawn guard.
                if (listaFrecceFaretra.Count <= 0)
                {
                    RiempiFaretra(delegate ()
                    {
                        isSpawnandoFreccia = false;
                    });
                    yield return null;
                }
            }

            // The guard is false whenever the coroutine ends, so a new spawn can start while the
            // slide or refill above is still running.
            if (isSpawnandoFreccia)
                isSpawnandoFreccia = false;
        }

        // Funzione per lasciare il touchable
        public void LasciaTouchable()
        {
            // Does nothing for CPU, exceptions or pause. latoDestro selects the
            // "Touchables2"/"PannelloController2" pair, otherwise
            // "Touchables"/"PannelloController".
            if (CPU || existException || existPause)
                return;

            if (latoDestro)
                GameObject.Find("Touchables2").GetComponent<SchemaArchery>().legacyTouchable = GameObject.Find("PannelloController2").GetComponent<Touchable>();
            else
                GameObject.Find("Touchables").GetComponent<SchemaArchery>().legacyTouchable = GameObject.Find("PannelloController").GetComponent<Touchable>();
        }

        // Funzione per impostare il giocatore
        private void ImpostaGiocatore()
        {
            // If giocatore already matches the side (Blu right, Rosso left), the controller is
            // kept and the player is forced human. Otherwise the right side switches to
            // controller2, giocatore is set to match, and astante is reparented.
            if (giocatore == (latoDestro ? Giocatore.Blu : Giocatore.Rosso))
            {
                controller.primoTouch = true;
                CPU = false;
                return;
            }
            controller = (latoDestro ? controller2 : controller);
            giocatore = (latoDestro ? Giocatore.Blu : Giocatore.Rosso);
            controller.primoTouch = true;

            if (astante != null)
                astante.transform.SetParent((latoDestro ? controller2 : controller).spritePrefabFrecce[0].gameObject.transform.parent);
        }
    }
}
