using UnityEngine;

namespace CalveNor.TalviDex.Pinball {
    public class ControllerPinball : ControllerLivello {
        // I bracci del pinball
        public BraccioPinball[] bracciPinball;
        // La pallina di cui si occupa il controller
        public Rigidbody2D pallina;
        // L'ombra della pallina
        public Transform ombraPallina;
        // Il limite del muro del pinball
        public Transform limitePorta;
        // Il bumper
        public GameObject bumper;
        // Il tempo minimo necessario per accendere il bumper ulteriormente
        public float sogliaTimerBumper;
        // Private timer
        float timerBumper;
        // Il suono di default del livello
        public AudioClip suonoPerso;
        [SerializeField, HeaderStackable("Piccoli aggiustamenti")]
        bool inspector_header_11;
        // Questo transform fungirà da limite per il lato della cpu
        public Transform limiteCPU;
        // I pannelli dei due giocatori (J1 il Rosso, J2 il Blu) e il canvas in cui stanno
        public GiocatorePinball J1, J2;
        public Canvas canvas;
        // Semplicemente la posizione iniziale della pallina, l'ho voluta tenere salvata poichè
        // la si andrà a riposizionare
        Vector2 posizionePallina;
        public override void Start() {
            base.Start();
            // This calls the base version directly; the override below is empty, so a virtual call
            // to Inizializza on this class does nothing.
            base.Inizializza();
            posizionePallina = pallina.position;
        }
        public override void Inizializza() {
        }
        public void PremiBraccio(int numeroBraccio) {
            // Arm numbers are 1-based: arm 1 is index 0, and 0 or a number past the array length
            // throws.
            bracciPinball[numeroBraccio - 1].AlzaBraccio();
        }
        public void LasciaBraccio(int numeroBraccio) {
            bracciPinball[numeroBraccio - 1].AbbassaBraccio();
        }
        public void AppariBumper() {
            bumper.SetActive(true);
            bumper.GetComponent<BumperPinball>().AttivaBumper();
        }
        void Update() {
            // Se siamo passati per questa porta...
            if (pallina.position.x < limitePorta.position.x) {
                // The bumper countdown runs only while the ball is left of the gate, and the gate
                // stays off until ResettaPallina re-enables it.
                timerBumper += Time.deltaTime;
                limitePorta.gameObject.SetActive(false);
            }
            // With the ball kept on that side, the bumper reappears every sogliaTimerBumper
            // seconds.
            if (timerBumper >= sogliaTimerBumper) {
                AppariBumper();
                timerBumper = 0;
            }

            // pulsanteGiocatore is consumed once: it lowers the arm and puts the player in game.
            // Only after that does a held pulsantePremutoGiocatore raise the arm, and it does so
            // in this same frame.
            if (J1.pulsanteGiocatore) {
                LasciaBraccio(1);
                J1.pulsanteGiocatore = false;
                J1.inGame = true;
            }
            if (J2.pulsanteGiocatore) {
                LasciaBraccio(2);
                J2.pulsanteGiocatore = false;
                J2.inGame = true;
            }
            if (J1.inGame && J1.pulsantePremutoGiocatore) {
                PremiBraccio(1);
            }
            if (J2.inGame && J2.pulsantePremutoGiocatore) {
                PremiBraccio(2);
            }
        }
        void FixedUpdate() {
            // Fixed offset of (-0.35, -0.55) from the ball, updated at the physics rate.
            ombraPallina.position = new Vector3(pallina.position.x - 0.35f, pallina.position.y - 0.55f, 0);
        }
        public void Punto(GiocatorePinball giocatore) {
            // J1 scores only with the ball at or right of limiteCPU. Then J2 loses a point, never
            // going below 0, so 0 stays 0. Every other case scores for J2 without touching J1.
            if (giocatore.id == 1 && pallina.position.x >= limiteCPU.position.x) {
                ResettaPallina();
                J1.Punto();
                J2.punti = Mathf.Max(J2.punti - 1, 0);
            } else {
                ResettaPallina();
                J2.Punto();
            }
        }
        public void ResettaPallina() {
            J1.StopFlash();
            J2.StopFlash();
            J1.ResettaSprite();
            J2.ResettaSprite();
            pallina.velocity = new Vector2(0, 0);
            RectTransform palla = null;
            // If both players are in game, only J1's UI ball is moved and reset; with neither in
            // game, no UI ball moves.
            if (J1.inGame) {
                palla = J1.pallina;
                J1.pulsantePremutoGiocatore = false;
                J1.inGame = false;
            } else if (J2.inGame) {
                palla = J2.pallina;
                J2.pulsantePremutoGiocatore = false;
                J2.inGame = false;
            }
            if (palla != null) {
                palla.position = new Vector3(Utility.WorldToUISpace(canvas, posizionePallina).x, Utility.WorldToUISpace(canvas, posizionePallina).y, 0);
            }
            pallina.position = posizionePallina;
            // Clearing the timer and re-enabling the gate makes the bumper countdown wait for the
            // ball to cross again.
            timerBumper = 0;
            limitePorta.gameObject.SetActive(true);
        }
    }
}
