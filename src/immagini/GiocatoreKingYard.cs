using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.KingYard {
    public class GiocatoreKingYard : MonoBehaviour {
        // Variabili
        [Header("Variabili")]
        [SerializeField] public Giocatore giocatore;
        [SerializeField] public float raggioGiocatore;
        [SerializeField] public float modificatoreRallentamento;
        [SerializeField] public float tempoRallentamento;
        [SerializeField] public float modificatoreVelocita;
        [SerializeField] public float tempoVelocita;
        [SerializeField] public float distanzaMassimaPerPrendereEnergyDrinkCPU;
        [SerializeField] public float potenzaDannoGiocatore = 30f;
        [SerializeField] public float potenzaDannoTagliaErba = 50f;
        
        [Header("Script di riferimento")] 
        [SerializeField] public PersonaggioCPU scriptCPU;

        [SerializeField] public ParticleSystem particelleStelline;
        [SerializeField] public ParticleSystem particelleSudore;
        
        [SerializeField] public ControllerKingYard controller;
        
        [SerializeField] public CalveNor.TalviDex.GuardieLadri.Personaggio personaggio;
        [SerializeField] public ParticleSystem ormeDx;
        [SerializeField] public ParticleSystem ormeSx;
        [SerializeField] public Transizione coronaInTesta;

        [SerializeField] public AudioClip suonoColpito;
        [SerializeField] public AudioClip suonoCoronaPresa;
        [SerializeField] public AudioClip suonoVelocita;
        [SerializeField] public AudioClip suonoTic;
        [SerializeField] public AudioClip[] suoniFango;

        [ReadOnly] public bool isRallentato;
        private float timerRallentato;
        
        [ReadOnly] public bool isVelocizzato;
        private float timerVelocizzato;
        
        [ReadOnly] public bool hasCorona;
        private float timerCorona;

        [ReadOnly] public bool isPrendendoDanno = false;
        
        private void FixedUpdate() {
            
        }

        private void Update() {
            
        }

        public void OnTriggerEnter2D(Collider2D collider) {
            
        }

        // Metodi di gioco
        public void PrendiCorona() {
        }
        public void LasciaCorona() {
        }
        public void Infangati() {
            
        }
        
        public void Sfangati()
        {
            
        }

        public void Velocizzati()
        {
            
        }

        public void VelocizzatiFinito()
        {
            
        }

        
        public bool PrendiDanno(Vector3 direzione) {
            return false;
        }

        private IEnumerator CoroutinePrendiDanno(Vector3 direzione) {
            yield break;
        }

        private void OnDrawGizmos() {
            
        }
    }
}
