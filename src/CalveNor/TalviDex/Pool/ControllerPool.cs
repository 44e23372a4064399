using System.Collections;
using UnityEngine;
using TMPro;

namespace CalveNor.TalviDex.Pool
{
    /// <summary>
    /// Runs an eight-ball match on a 2D table: touch and CPU shots, detecting when all balls are
    /// still, scoring pots and fouls, and passing the turn.
    /// </summary>
    public class ControllerPool : ControllerLivello
    {
        public Giocatore turno;     //turno attuale giocatore

        public Transform pallaBianca;   //transform della palla bianca

        public Rigidbody2D[] listaPalle;    //array di tutte le palle rosse
        public Rigidbody2D[] listaPalleBlu; //array di tutte le palle blu
        public Rigidbody2D pallaBiancaRigidbody;    //rigidbody della palla bianca 

        public Camera telecamera;   //riferimento alla tele
        public AudioClip suonoPallaInBuca;  //suono della palla in buca

        public float sogliaFermo;   //dopo quanto la palla si dice ferma
        public Transform indicatorePallaFerma;  //riferimento palla bianca
        public Transform posizioneBiancaIniziale;   //posizione in cui respawna la palla bianca
        public Transform triggerPallaBianca;    //trigger in buca normale

        public int numeroTiri;  //numero di tiri fatti in partita
        public PallaBiliardoBianca pallaBiancaScript;   //riferimento agli script che verificano se la palla bianca è in buca
        public AudioSource fischio; //suono Fischio in buca
        public LayerMask layerMaskTraiettoria;  //filtra quali oggetti intersecare per la traiettoria
        public Transform pallaNera; //transform della palla nera
        public Transform containerPalline;   //container di tutte le palline colate

        public int palleInBucaROSSEnelTurno; //conta le palle colate per verificare se il giocatore continua il turno
        public int palleInBucaBLUnelTurno;

        public bool isFallo;    //dice se è fallo il tiro attuale
        public bool isAzioneFinita; //dice se l'azione è ancora in corso

        //forza di tiro
        public float potenzaLancio;
        public float potenzaMassima;

        public float velocitaMassimaPerEntrareInBuca;   //oltre questa velocità le palle non entrano in buca

        public LineRenderer freccia;    //line renderer di colpo
        public LineRenderer traiettoria;    //line renderer di traiettoria

        public bool isCaricando;    //true mentre si esegue il tap per caricare la potenza di tiro
        public bool isFermo;    //true quando tutte le  palle sono ferme
        bool wasFermo;

        public bool biancaHaColpito;    //viene settato da pallabiliardo bianca quando colpisce una palla per la prima volta

        [ButtonInspector] [SerializeField] private bool inspector_bottone_10;
        float timerFermo;   //timer per verificare se è trascorso il tempo necessario per cambiare turno

        public bool isPunto;    //dice se nel tiro c'è stato un punto
        public bool isGameOver; //la nera è andata in buca: la partita è decisa
        public bool isEndingPartita;    //la fine della partita è in corso
        public bool partitaTerminata;
        public bool giocatoreEsegueMossa;   //un tiro è in corso, fino al cambio del turno
        public bool isEndTutorial;
        public int pots;    //palle colate (le conta la buca)
        public string NomeBottoneHomeTutorial;
        public GameObject resultPanel;  //pannello del risultato a fine partita
        public GameObject reazioneFallo;    //reazione mostrata a un fallo
        public GameObject reazionePunto;    //reazione mostrata a un punto
        public InputManager gamePad;    //il tavolo che riceve il dito
        public PowerBar powerBar;   //barra di colpo
        public GestorePoolMode inizializzazioneRegole;
        /// <summary>
        /// Percent values. Index 2 colours the arrow start; indexes 1 and 0 place keys at their own
        /// value / 100 along the gradient.
        /// </summary>
        [SerializeField] float[] _potenzaTiri = new float[3];   //soglie di potenza (in percento) dei colori della freccia in modalità Tecnico

        public override void Start()
        {
            base.Start();
            
                // Overwrites any inspector value at every Start.
                NomeBottoneHomeTutorial = "CoreButtonHome";

            partitaTerminata = false;
            resultPanel.SetActive(false);
            gamePad.Inizializza(); //Inizializzo i listeners per il dodgePad
            powerBar.Inizializza(); //Inizializzo i listeners per la barra di colpo

            controller.DeactivateLoading();
            this.gameObject.name = "Pool" + UIManagerPool.modalitaPool.ToString();
            InitCaricaCampo();

            // Started once. The loop ends when isEndingPartita is set.
            StartCoroutine(FixedUpdateInputs());

            TutorialHandler tut = TutorialHandler.Instance;
            if (null != tut)
            {
                TutorialHandler.TryHandleCurrent(TutorialHandler.Mode.Standard);
            }
        }

        public override void Inizializza()
        {
            base.Inizializza();
            //inizializza le regole
            GestorePoolMode.ModalitaTecnico = UIManagerPool.modalitaPool;
            GestorePoolMode gestore = FindObjectOfType<GestorePoolMode>();
            inizializzazioneRegole = gestore.Init(this);

            // With no tutorial handler present, the tutorial counts as done.
            isEndTutorial = TutorialHandler.Instance == null || TutorialHandler.Instance.IsHandled(TutorialHandler.Mode.Standard);
        }

        public void PallaInBuca(TipoPallaBiliardo tipoPalla, GameObject pallaInBuca, Transform buca)
        {
            //nel caso di fallo o punto, apri le reazioni
            if (isFallo || isPunto)
            {
                // Input is cut during the reactions. FixedUpdateInputs adds it back once the table
                // is still and no shot is running.
                InputManager.Instance.RemoveAllListeners();
                if (isFallo && !isGameOver)
                {
                    StartCoroutine(OpenReazioneFalloCoroutine());
                }
                if (isPunto && !isGameOver)
                {
                    StartCoroutine(OpenReazionePuntoCoroutine());
                }
            }

            switch(tipoPalla)
            {
                case TipoPallaBiliardo.BIANCA:
                    BiancaInBuca();
                    break;
                case TipoPallaBiliardo.NERA:
                    NeraInBuca();
                    break;
                case TipoPallaBiliardo.BLU:
                    break;
                case TipoPallaBiliardo.ROSSA:
                    break;
                default:
                    break;
            }

            // A ball dropping outside a shot only plays the sound. It is neither moved to the rack
            // nor passed to the rules.
            if (giocatoreEsegueMossa)
            {
                ControllaPalle(pallaInBuca,buca);
                this.inizializzazioneRegole.CheckRegole(pallaInBuca);
            }

            // A throwaway AudioSource per pot lets several pot sounds overlap. It is destroyed
            // after 1 s, so a longer clip is cut short.
            GameObject pallaInBucaSoundFake = new GameObject("pallaInBucaSound");
            AudioSource as_pallaInBucaSoundFake = pallaInBucaSoundFake.AddComponent<AudioSource>();
            as_pallaInBucaSoundFake.volume = TemarioAudioManager.VolumeSFX;
            as_pallaInBucaSoundFake.PlayOneShot(suonoPallaInBuca);
            Destroy(pallaInBucaSoundFake, 1);

        }

        void CambiaTurno()
        {
            //analizza i dati della partita
            ControllaAssegnazioni();
            // When the black is down, CheckVittoria starts the end of the match, and the foul, cue
            // ball recovery and turn change are skipped.
            if (!CheckVittoria())
            {

                ControllaFallo();
                ControllaPresaPalla();
                AzioneFinita();
            }
        }

        void BiancaInBuca()
        {
            isFallo = true;
        }

        void BloccaPalle()
        {
            // timerFermo grows only while something moves. After sogliaFermo seconds of motion,
            // every ball is stopped outright each step. This caps how long a shot runs and lets
            // ControllaSeFermo's exact-zero test pass.
            if(timerFermo>= sogliaFermo)
            {
                foreach (Rigidbody2D p in listaPalle)
                {
                    p.velocity = Vector3.zero;
                    p.angularVelocity = 0; //anche la rotazione viene stoppata
                }
                foreach(Rigidbody2D p in listaPalleBlu)
                {
                    p.velocity = Vector3.zero;
                    p.angularVelocity = 0; //anche la rotazione viene stoppata
                }
                pallaBiancaRigidbody.velocity = Vector3.zero;
                pallaBiancaRigidbody.angularVelocity = 0; //anche la rotazione viene stoppata
                
            }
        }

        void NeraInBuca()
        {
            //la nera decide la partita: sopra la palla in buca compare la sua scritta
            isGameOver = true;
            pallaNera.GetComponent<PallaOtto>().scritta.gameObject.SetActive(true);
        }

        //il fallo del giocatore: fischio e punto all'avversario
        public void Fallo(Giocatore giocatore)
        {
            isFallo = true;
            fischio.Play();
            // A foul gives the point to the opponent.
            AumentaPunteggioGiocatore(giocatore == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso, 1, false);
            StartCoroutine(OpenReazioneFalloCoroutine());
        }

        public void Punto(Giocatore giocatore)
        {
            isPunto = true;
            AumentaPunteggioGiocatore(giocatore, 1, false);
            StartCoroutine(OpenReazionePuntoCoroutine());
        }

        IEnumerator OpenReazioneFalloCoroutine()
        {
            reazioneFallo.SetActive(true);
            yield return new WaitForSeconds(1f);
            reazioneFallo.SetActive(false);
        }

        IEnumerator OpenReazionePuntoCoroutine()
        {
            reazionePunto.SetActive(true);
            yield return new WaitForSeconds(1f);
            reazionePunto.SetActive(false);
        }

        //prepara il tavolo: la bianca al suo posto, la nera senza scritta, il primo tiro al rosso
        void InitCaricaCampo()
        {
            pallaBiancaRigidbody.position = posizioneBiancaIniziale.position;
            pallaNera.GetComponent<PallaOtto>().scritta.gameObject.SetActive(false);
            freccia.gameObject.SetActive(false);
            potenzaLancio = 1f;
            turno = Giocatore.Rosso;
            controller.Turno(turno);
        }

        //a ogni passo fisico, a palle ferme e a tiro finito, il dito sul tavolo tira se il turno non è della CPU
        IEnumerator FixedUpdateInputs()
        {
            WaitForFixedUpdate passo = new WaitForFixedUpdate();
            while (!isEndingPartita)
            {
                yield return passo;
                // && binds tighter than ||, so the last test reads (CPU && turno == Blu). The
                // CPU's turn never gets touch listeners.
                if (!isFermo || giocatoreEsegueMossa || isEndingPartita || CPU && turno == Giocatore.Blu) continue;
                // Clearing first stops handlers from stacking, since this repeats every physics
                // step while the table waits.
                InputManager.Instance.RemoveAllListeners();
                InputManager.Instance.onDrag += OnDrag;
                InputManager.Instance.onKeep += OnKeep;
                InputManager.Instance.onRelease += OnRelease;
            }
        }

        //la palla entrata in buca lascia il tavolo: ferma e fuori dalla fisica, va in fila tra le palline colate
        void ControllaPalle(GameObject pallaInBuca, Transform buca)
        {
            Rigidbody2D palla = pallaInBuca.GetComponent<Rigidbody2D>();
            palla.velocity = Vector2.zero;
            // Turning simulation off marks the ball as off the table. AreAllPlayerLinesRemoved and
            // ControllaPresaPalla read simulated.
            palla.simulated = false;
            pallaInBuca.transform.position = buca.position;
            // pots is the slot index. Each ball slides in 0.5 s to one local unit further right
            // along containerPalline.
            LeanTween.move(pallaInBuca, containerPalline.TransformPoint(Vector3.right * pots), .5f);
        }

        //i punti del turno: ogni palla colata va al giocatore del suo colore
        void ControllaAssegnazioni()
        {
            // Counting down awards one point per pot and empties the counters, so the later call
            // from SetGameOver does not award them twice. Two reds potted give Rosso +2.
            for (; palleInBucaROSSEnelTurno > 0; palleInBucaROSSEnelTurno--) Punto(Giocatore.Rosso);
            for (; palleInBucaBLUnelTurno > 0; palleInBucaBLUnelTurno--) Punto(Giocatore.Blu);
        }

        //la nera in buca prima di aver colato tutte le proprie palle (o con un fallo) fa perdere chi tira
        bool CheckVittoria()
        {
            // Only the black is checked here. The win case is caught first in FixedUpdate by
            // AreAllPlayerLinesRemoved, before CambioTiro runs, so reaching here means the shooter
            // loses.
            if (!isGameOver) return false;
            StartCoroutine(SetGameOver(true));
            return true;
        }

        void ControllaFallo()
        {
            if (isFallo) Fallo(turno);
        }

        //la bianca andata in buca si riprende e torna al suo posto sul tavolo
        void ControllaPresaPalla()
        {
            // Acts only on a potted cue ball that has slowed below
            // pallaBiancaScript.sogliaVelocita. Its tween toward the rack is cancelled before it
            // goes back to its spot.
            if (pallaBiancaRigidbody.simulated || pallaBiancaRigidbody.velocity.magnitude > pallaBiancaScript.sogliaVelocita) return;
            LeanTween.cancel(pallaBianca.gameObject);
            pallaBiancaRigidbody.position = posizioneBiancaIniziale.position;
            pallaBiancaRigidbody.simulated = true;
        }

        //chi tira ha colato tutte le sue palle e poi la nera, senza fallo: ha vinto
        bool AreAllPlayerLinesRemoved()
        {
            // A black still simulated is still on the table, so there is no win. Only listaPalle
            // is searched for the shooter's colour.
            if (isFallo || pallaNera.GetComponent<Rigidbody2D>().simulated) return false;
            TipoPallaBiliardo colore = turno == Giocatore.Rosso ? TipoPallaBiliardo.ROSSA : TipoPallaBiliardo.BLU;
            foreach (Rigidbody2D p in listaPalle)
            {
                if (p.simulated && p.GetComponent<TagPallaBiliardo>().tipoPalla == colore) return false;
            }
            return true;
        }

        //fine partita: i punti dell'ultimo tiro, il pannello del risultato e la vittoria a chi tira (o all'avversario se ha perso)
        IEnumerator SetGameOver(bool persa)
        {
            // Set first, because it ends the input loop, makes CambioTiro stop early and blocks a
            // second SetGameOver from FixedUpdate.
            isEndingPartita = true;
            InputManager.Instance.RemoveAllListeners();
            ControllaAssegnazioni();
            yield return new WaitForSeconds(1f);
            partitaTerminata = true;
            resultPanel.SetActive(true);
            Giocatore avversario = turno == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso;
            // persa true gives the win to the opponent of the current turno.
            Vittoria(persa ? avversario : turno);
        }

        //a palle ferme, dopo un tiro il turno cambia; il tiro passa a chi è di turno (la CPU tira da sola, o passa se non trova una palla)
        IEnumerator CambioTiro()
        {
            // With no yield before its end, StartCoroutine runs this whole body at once. The turn
            // is settled only if a shot was in progress.
            if (giocatoreEsegueMossa) CambiaTurno();
            giocatoreEsegueMossa = false;
            UIManagerPool.cpuMossa = false;
            if (isEndingPartita) yield break;
            indicatorePallaFerma.gameObject.SetActive(true);
            if (CPU && turno == Giocatore.Blu)
            {
                TiroCPU();
                // When the CPU finds no ball, cpuMossa stays false. AzioneFinita, called with no
                // shot running, then gives the turn back to Rosso.
                if (!UIManagerPool.cpuMossa) AzioneFinita();
            }
        }

        bool PalleInTween()
        {
            foreach(Rigidbody2D p in listaPalle)
            {
                if (p.gameObject.transform.GetComponent<PallaBiliardoBianca>() != null) continue;

                if (LeanTween.isTweening(p.gameObject))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first ball in listaPalle, skipping the cue and eight balls, that has a
        /// pocket trigger straight left or right, or TriggerCenter straight up or down. Returns
        /// null if none qualifies, and list order decides ties.
        /// </summary>
        Transform TrovaPallaCPU()
        {
            foreach(Rigidbody2D p in listaPalle)
            {
                if(p.GetComponent<PallaBiliardoBianca>()) continue;
             
                PallaOtto po = p.GetComponent<PallaOtto>();
                if (po != null) continue;

                //raycast sx
                RaycastHit2D hitSx = Physics2D.Raycast(p.position, Vector2.left, Mathf.Infinity, layerMaskTraiettoria);
                if (hitSx.collider != null && (hitSx.collider.gameObject.name.Equals("TriggerTop") || hitSx.collider.gameObject.name.Equals("TriggerCenter") || hitSx.collider.gameObject.name.Equals("TriggerBot")))
                {
                  
                        return p.transform;
                   

                }

                //raycast dx
                RaycastHit2D hitDx = Physics2D.Raycast(p.position, Vector2.right, Mathf.Infinity, layerMaskTraiettoria);
                if (hitDx.collider != null && (hitDx.collider.gameObject.name.Equals("TriggerTop") || hitDx.collider.gameObject.name.Equals("TriggerCenter") || hitDx.collider.gameObject.name.Equals("TriggerBot")))
                {
                 
                        return p.transform;
                  
                }

                //raycast centrale alto
                RaycastHit2D hitUp = Physics2D.Raycast(p.position, Vector2.up, Mathf.Infinity, layerMaskTraiettoria);
                if (hitUp.collider != null)
                {
                    if (hitUp.collider.gameObject.name.Equals("TriggerCenter"))
                    {

                     
                        
                            return p.transform;

                        
                    }
                }

                //raycast centrale basso
                RaycastHit2D hitDown = Physics2D.Raycast(p.position, Vector2.down, Mathf.Infinity, layerMaskTraiettoria);
                if (hitDown.collider != null)
                {
                    if (hitDown.collider.gameObject.name.Equals("TriggerCenter"))
                    {
                        
                            return p.transform;

                         
                    }
                }
            }
            return null;   
        }

        public void TiroCPU()
        {
            if (InputManager.Instance != null) { InputManager.Instance.RemoveAllListeners(); }
            Transform pallaDaCPU = TrovaPallaCPU();
            if (pallaDaCPU != null)
            {
                // The CPU waits 0.1–2 s before shooting. The ball is searched again at that point,
                // and the shot is dropped if none is found.
                float tempo = UnityEngine.Random.Range(0.1f, 2.0f);
                Invoke(nameof(TiroCPUdelayed), tempo);

                UIManagerPool.cpuTimer = tempo;
                UIManagerPool.cpuMossa = true;
            }
        }

        public void TiroCPUdelayed()
        {
            Transform pallaDaCPU = TrovaPallaCPU();
            if (pallaDaCPU == null) return;

            // Direction from the cue ball to the target, with x jittered by up to 0.03.
            Vector3 toDirezione = ((Vector2)pallaDaCPU.position - pallaBiancaRigidbody.position).normalized;
            toDirezione.x = UnityEngine.Random.Range(toDirezione.x - 0.03f, toDirezione.x + 0.03f);

            // The fake touch sits on the far side of the cue ball, so the reversed direction in
            // OnKeep and OnRelease points at the target.
            Tocco klik = new Tocco(telecamera.WorldToScreenPoint(pallaBianca.position - toDirezione), VariableManager.potenzaPress);
            // A single OnKeep raises potenzaLancio from its reset value 1 to 1.1 when under
            // potenzaMassima. That becomes the CPU shot strength.
            OnKeep(klik);

            Tocco unklik = new Tocco(telecamera.WorldToScreenPoint(pallaBianca.position - toDirezione), VariableManager.forzaPress);
            OnRelease(unklik);
        }

        //se palla in buca non era dell'avversario oppure era fallo, passa il turno
        void AzioneFinita()
        {
            // controller.Turno hears Blu only after a shot by Rosso, and every other call
            // announces Rosso. turno itself always flips below.
            if (giocatoreEsegueMossa && turno == Giocatore.Rosso)
            {
                controller.Turno(Giocatore.Blu);
            }
            else if (!giocatoreEsegueMossa || turno == Giocatore.Blu)
            {
                controller.Turno(Giocatore.Rosso);
            }
            turno = turno == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso;
            return;
            
        }

        /// <summary>
        /// Exact equality: a ball counts only when its velocity is exactly zero, which BloccaPalle
        /// forces. listaPalleBlu is not counted.
        /// </summary>
        bool ControllaSeFermo()
        {
            int tot = 0;  //num palline possibili
            tot += listaPalle.Length;
            tot += 1; //palla bianca

            int stop = 0;
            foreach (Rigidbody2D r in listaPalle)
            {
                if (r.velocity == Vector2.zero)
                    stop++;
            }
            if(pallaBiancaRigidbody.velocity==Vector2.zero)
            {
                stop++;
            }

            if (stop >= tot)
                return true;
            else
                return false;
        }

        void FixedUpdate()
        {
	        isFermo = ControllaSeFermo();

            //se è stato fermo fino ad'ora controllo se lo sono ancora
            if (wasFermo)
            {
                // Any speed above 0.1 (squared 0.01) ends the still state. Missing or inactive
                // balls are skipped here.
                for (int i = 0; i < listaPalle.Length; i++)
                {
                    if (listaPalle[i] == null) { continue; }
                    if (listaPalle[i].gameObject.activeInHierarchy)
                    {
                        if (listaPalle[i].velocity.sqrMagnitude > .01f)
                        {
                            wasFermo = false;
                        }
                    }
                }
                if (pallaBiancaRigidbody.velocity.sqrMagnitude > .01f)
                {
                    wasFermo = false;
                }
            }

            // This is the rising edge of stillness, so it runs once per stop and picks between a
            // win and the turn change. return skips the rest of the step.
            if(isFermo && !wasFermo)
            {
                wasFermo = true;
                timerFermo = 0;

                if (AreAllPlayerLinesRemoved() && !isEndingPartita)
                {
                    StartCoroutine(SetGameOver(false));
                }
                else
                {
                    StartCoroutine(CambioTiro());
                }
                return;
            }
            else if (!isFermo && wasFermo)
            {
                wasFermo = false;
            }


	        //se le palle sono ferme e l'azione non è ancora stata dichiarata finita, 
	        //azzero il timer e dichiaro finita l'azione
	        if(isFermo && isAzioneFinita == false)
	        {
	            timerFermo = 0;
	
	            isAzioneFinita = true;
	        }

            //Ogni frame le palle vengono bloccate se non sono effettivamente ferme
            if (!isFermo) timerFermo += Time.fixedDeltaTime;
            BloccaPalle();

        }
        
        /// <summary>
        /// Per-shot flags and pot counters are cleared before the cue ball moves.
        /// giocatoreEsegueMossa marks the shot as running until CambioTiro.
        /// </summary>
        public void LanciaPalla(Vector2 direzione)
        {
            isFallo = false;
            isPunto = false;
            isAzioneFinita = false;
            isCaricando = false;
            palleInBucaROSSEnelTurno = 0;
            palleInBucaBLUnelTurno =0;
            numeroTiri++;
            DataHandler.TotalShots++;
            
            pallaBiancaRigidbody.velocity = Vector2.zero;
            // The length of direzione is the launch strength, since callers scale it by
            // potenzaLancio.
            pallaBiancaRigidbody.velocity = direzione;

            pallaBiancaScript.primaPallaColpita = TipoPallaBiliardo.BIANCA;
            biancaHaColpito = false;
            giocatoreEsegueMossa = true;
        }

        public void OnDrag(Tocco tocco)
        {
            // The first drag on a still table swaps the still-ball marker for the aiming arrow.
            if (indicatorePallaFerma.gameObject.activeInHierarchy)
            {
                freccia.gameObject.SetActive(true);
                indicatorePallaFerma.gameObject.SetActive(false);
            }

            Vector3 forzaTocco;

            if (tocco.posizione.x > telecamera.pixelWidth / 2)
            { //dx min=0 max=n
                forzaTocco = new Vector2(tocco.posizione.x, tocco.posizione.y);
            }
            else
            {
                forzaTocco = new Vector2(tocco.posizione.x, tocco.posizione.y);
            }

            Vector3 posizionePallaCamera = telecamera.WorldToScreenPoint(pallaBianca.position);

            posizionePallaCamera.z = 1;
            Vector3 differenzaPosizione = forzaTocco - posizionePallaCamera;
            differenzaPosizione = differenzaPosizione.normalized;

            float angle = Mathf.Atan2(differenzaPosizione.y, differenzaPosizione.x) * Mathf.Rad2Deg;
            Quaternion rotation = Quaternion.Euler(0, 0, angle - 90);

            float scaleFreccia = Vector3.Distance(telecamera.WorldToScreenPoint(pallaBianca.position), forzaTocco) * 100;
            float distanza = Vector3.Distance(telecamera.WorldToScreenPoint(pallaBianca.position), forzaTocco);

            // scaleFreccia / 500 is the pixel distance divided by 5, subtracted from z.
            Vector3 newFreccia = new Vector3(pallaBianca.transform.position.x, 1.7f, pallaBianca.transform.position.z - (scaleFreccia) / 500);

            freccia.SetPosition(0, newFreccia);

            Gradient gradient = new Gradient();
            if (GestorePoolMode.ModalitaTecnico == GestorePoolMode.MODALITA_BILIARDO.Tecnico)
            {
                gradient.SetKeys(
                new GradientColorKey[] {
                new GradientColorKey(Color.HSVToRGB(Mathf.Lerp(.3f, 0.15f, _potenzaTiri[2] / 100), 1, _potenzaTiri[2] / 100), 0),
                new GradientColorKey(Color.HSVToRGB(Mathf.Lerp(0.15f, 0.0f, _potenzaTiri[1] / 100), 1, _potenzaTiri[1] / 100), _potenzaTiri[1] / 100),
                new GradientColorKey(Color.HSVToRGB(Mathf.Lerp(0.0f, 0.0f, _potenzaTiri[0] / 100), 1, _potenzaTiri[0] / 100), _potenzaTiri[0] / 100)
                },
                new GradientAlphaKey[] {
                new GradientAlphaKey(1, 0f),
                new GradientAlphaKey(1, 1)
                    }
                );
            }
            else
            {
                gradient.SetKeys(
                new GradientColorKey[] {
                new GradientColorKey(UIManagerPool.diventaGialloMassimo, 0),
                    new GradientColorKey(UIManagerPool.diventaBlumassimo, 1.0f)
                },
                new GradientAlphaKey[] {
                new GradientAlphaKey(1, 0),
                    new GradientAlphaKey(1, 1)
                    }
                );
            }

            traiettoria.colorGradient = gradient;
            freccia.colorGradient = gradient;

            freccia.gameObject.transform.rotation = rotation;
            freccia.startWidth = 0.15f;
            freccia.endWidth = 0.07f;

            // distanza is in pixels, so a drag of one pixel or more gives the 0.95 cap.
            freccia.SetPosition(1, newFreccia - new Vector3(differenzaPosizione.x * (distanza < 0.95f ? distanza : 0.95f), 0, differenzaPosizione.y * (distanza < 0.95f ? distanza : 0.95f)));
        }

        public void OnKeep(Tocco tocco)
        {
            //Fade out del marker
            GestorePoolMode GestorePoolMode = FindObjectOfType<GestorePoolMode>();
            if (GestorePoolMode != null)
            {
                if (GestorePoolMode.MarkerCorrente != null)
                    GestorePoolMode.MarkerCorrente.StartColorFading();
            }

            //Maggiorazione potenza di tiro
            if (potenzaLancio < potenzaMassima)
            {
                // Each OnKeep call adds 0.1. Starting at 1 with a maximum of 3, about 20 calls
                // reach full power, and any float overshoot is clamped on the next call.
                potenzaLancio += .1f;
            }
            else
                if (potenzaLancio > potenzaMassima)
                    potenzaLancio = potenzaMassima;

            if (freccia.gameObject.activeInHierarchy == false) freccia.gameObject.SetActive(true);

            Vector3 forzaTocco;
            forzaTocco = new Vector2(tocco.posizione.x, tocco.posizione.y);

            Vector3 posizionePallaCamera = telecamera.WorldToScreenPoint(pallaBianca.position);
            posizionePallaCamera.z = 1;
            Vector3 differenzaPosizione = forzaTocco - posizionePallaCamera;
            // Reversed, so the ball travels away from the finger, as when pulling back a cue.
            differenzaPosizione = differenzaPosizione.normalized * -1;

            float angle = Mathf.Atan2(differenzaPosizione.y, differenzaPosizione.x) * Mathf.Rad2Deg;
            Quaternion rotation = Quaternion.Euler(0, 0, angle + 270);

            float scaleFreccia = 3f + Vector3.Distance(telecamera.WorldToScreenPoint(pallaBianca.position), forzaTocco) * 100;

            Vector3 newFreccia = new Vector3(pallaBianca.transform.position.x, 1, pallaBianca.transform.position.z - (scaleFreccia) / 500);

            // Depends on the arrow's child order: child 2, then its child 0. This local hides the
            // traiettoria field.
            LineRenderer traiettoria = freccia.gameObject.transform.GetChild(2).GetChild(0).gameObject.GetComponent<LineRenderer>();

            freccia.gameObject.transform.GetChild(2).position = pallaBianca.position;
            freccia.gameObject.transform.GetChild(2).rotation = Quaternion.Euler(new Vector3(90 + angle, -90, 90));


            traiettoria.SetPosition(0, Vector3.zero);
            // The preview runs potenzaLancio × 1.35 along local -z, so power 2 draws 2.7 units.
            traiettoria.SetPosition(1, new Vector3(0, 0, -potenzaLancio * 1.35f));

            freccia.startWidth = 0.05f;
            freccia.endWidth = 0.005f;

            // la telecamera della vista 3D girava attorno alla palla mentre si mira: il tavolo 2D ha la telecamera ferma
            {
                Vector3 lerpPos = new Vector3(differenzaPosizione.x * 3 * (0.45f - 4.0f * (potenzaLancio - 2.5f) / 3.0f), 0.45f * Mathf.Lerp(.69f, .65f, freccia.transform.rotation.y * -1), differenzaPosizione.y * 3 * (0.45f - 4.0f * (potenzaLancio - 2.5f) / 3.0f));
                // pallaBianca.transform.localPosition = lerpPos; (nel tavolo 2D spostava la palla bianca fuori dal tavolo)
            }
            

            if (!isCaricando)
                isCaricando = true;
            
               
           
                if (GestorePoolMode.ModalitaTecnico != GestorePoolMode.MODALITA_BILIARDO.Tecnico)
                {
                    traiettoria.startColor = UIManagerPool.diventaGialloMassimo;   //potenza piena
                traiettoria.endColor = UIManagerPool.diventaBlumassimo;

                    freccia.startColor = UIManagerPool.diventaGialloMassimo;   //potenza piena
                freccia.endColor = UIManagerPool.diventaBlumassimo;

                }
            
        }

        public void OnRelease(Tocco tocco)
        {
            if (InputManager.Instance != null)
            {
                // No input is taken again until FixedUpdateInputs re-adds the listeners on a still
                // table.
                InputManager.Instance.RemoveAllListeners();
            }

            Vector3 forzaTocco;

            forzaTocco = new Vector2(tocco.posizione.x, tocco.posizione.y);

 

            Vector3 posizionePallaCamera = telecamera.WorldToScreenPoint(pallaBianca.position);
            posizionePallaCamera.z = 1;
            Vector3 differenzaPosizione = forzaTocco - posizionePallaCamera;
            differenzaPosizione = differenzaPosizione.normalized * -1;

            freccia.gameObject.SetActive(false);
            isCaricando = false;

            // Touches held 0.3 or less fire nothing. They only hide the arrow and reset the power.
            if (tocco.durata > .3f)
            {
                LanciaPalla(new Vector2(differenzaPosizione.x, differenzaPosizione.y) * potenzaLancio);
            }

           
            // Power goes back to 1 whether or not a shot was fired.
            potenzaLancio = 1f;
        }
    }
}
