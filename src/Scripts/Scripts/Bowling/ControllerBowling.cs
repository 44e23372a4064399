/*
 * Runs a two-player bowling level in which each player gets up to two throws per frame at a set of
 * pins, and play ends after two rounds. Start prepares the pins, their shadows and the first
 * throw. A human drags the ball through OnPress, OnKeep and OnRelease, while the CPU picks a
 * correct or wrong aim in TiroCPU and LanciaCPU; both paths end in Lancia. Once the ball passes
 * the end line, FixedUpdate calls RiportaPalla, whose coroutine advances tiro and calls NuovoTiro.
 * Meanwhile CoroutinePostLancio marks fallen pins and may close the frame early on a strike or
 * spare. The round and tiro counters, the turno player and the pallaPresa/pallaLanciata flags are
 * the state all of these share, and round reaching 3 halts play.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace CalveNor.TalviDex.Bowling{
    public class ControllerBowling : ControllerLivello{
        [Header("SETTINGS")]
        public float distanzaBirilli = 0.05f;
        public float distanzaBirilliVerticale = 0.5f;
        [SerializeField]
        [ButtonInspector("PosizionaBirilliEditor")]
        private bool inspector_bottone_63;
        public int matchNecessari = 3;
        /// <summary>
        /// Bonus that CambiaRound adds when every pin is down while tiro is still 1; with six pins,
        /// a strike scores 6 + 1 = 7.
        /// </summary>
        public int punteggioStrike = 1;
        /// <summary>
        /// Bonus for a cleared set at any other tiro, including the call from NuovoTiro with tiro
        /// 3; for example, 4 pins and then the last 2 score 6 + 2 = 8.
        /// </summary>
        public int punteggioSpare = 2;
        public float potenzaEffetto = 5.0f;
        public float potenzaEffettoMassima = 0.8f;
        public float spintaCostante = 5.0f;
        public float durataInSecondiDelRound = ControllerLivello.DURATA_IN_SECONDI_DEL_ROUND;
        /// <summary>
        /// Divisor for the ball's sideways offset in Update and OnKeep: ampiezza is |dx| / this /
        /// 2, so an offset of 2 gives 0.5.
        /// </summary>
        public float massimaAmpiezzaOrizzontale = 2f;
        /// <summary>
        /// Lerp rate used in Update to ease the ball back to its start position.
        /// </summary>
        public float velocitaLerpPalla = 5f;
        /// <summary>
        /// Impulse scale in Lancia, read through the ControllerBowling found on "Controllers
        /// Container".
        /// </summary>
        public float potenzaLancio = 0.13f;
        /// <summary>
        /// Added to rotazioneBuchi.velocita on every physics step while the ball is rolling.
        /// </summary>
        public float velocitaRaggiuntaMassima = 0.008f;
        public float velocitaRotazioneBuchiMassima = 3f;
        public Vector2 intervalloPotenzaLancio = new Vector2(0.0125f, 0.05f);
        /// <summary>
        /// Curves that map difficoltaCalcolataInversa to the CPU's miss threshold;
        /// PrendiCurvaDifficolta picks one by impostazioneDifficolta.
        /// </summary>
        public AnimationCurve curvaEasy;
        public AnimationCurve curvaMedium;
        public AnimationCurve curvaHard;

        [Header("VARIABILI")]
        [ReadOnly] public Giocatore turno;
        [ReadOnly] public int match = 0;
        /// <summary>
        /// Starts at 1 and counts pairs of frames; once it reaches 3, the ball is no longer
        /// returned, NuovoTiro and CambiaRound return at once, and Vittoria has been called.
        /// </summary>
        [ReadOnly] public int round = 1;
        /// <summary>
        /// Throw number within the frame. It is 1 or 2 during play, briefly 0 after CambiaRound so
        /// that NuovoTiroCoroutine's increment brings the next player to 1, and 3 when NuovoTiro
        /// must close the frame itself.
        /// </summary>
        [ReadOnly] public int tiro = 1;
        /// <summary>
        /// True while a finger holds the ball; it stops Update from pulling the ball back and gates
        /// OnKeep and OnRelease.
        /// </summary>
        [ReadOnly] public bool pallaPresa = false;
        /// <summary>
        /// True from Lancia until RiportaPalla; CoroutinePostLancio waits for it to turn false
        /// before counting pins.
        /// </summary>
        [ReadOnly] public bool pallaLanciata = false;

        [Header("RIFERIMENTI ASSEGNATI")]
        public GameObject trigger;
        public Transform miraCorrettaCPU;
        public Transform miraSbagliataCPU;
        public Material materialeStrisciaBirilli;
        public Rigidbody pallaRigid;
        public Rotazione rotazioneBuchi;
        public Transform posizionePallaIniziale;
        public Transform containerBirilli;
        public Transform containerOmbreBirilli;
        public Transform lineaLancio;
        /// <summary>
        /// Its z marks the point past which FixedUpdate treats the throw as finished.
        /// </summary>
        public Transform lineaFineLancio;
        public Transform fugaSinistra;
        public Transform fugaDestra;
        public Transform rotazioneBlu;
        public Transform rotazioneRossa;
        public Transform pernoRotazione;
        public AudioClip[] suoniPallaToccaTerra;

        /// <summary>
        /// Pins in a fixed order; index i matches birilliRigid, posizioniInizialiBirilli and
        /// ombreBirilli, all filled by PrendiBirilli.
        /// </summary>
        public Transform[] birilli;
        public OmbraDeformabile[] ombreBirilli;
        [Header("PARTITA")]
        [ReadOnly] public ControllerGioco gioco;
        /// <summary>
        /// Records whether the vibration should follow the drag; SpostaVibratoreCoroutine copies it
        /// into spostaVaibratore 0.2 s after a grab, and OnKeep drives the vibrator only while
        /// spostaVaibratore is true.
        /// </summary>
        [ReadOnly] public bool rimostraVaibratore;
        [ReadOnly] public bool spostaVaibratore;

        [Header("EFFETTI E SUONI")]
        public ControllerOmbre controllerOmbre;
        public Material ombraDeformabileMateriale;
        public ParticleSystem handFx;
        public ParticleSystem guideFx;
        public ParticleSystem touchFx;
        public ParticleSystem cambioTiroIconaComparsa;
        public GameObject fanfaDito;
        public Vibratore vibratore;
        public Vibratore vibratore2;
        public CambioRoundAnimator cambioRoundAnimator;
        public AudioSource audioSource;
        public AudioClip suoneNuovoTiro;
        public AudioClip audioStrike;
        public AudioClip audioSpare;
        public AudioClip[] audioFreestyle;
        public AudioClip audioBirilliCadutiInFallo;
        public AudioClip audioBirilliCadutiUno;
        public AudioClip audioBirilliCadutiDue;
        public AudioClip audioBirilliCadutiTre;

        [SerializeField]
        [ButtonInspector("PrendiBirilli")]
        private bool inspector_bottone_29;

        private Rigidbody[] birilliRigid;
        /// <summary>
        /// Local positions captured by PrendiBirilli; they are used to rebuild the set on each
        /// first throw and as the target of RimettiTuttiBirilli.
        /// </summary>
        private Vector3[] posizioniInizialiBirilli;

        [SerializeField]
        [ButtonInspector("PosizioniEForzeEditor")]
        private bool inspector_bottone_51;
        /// <summary>
        /// Writes a fixed layout into the pins' local positions. After the mirroring lines it holds
        /// three pins at z 0.5 (x 0.05, -0.05, 0), two at z 0.4 (x ±0.025) and the last at z 0.3
        /// with x -0.025. birilli must have at most six entries, or the loop indexes past the
        /// array.
        /// </summary>
        private void PosizionaBirilliEditor(){
            Vector3[] posizioni = new Vector3[6];
            posizioni[0] = new Vector3(0.05f, 0f, 0.5f);
            posizioni[1] = new Vector3(-0.05f, 0f, 0.5f);
            posizioni[2] = new Vector3(0f, 0f, 0.5f);
            posizioni[3] = new Vector3(-0.025f, 0f, 0.4f);
            posizioni[4] = new Vector3(0.025f, 0f, 0.4f);
            posizioni[5] = new Vector3(0f, 0f, 0.3f);
            posizioni[1].x = posizioni[0].x*-1f;
            posizioni[3].x = posizioni[4].x*-1f;
            posizioni[5].x = posizioni[4].x*-1f;
            posizioni[5].z = 0.3f;
            posizioni[1].z = posizioni[0].z;
            posizioni[3].z = posizioni[4].z;
            posizioni[1].y = posizioni[0].y;
            posizioni[2].y = posizioni[0].y;
            posizioni[3].y = posizioni[4].y;
            posizioni[5].y = posizioni[4].y;
            for(int i = 0; i < birilli.Length; i++)
                birilli[i].localPosition = posizioni[i];
        }

        public override void Start(){
            base.Start();
            match = 0;
            Time.timeScale = 1.0f;
            // Each team's rotation indicator shows only for a human-controlled player; index 0 is
            // blue and 1 is red, matching Lancia.
            rotazioneBlu.gameObject.SetActive(gioco.Giocatore[0].giocatoreControllato);
            rotazioneRossa.gameObject.SetActive(gioco.Giocatore[1].giocatoreControllato);
            turno = gioco.giocatoreSceltoPrima;
            // With a display, the pivot is parented to it. Otherwise a CPU first player gets a
            // camera placed 2 × distanzaBirilli ahead of the ball's start (0.1 with the default
            // 0.05), turned -90° about y.
            if (turno.display != null){
                pernoRotazione.parent = turno.display;
            }else if(!turno.giocatoreControllato){
                turno.PosizionaCamera(posizionePallaIniziale.position+Vector3.forward*distanzaBirilli*2f, Quaternion.Euler(0, -90f, 0));
            }
            // Must come before NuovoTiro, which reads the pin arrays this fills.
            PrendiBirilli();
            // The hole rotator starts still; FixedUpdate raises its speed while the ball rolls.
            rotazioneBuchi.velocitaVariabile = true;
            rotazioneBuchi.minimoVelocita = 0f;
            rotazioneBuchi.velocita = 0f;
            NuovoTiro();
        }
        /// <summary>
        /// La partita comincia con i suoi due giocatori (contro la CPU il Blu è la CPU)
        /// </summary>
        public override void Inizializza(){
            gioco = new ControllerGioco(this);
            base.Inizializza();
        }

        /// <summary>
        /// Caches each pin's Rigidbody and starting local position, and gives each pin a shadow
        /// from controllerOmbre.ombrellaOmbraPrefab. All shadows go under one new "Team Ombre"
        /// object, which is the kind of child of containerOmbreBirilli that CambiaRoundCoroutine
        /// hides and shows. Each call adds another team object and replaces ombreBirilli.
        /// </summary>
        private void PrendiBirilli(){
            birilliRigid = new Rigidbody[birilli.Length];
            posizioniInizialiBirilli = new Vector3[birilli.Length];
            ombreBirilli = new OmbraDeformabile[birilli.Length];
            Transform ombreTeam = new GameObject().transform;
            ombreTeam.name = "Team Ombre";
            ombreTeam.parent = containerOmbreBirilli;
            ombreTeam.localPosition = Vector3.zero;
            for(int i = 0; i < birilli.Length; i++){
                birilliRigid[i] = birilli[i].GetComponent<Rigidbody>();
                posizioniInizialiBirilli[i] = birilli[i].localPosition;
                // QUI CREO OMBRA
                GameObject ombraGO = Instantiate(controllerOmbre.ombrellaOmbraPrefab, ombreTeam);
                OmbraDeformabile ombra = ombraGO.GetComponent<OmbraDeformabile>();
                ombra.target = birilli[i];
                ombreBirilli[i] = ombra;
                // Every shadow's particle renderer gets the shared ombraDeformabileMateriale.
                ombra.GetComponentInChildren<ParticleSystemRenderer>().material = ombraDeformabileMateriale;
            }
        }

        private void Update(){
            // Acts only during a frame's first throw. For a human it tints the ball from white
            // toward the player's colour by sideways offset: 1 unit off centre with
            // massimaAmpiezzaOrizzontale 2 gives 1 / 2 / 2 = 0.25.
            if(tiro == 1){
                if(turno.giocatoreControllato){
                    float ampiezza = ((Mathf.Abs(pallaRigid.transform.position.x - posizionePallaIniziale.transform.position.x) / massimaAmpiezzaOrizzontale) / 2f);
                    Color colorePalla = Color.Lerp(Color.white, turno.colore, ampiezza);
                    // The factor Time.deltaTime × velocitaLerpPalla covers a fraction of the
                    // remaining gap each frame, about 8% at 60 fps with the default 5.
                    if(!pallaPresa) pallaRigid.transform.position = Vector3.Lerp(pallaRigid.transform.position, posizionePallaIniziale.transform.position, Time.deltaTime * velocitaLerpPalla);
                    pallaRigid.GetComponent<MeshRenderer>().materials[0].color = colorePalla; 
                }else if(!turno.giocatoreControllato && !pallaLanciata){
                    // The CPU's ball is eased back until its launch.
                    pallaRigid.transform.position = Vector3.Lerp(pallaRigid.transform.position, posizionePallaIniziale.transform.position, Time.deltaTime * velocitaLerpPalla);
                }   
            }
        }

        private void FixedUpdate(){
            // While the ball rolls, the hole rotator speeds up each physics step. Once the ball's
            // z passes lineaFineLancio, the throw ends through RiportaPalla; from round 3 on, the
            // ball is left where it is.
            if(pallaLanciata){
                rotazioneBuchi.velocita += velocitaRaggiuntaMassima;
                if(pallaRigid.transform.position.z >= lineaFineLancio.position.z && round < 3)
                    RiportaPalla();
            }
        }

        /// <summary>
        /// Ends a throw: the ball snaps back to the start x, stops, and time returns to normal
        /// speed. The coroutine starts before pallaLanciata goes false, so its icon and sound play
        /// at once. Clearing the flag then lets CoroutinePostLancio count pins a frame later, well
        /// inside the coroutine's 1.2 s wait.
        /// </summary>
        private void RiportaPalla(){
            pallaPresa = false;
            pallaRigid.gameObject.transform.position = new Vector3(posizionePallaIniziale.transform.position.x, pallaRigid.position.y, pallaRigid.position.z);
            StartCoroutine(NuovoTiroCoroutine());
            pallaRigid.velocity = Vector3.zero;
            Time.timeScale = 1F;
            pallaLanciata = false;
        }

        /// <summary>
        /// After 1.2 s, tiro advances and the next throw is set up. If CoroutinePostLancio has
        /// called CambiaRound in the meantime, tiro is 0 and this brings the next player to 1;
        /// otherwise 1 becomes 2, and 2 becomes 3 so that NuovoTiro closes the frame.
        /// </summary>
        private IEnumerator NuovoTiroCoroutine(){
            cambioTiroIconaComparsa.Play();
            if(suoneNuovoTiro != null) audioSource.PlayOneShot(suoneNuovoTiro);
            yield return new WaitForSeconds(1.2f);
            if(round < 3){
                tiro++;
                NuovoTiro();
            }else{
                // From round 3 on, CambiaRound returns at once, so play stops here.
                CambiaRound();
            }
        }
        /// <summary>
        /// Prepara il tiro di chi è di turno; fatti i due tiri il frame è finito (CambiaRound) e tocca all'altro. Al primo tiro
        /// del frame i birilli tornano tutti in piedi al loro posto, al secondo si tolgono quelli caduti; la palla torna ferma
        /// al suo posto. A chi tira con il dito la mano e la guida mostrano il lancio; la CPU lancia da sola.
        /// </summary>
        private void NuovoTiro(){
            // tiro 3 means both throws were used without a strike or a round-1 spare closing the
            // frame early. CambiaRound scores the frame and hands over, then tiro is set to the
            // new player's first throw.
            if(tiro > 2){
                CambiaRound();
                tiro = 1;
            }
            if(round >= 3) return;
            if(tiro == 1){
                // Resets every pin: visible, in its starting place, upright, motionless, physical
                // again, and with fallito cleared so the new frame's count starts from zero.
                for(int i = 0; i < birilli.Length; i++){
                    birilli[i].gameObject.SetActive(true);
                    ombreBirilli[i].gameObject.SetActive(true);
                    birilli[i].localPosition = posizioniInizialiBirilli[i];
                    birilli[i].localRotation = Quaternion.identity;
                    birilliRigid[i].velocity = birilliRigid[i].angularVelocity = Vector3.zero;
                    birilliRigid[i].isKinematic = false;
                    birilli[i].GetComponent<Tottorella>().fallito = false;
                }
            }else{
                // On the second throw, pins already down are hidden along with their shadows
                // instead.
                RimuoviBirilliCaduti();
            }
            // Kinematic so the ball stays put until Lancia releases it.
            pallaRigid.isKinematic = true;
            pallaRigid.velocity = Vector3.zero;
            pallaRigid.transform.position = posizionePallaIniziale.position;
            controller.Turno(turno.Squadra);
            if(turno.giocatoreControllato){
                handFx.Play();
                guideFx.Play();
                fanfaDito.GetComponent<FanfaDito>().becchiettivo.gameObject.SetActive(true);
            }else{
                StartCoroutine(TiroCPU());
            }
        }

        /// <summary>
        /// Il tiro della CPU: dopo un attimo decide se sbagliare (la probabilità viene dalla curva della difficoltà scelta,
        /// sulla difficoltà calcolata) e con quale mano tirare, e lancia
        /// </summary>
        private IEnumerator TiroCPU(){
            yield return new WaitForSeconds(1f);
            CPU cpu = (CPU)turno;
            // sbaglia is uniform in 0..1, and LanciaCPU aims wrong when it falls below the curve
            // value. With a curve value of 0.3, a roll of 0.5 aims right and a roll of 0.2 aims
            // wrong.
            cpu.sbaglia = Random.value;
            cpu.percentualeSbaglio = PrendiCurvaDifficolta().Evaluate(difficoltaCalcolataInversa);
            // Index into the MiraPuntoCPU components on miraCorrettaCPU; LanciaCPU uses the same
            // index on miraSbagliataCPU, so that object needs at least as many components.
            cpu.puntiManiScelta = Random.Range(0, miraCorrettaCPU.GetComponents<MiraPuntoCPU>().Length);
            LanciaCPU(lineaLancio.position);
        }

        /// <summary>
        /// Fine del frame di chi è di turno: un punto per ogni birillo caduto nei suoi tiri, più punteggioStrike se li ha
        /// buttati giù tutti al primo tiro o punteggioSpare se al secondo. Il turno passa all'altro (il suo tiro lo prepara
        /// NuovoTiro); quando hanno tirato tutti e due comincia il round dopo. Finiti i due round vince chi ha più punti.
        /// </summary>
        private void CambiaRound(){
            if(round >= 3) return;
            // Counts fallito flags, which CoroutinePostLancio sets after each throw and NuovoTiro
            // clears on first throws, so each pin counts once per frame.
            int caduti = birilli.Count(x => x.GetComponent<Tottorella>().fallito);
            // A bonus applies only when every pin is down: tiro 1 means a strike, and any other
            // tiro (2, or 3 when called from NuovoTiro) earns the spare bonus.
            int bonus = caduti < birilli.Length ? 0 : tiro == 1 ? punteggioStrike : punteggioSpare;
            AumentaPunteggioGiocatore(turno.Squadra, caduti + bonus, false);
            // Switches player; tiro 0 lets NuovoTiroCoroutine's increment start the new frame at
            // 1.
            turno = gioco.Giocatore[1 - turno.id];
            tiro = 0;
            // A round ends only when play returns to the player who started, so round counts pairs
            // of frames.
            if(turno != gioco.giocatoreSceltoPrima) return;
            round++;
            if(round < 3) StartCoroutine(CambiaRoundCoroutine());
            else Vittoria(punteggioRosso == punteggioBlu ? null : GetGiocatoreConPunteggioMaggiore(), 1f);
        }

        private IEnumerator CambiaRoundCoroutine(){
            // Before the round-2 announcement, each pin is taken out of its deformer's tottorelle
            // list and hidden, along with every shadow team.
            if(round == 2){
                foreach (Transform birillotto in birilli){
                    birillotto.GetComponent<Tottorella>().deformatore.tottorelle.Remove(birillotto.GetComponent<Tottorella>());
                    birillotto.gameObject.SetActive(false);
                }
                for(int i = 0; i < containerOmbreBirilli.childCount; i++){
                    Transform team = containerOmbreBirilli.GetChild(i);
                    team.gameObject.SetActive(false);
                }
            }
            // The animator gets the new round number as text, such as "2", and its coroutine is
            // awaited.
            yield return StartCoroutine(cambioRoundAnimator.CambioRoundCoroutine(""+round));
            if(round == 2){
                foreach (Transform birillotto in birilli){
                    birillotto.gameObject.SetActive(true);
                }
                for(int i = 0; i < containerOmbreBirilli.childCount; i++){
                    Transform team = containerOmbreBirilli.GetChild(i);
                    team.gameObject.SetActive(true);
                }
                // The pin with the smallest world z has its deformer list rebuilt from itself and
                // its tottorelleRimosse, and BackupTottorelle is then called.
                Transform birillo = birilli.OrderBy(x => x.transform.position.z).First();
                Tottorella deformatoreOrdinato = birillo.GetComponent<Tottorella>();
                deformatoreOrdinato.deformatore.tottorelle.Clear();
                deformatoreOrdinato.deformatore.tottorelle.Add(deformatoreOrdinato);
                foreach (Tottorella tottorella in deformatoreOrdinato.tottorelleRimosse)
                {
                    deformatoreOrdinato.deformatore.tottorelle.Add(tottorella);
                }
                deformatoreOrdinato.BackupTottorelle();
            }
        }

        private void LanciaCPU(Vector3 bersaglio){
            CPU cpu = (CPU)turno;
            MiraPuntoCPU mira;
            // The correct aim is used when the roll is at or above the miss threshold; both aims
            // use the hand index chosen in TiroCPU.
            if(cpu.sbaglia >= cpu.percentualeSbaglio) mira = miraCorrettaCPU.GetComponents<MiraPuntoCPU>()[cpu.puntiManiScelta];
            else mira = miraSbagliataCPU.GetComponents<MiraPuntoCPU>()[cpu.puntiManiScelta];
            mira.ImpostaPuntiBersaglio(new float[]{0.015f, 0f}, new float[]{0.2f, 0f});
            // The aim point returns a sideways offset for the throwing line's z, which shifts the
            // ball along its right axis before launch.
            float x = mira.PrendiPunto(lineaLancio.localPosition.z);
            // The direction runs from the ball's local position, taken before the shift below,
            // toward the fixed local point (7.5, line height, 4).
            Vector3 direzione = new Vector3(7.5f, lineaLancio.localPosition.y, 4) - pallaRigid.transform.localPosition;
            Debug.DrawRay(pallaRigid.transform.localPosition, direzione * 10f, Color.white, 3.5f);
            pallaRigid.transform.position += pallaRigid.transform.right * x;
            Lancia(direzione);
            // The roll and the offset are stored on the CPU as its last throw.
            cpu.last = cpu.sbaglia;
            cpu.ultimaPosizioneLato = x;
        }

        public AnimationCurve PrendiCurvaDifficolta(){
            // Any value other than Facile or Medio falls through to the hard curve.
            switch(impostazioneDifficolta){
                case Difficolta.Facile: return curvaEasy;
                case Difficolta.Medio: return curvaMedium;
                case Difficolta.Difficile: default: return curvaHard;
            }
        }

        public IEnumerator RimettiTuttiBirilli(){
            // Used after a round-2 spare. Each pass eases every tipped pin 5 × deltaTime of the
            // way toward its start and upright rotation, keeping it kinematic while it moves. It
            // waits a frame after each pin, so six tipped pins take seven frames per pass. The
            // loop ends once no pin tilts more than 22.5°, which can be before positions match.
            List<Transform> birilliCaduti = birilli.Where(x => IsCaduto(x)).ToList();
            while(birilliCaduti.Count > 0){
                AudioManager.Instance.Play(audioBirilliCadutiInFallo, 1f, 0.05f);
                foreach (Transform birillo in birilliCaduti){
                    int indice = PrendiIndiceBirillo(birillo);
                    if(birillo.localPosition != posizioniInizialiBirilli[indice]){
                        birillo.GetComponent<Rigidbody>().isKinematic = true;
                        birillo.localPosition = Vector3.Lerp(birillo.localPosition, posizioniInizialiBirilli[indice], Time.deltaTime * 5);
                        birillo.localRotation = Quaternion.Lerp(birillo.localRotation, Quaternion.identity, Time.deltaTime * 5);
                        // Heights just above the floor snap to 0, because the lerp alone only
                        // approaches the target.
                        if(birillo.transform.localPosition.y < 0.001f){
                            birillo.transform.localPosition = new Vector3(birillo.transform.localPosition.x, 0, birillo.transform.localPosition.z);
                        }
                    }else{
                        // A pin exactly at its start becomes physical again.
                        birillo.GetComponent<Rigidbody>().isKinematic = false;
                    }
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForEndOfFrame();
                birilliCaduti = birilli.Where(x => IsCaduto(x)).ToList();
            }
        }

        public List<Transform> RimuoviBirilliCaduti(){
            // Pins tilted beyond 22.5° are hidden with their shadows and returned; they stay
            // hidden until the next first throw re-enables them.
            List<Transform> birilliCaduti = birilli.Where(x => IsCaduto(x)).ToList<Transform>();
            foreach (Transform birillotto in birilliCaduti){
                birillotto.gameObject.SetActive(false);
                ombreBirilli[PrendiIndiceBirillo(birillotto)].gameObject.SetActive(false);
            }
            return birilliCaduti;
        }

        public void Lancia(Vector3 direzione){
            rotazioneBuchi.leggerePendenze = false;
            rotazioneBuchi.sferzata = true;
            pallaRigid.isKinematic = false;
            ControllerBowling controllerBowling = GameObject.Find("Controllers Container").GetComponent<ControllerBowling>();
            // The impulse is direzione × potenzaLancio, so it grows with the vector's length: a
            // length of 4 at the default 0.13 gives 0.52.
            pallaRigid.AddForce(direzione * controllerBowling.potenzaLancio, ForceMode.Impulse);
            pallaLanciata = true;
            // The thrower's rotation indicator (0 blue, 1 red) moves under the pivot's parent.
            if(turno.id == 0) rotazioneBlu.parent = pernoRotazione.parent;
            else if(turno.id == 1) rotazioneRossa.parent = pernoRotazione.parent;
            StopSchermo();
            Destroy(GameObject.Find("Settaggio_Controller(Clone)"));
            // In the randomised control mode, only a CPU's svoltaNecessaria is cleared; otherwise
            // the current player's is cleared.
            if(gioco.giocatoreControllato == ControllerLivello.ControlloGiocatore.Randomico){
                if(turno is CPU){
                    if (turno.svoltaNecessaria) ((CPU)turno).svoltaNecessaria = false;
                }
            }else{
                if (turno.svoltaNecessaria) turno.svoltaNecessaria = false;
            }
            // Scoring waits in this coroutine until the ball is brought back.
            StartCoroutine(CoroutinePostLancio());
        }

        private IEnumerator CoroutinePostLancio(){
            yield return new WaitWhile(() => pallaLanciata);
            // Prendo birilli caduti
            List<Transform> birilliCaduti = birilli.Where(x => IsCaduto(x)).ToList();
            foreach (Transform birillo in birilliCaduti){
                birillo.GetComponent<Tottorella>().fallito = true;
            }
            // Strike: every pin down on tiro 1 closes the frame at once, and NuovoTiroCoroutine,
            // still waiting, then starts the next player at tiro 1.
            if(birilliCaduti.Count == birilli.Length && tiro == 1){
                AudioManager.Instance.Play(audioStrike);
                CambiaRound();
            }
            else if(NumeroBirilliInPiedi() == 0 && tiro == 2){
                if(round == 1){
                    AudioManager.Instance.Play(audioSpare);
                    CambiaRound();
                }else if(round == 2){
                    AudioManager.Instance.Play(audioFreestyle);
                }
                yield return StartCoroutine(RimettiTuttiBirilli());
                foreach (Transform t in birilli)
                    if (!t.gameObject.activeSelf) t.gameObject.SetActive(true);
            }
            else if(birilliCaduti.Count > 0 && match == 0){
                AudioManager.Instance.Play(birilliCaduti.Count == 3 ? audioBirilliCadutiTre :
                (birilliCaduti.Count == 2 ? audioBirilliCadutiDue : audioBirilliCadutiUno));
            }
        }
 

        private List<Transform> PrendiBirilliInPiedi(){
            return birilli.Where(x => IsInPiedi(x)).ToList();
        }

        private int NumeroBirilliInPiedi(){
            return PrendiBirilliInPiedi().Count;
        }

        public bool IsInPiedi(Transform birillo){
            // A pin is upright when its forward axis is within 22.5° of world up. Exactly 22.5°
            // counts as neither upright nor down.
            return Vector3.Angle(birillo.forward, Vector3.up) < 22.5f;
        }

        public int PrendiIndiceBirillo(Transform birillo){
            // Linear search that returns -1 for a transform not in birilli; callers index arrays
            // with the result directly.
            return birilli.ToList().IndexOf(birillo);
        }

        public bool IsCaduto(Transform birillo){
            // Strictly more than 22.5° from world up counts as down.
            return Vector3.Angle(birillo.forward, Vector3.up) > 22.5f;
        }

        public void OnPress(Tocco tocco){
            // Grabs the ball only when the ray from the touch start hits a collider tagged
            // "Pallina" and the ball is not already held. The hints then stop, the vibration
            // follow-up is armed, and the touch effect appears 0.2 units toward -z from the hit,
            // in the ball's current colour.
            Ray ray = Camera.main.ScreenPointToRay(tocco.posizioneIniziale);
            if (Physics.Raycast(ray, out RaycastHit hit)){
                if (hit.collider.tag == "Pallina" && pallaPresa == false){
                    pallaPresa = true;
                    handFx.Stop();
                    guideFx.Stop();
                    fanfaDito.transform.GetComponent<FanfaDito>().becchiettivo.gameObject.SetActive(false);
                    rimostraVaibratore = true;
                    StartCoroutine(SpostaVibratoreCoroutine());
                    touchFx.transform.position = hit.point + new Vector3(0, 0, -0.2f);
                    touchFx.Play();
                    if (tiro == 2){
                        touchFx.startColor = hit.collider.gameObject.GetComponent<MeshRenderer>().materials[0].color;
                    }else{
                        touchFx.startColor = hit.collider.gameObject.GetComponent<MeshRenderer>().materials[0].color;
                    }
                }
            }
        }

        public void OnKeep(Tocco tocco){
            if (pallaPresa == true && !pallaLanciata){
                Ray ray = Camera.main.ScreenPointToRay(tocco.posizione);
                if (Physics.Raycast(ray, out RaycastHit hit)){
                    if (hit.collider.tag == "Pallina" || hit.collider.tag == "Trigger"){
                        Vector3 nuovaPosizione = new Vector3(hit.point.x, pallaRigid.transform.position.y, hit.point.z);
                        touchFx.transform.position = nuovaPosizione + new Vector3(0, 0, -0.2f);
                        float distanza = (nuovaPosizione - pallaRigid.transform.position).magnitude;
                        // Dragging on the trigger more than 0.5 units from the ball slows time to
                        // 0.1; any other drag runs at normal speed.
                        if (hit.collider.tag == "Trigger" && distanza > 0.5f) Time.timeScale = 0.1F;
                        else Time.timeScale = 1.0F;
                        // Vector3.Lerp clamps t to 1, so a t of 5 places the ball exactly on the
                        // touch point.
                        pallaRigid.transform.position = Vector3.Lerp(pallaRigid.transform.position, nuovaPosizione, 5);
                        float ampiezza = (Mathf.Abs(pallaRigid.transform.position.x - posizionePallaIniziale.transform.position.x) / massimaAmpiezzaOrizzontale) / 2f;
                        Color colorePalla = Color.Lerp(Color.white, turno.colore, ampiezza);
                        pallaRigid.GetComponent<MeshRenderer>().materials[0].color = colorePalla; 
                        if(spostaVaibratore){
                            // Maps ampiezza from 0.65..0.85 onto 0..1: 0.75 gives 0.5 and a
                            // leftSpeed of 100.5, while anything below 0.65 stays at 1.
                            float vibrazione = (Mathf.Clamp(ampiezza, 0.65f, 0.85f) - 0.65f) / 0.2f;
                            vibratore.leftSpeed = Mathf.Lerp(1, 200, vibrazione);
                            vibratore.SegueSpeed(Time.deltaTime);
                        }
                    }
                }
            }
        }

        public void OnRelease(Tocco tocco){
            if (pallaPresa == true && !pallaLanciata){
                // Time is restored first, so a slowed drag does not outlast the release.
                Time.timeScale = 1.0F;
                Ray ray = Camera.main.ScreenPointToRay(tocco.posizione);
                if (Physics.Raycast(ray, out RaycastHit hit)){
                    // Launches only when released over the trigger; the tutorialLivello 3 check
                    // also lets a turn that is not human-controlled launch.
                    if (hit.collider.tag == "Trigger" && (turno.giocatoreControllato || ControllerGioco.tutorialLivello == 3)){
                        pallaRigid.gameObject.transform.position = new Vector3(hit.point.x, pallaRigid.position.y, pallaRigid.position.z);
                        ControllerLivello.MettiTriggerExtra(hit);
                        rimostraVaibratore = false;
                        // The direction points from the ball to the trigger object's own position,
                        // not to the touch point, and Lancia scales it by potenzaLancio.
                        Vector3 direzione = hit.collider.gameObject.transform.position - pallaRigid.transform.position;
                        Lancia(direzione);
                        pallaRigid.maxAngularVelocity = 170;
                    }
                    else{
                        if (turno.giocatoreControllato) RiportaPalla(); //il tiro rilasciato fuori dalla pista è perso
                        else pallaPresa = false;
                        rimostraVaibratore = true;
                    }
                    // Runs whether or not the throw launched, resetting both vibrators; a ray that
                    // hits nothing skips this block and leaves the ball held.
                    vibratore.rapidDepth = 0f;
                    vibratore.leftSpeed = 1f;
                    vibratore.FineVibra();
                    vibratore2.FineVibra();      
                    spostaVaibratore = false; 
                }
            }
        }
        /// <summary>
        /// La palla è partita: l'effetto del dito sullo schermo si ferma
        /// </summary>
        private void StopSchermo(){
            touchFx.Stop();
        }

        /// <summary>
        /// Presa la palla, dopo un attimo la vibrazione segue quanto la si tira di lato (se la si tiene ancora)
        /// </summary>
        private IEnumerator SpostaVibratoreCoroutine(){
            // If the release launched within these 0.2 s, rimostraVaibratore is false and the
            // vibration stays off.
            yield return new WaitForSeconds(0.2f);
            spostaVaibratore = rimostraVaibratore;
        }

        public void OnExit(Tocco tocco){
        }

        public void OnSwipe(Tocco tocco){
        }
    }
}
