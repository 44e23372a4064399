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
            
        }
        
        public override void Inizializza() {
            
        }

        public GiocatoreKingYard PrendiGiocatoreInverso(Giocatore giocatore) {
            return null;
        }

        public float PrendiDistanzaGiocatori() {
            return 0f;
        }
        
        // Metodi che vengono chiamati ogni volta 
        private void FixedUpdate() {
            
        }
        public void BloccaTutto() {
            
        }

        private void Update() {
            
        }
        
        // Calcola l'area del giardino clampata
        // raggioTransform: transform del raggio
        public void CalcolaAreaGiardinoClampata(Transform raggioTransform) {

        }

        public void Tagliaerba()
        {
            
        }

        // Metodi
        // Prende un energy drink da una delle posizioni casuali
        public void PrendiEnergyDrink() {
        }

        private void OnDrawGizmos() {
        }
    }
}
