using System;
using UnityEngine;

namespace CalveNor.TalviDex.KingYard {
    public class PersonaggioCPU : MonoBehaviour {
        public enum Stato {
            Chase,  // Inseguimento
            Runaway,  // Fuga
            Wander,  // Vagabondaggio
        }

        public Stato stato;
        [Tooltip("Lunghezza del raggio che verrà lanciato per calcolare il percorso")] [Header("CircleCast")]
        public float lunghezzaRaycastPrevisione;
        [Tooltip("Secondi ogni quanto deve ricalcolare la direzione, per evitare ricalcoli non necessari per ogni frame")]
        public float frequenzaAggiornamento;
        [Tooltip("Numero di raycast che verranno lanciati per trovare la direzione migliore")]
        public int risoluzioneDirezioniRaycast;
        [Tooltip("Soglia di scarto per cui una determinata direzione verrà ritenuta parallela ad un altro")]
        public float sogliaDirezioneParallela;
        [Tooltip("Grandezza del raggio attorno al PNG")]
        public float raggioCircleCast;
        [Tooltip("Una minore percentuale rende il comportamento più randomico")]
        [Range(1, 100)] public float percentualeAccuratezza;
        [Tooltip("Un minor angolo permette una maggiore accuratezza")]
        public float angoloErroreMassimo;
        [Tooltip("Layer per cui i raycast entreranno in contatto")]
        public LayerMask layerMask;
        [Header("Chase")] 
        [ReadOnly] 
        public Vector2 direzioneAttuale;
        [Header("Obiettivo di ricerca chase")]
        public Transform targetChase;
        public Transform targetRunaway;
        private Vector2 posizioneChase = new Vector2(0, 0);
        private Vector2 posizioneRunaway = new Vector2(0, 0);
        
        private float timerFrequenzaAggiornamento;

        // Metodo che ritorna la direzione 
        public Vector2 Aggiorna() {
            return Vector2.zero;
        }

        /** Algoritmo che cerca di trovare il percorso migliore per raggiungere l'obiettivo posizionato alle coordinate
         * x-target e y-target, cercando di evitare gli ostacoli e di proteggere il target dell'obiettivo da guardare
         * nella direzione opposta
         * @param  {int} risoluzione -  Numero di raycast
         * @param  {Boolean} sensoOrario -  Per rompere possibili ambiguità, il senso orario o antiorario
         * @return {Vector2} - La direzione più libera
         */
        public Vector2 TrovaPercorso(int risoluzione = 16, bool sensoOrario = true) {
            return Vector2.zero;
        }

        // Cambia stato della CPU
        public void CambiaStato(Stato stato) {
        }

        public bool IsInseguendo() {
            return false;
        }

        public bool IsFuggendo() {
            return false;
        }

        public bool IsVagando() {
            return false;
        }

        private void OnDrawGizmos() {
            
        }
        
        private Vector2 RotateBy(Vector2 v, float a, bool bUseRadians = false) {
            return new Vector2(0, 0);
        }
    }
}
