using UnityEngine;

namespace CalveNor.TalviDex.KingYard {
    public class ControllerKingYard : ControllerLivello {
        [Header("Variabili gioco")]
        [SerializeField] public float velocitaMovimentoTagliaerba = 3f;
        [SerializeField] public float tempoEnergyDrink = 3f;
        [SerializeField] public float tempoInvincibilita = 3f;

        [Header("Oggetti")]
        [SerializeField] public Transizione corona;
        [SerializeField] public Transform audioListener;
        
        [SerializeField] public GiocatoreKingYard giocatoreRosso;
        [SerializeField] public GiocatoreKingYard giocatoreBlu;
        [SerializeField] public Box areaClampGiardino;
        [SerializeField] public Box areaTagliaerba;
        [SerializeField] public bool areaRicalcolata;
        [SerializeField] public Camera telecamera;
        [SerializeField] public Transform tagliaErba;
        [SerializeField] public Transizione energyDrink;
        [SerializeField] public Transform divisore;
        [SerializeField] public Transform[] posizioniEnergyDrink;
        private RandomizerNonRipete randomizerPosizioniEnergyDrink;
        
        [SerializeField] public bool isEnergyDrinkAttivo;
        private float timerEnergyDrink;
        private float timerInvincibilita;

        [EnableInPlayMode]
        [ButtonInspector(nameof(PrendiEnergyDrink))]
        [SerializeField] private bool inspector_bottone_17;

        // Inizio
        public override void Start() {
            // The garden area is shrunk using only the red player's scale, so it fits the blue
            // player too only if both share that scale.
            randomizerPosizioniEnergyDrink = new RandomizerNonRipete(posizioniEnergyDrink.Length, true);
            CalcolaAreaGiardinoClampata(giocatoreRosso.transform);
            base.Start();
        }
        
        // La corona a terra dove l'ha messa la scena, niente energy drink finché non passa il suo tempo
        public override void Inizializza() {
            base.Inizializza();
            corona.Appari();
            energyDrink.gameObject.SetActive(false);
            isEnergyDrinkAttivo = false;
            timerEnergyDrink = 0;
            timerInvincibilita = 0;
        }

        public GiocatoreKingYard PrendiGiocatoreInverso(Giocatore giocatore) {
            return giocatore == Giocatore.Rosso ? giocatoreBlu : giocatoreRosso;
        }

        public float PrendiDistanzaGiocatori() {
            return Vector2.Distance(giocatoreRosso.transform.position, giocatoreBlu.transform.position);
        }
        
        // Metodi che vengono chiamati ogni volta 
        private void FixedUpdate() {
            // The mower moves only while the match runs.
            if (inizializzato && !vinto) Tagliaerba();
        }
        // Fine partita: i giocatori si fermano, l'energy drink sparisce
        public void BloccaTutto() {
            giocatoreRosso.enabled = false;
            giocatoreBlu.enabled = false;
            isEnergyDrinkAttivo = false;
            energyDrink.Scompari();
        }

        private void Update() {
            if (!inizializzato || vinto) return;

            // The listener sits at the midpoint between the players, so both are heard evenly.
            audioListener.position = (giocatoreRosso.transform.position + giocatoreBlu.transform.position) / 2f;

            // L'energy drink ricompare tempoEnergyDrink secondi dopo che è stato preso
            if (!isEnergyDrinkAttivo && (timerEnergyDrink += Time.deltaTime) >= tempoEnergyDrink) PrendiEnergyDrink();

            // Chi ha la corona, toccato dall'altro, è spinto via e la perde; poi per tempoInvincibilita nessuno la fa cadere
            timerInvincibilita -= Time.deltaTime;
            // Contact means the centres are no farther apart than the sum of both radii.
            if (timerInvincibilita > 0 || PrendiDistanzaGiocatori() > giocatoreRosso.raggioGiocatore + giocatoreBlu.raggioGiocatore) return;
            GiocatoreKingYard conCorona = giocatoreRosso.hasCorona ? giocatoreRosso : giocatoreBlu.hasCorona ? giocatoreBlu : null;
            if (conCorona == null) return;
            // The holder is pushed away from the other player. If both stand on the same point,
            // the direction is zero, so there is no push but the crown is still lost.
            Vector3 direzione = (conCorona.transform.position - PrendiGiocatoreInverso(conCorona.giocatore).transform.position).normalized;
            // A holder who is already being pushed keeps the crown, and no invincibility starts.
            if (!conCorona.PrendiDanno(direzione * conCorona.potenzaDannoGiocatore)) return;
            conCorona.LasciaCorona();
            timerInvincibilita = tempoInvincibilita;
        }
        
        // Calcola l'area del giardino clampata
        // raggioTransform: transform del raggio
        public void CalcolaAreaGiardinoClampata(Transform raggioTransform) {
            // Il corpo è un cerchio di diametro 1 scalato: l'area rientra del suo raggio da ogni lato
            float raggio = raggioTransform.lossyScale.x / 2f;
            // Aggiorna runs first, and the area then switches to Coordinate so the shrunk bounds
            // are used. With scale 1 the radius is 0.5, so a garden 10 wide becomes 9.
            areaClampGiardino.Aggiorna();
            areaClampGiardino.tipoBox = Box.TipoBox.Coordinate;
            areaClampGiardino.xMinima += raggio;
            areaClampGiardino.xMassima -= raggio;
            areaClampGiardino.yMinima += raggio;
            areaClampGiardino.yMassima -= raggio;
            areaRicalcolata = true;
        }

        // Il tagliaerba rimbalza da un lato all'altro della sua area
        public void Tagliaerba()
        {
            // The position comes from Time.time, not from a running total, so after a stop the
            // mower jumps to where the elapsed time puts it. With speed 3 and a width of 6, at t =
            // 3 the path is 9 and PingPong gives x = min + 3. Both axes share the path, so they
            // bounce with different periods when the sizes differ.
            float percorso = Time.time * velocitaMovimentoTagliaerba;
            Vector3 dimensioni = areaTagliaerba.GetDimensioni();
            tagliaErba.position = new Vector3(areaTagliaerba.xMinima + Mathf.PingPong(percorso, dimensioni.x),
                areaTagliaerba.yMinima + Mathf.PingPong(percorso, dimensioni.y), tagliaErba.position.z);
        }

        // Metodi
        // Prende un energy drink da una delle posizioni casuali
        public void PrendiEnergyDrink() {
            energyDrink.transform.position = posizioniEnergyDrink[randomizerPosizioniEnergyDrink.Estrai()].position;
            energyDrink.Appari();
            isEnergyDrinkAttivo = true;
            // Restarts the countdown used for the next drink.
            timerEnergyDrink = 0;
        }

        private void OnDrawGizmos() {
        }
    }
}
