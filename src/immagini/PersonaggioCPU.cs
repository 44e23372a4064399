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
            // If a target becomes null, the last known position is kept.
            if (targetChase != null) posizioneChase = targetChase.position;
            if (targetRunaway != null) posizioneRunaway = targetRunaway.position;

            timerFrequenzaAggiornamento += Time.deltaTime;
            // Between recalculations the same direction is returned. A frequency of 0 or less
            // recalculates on every call.
            if (timerFrequenzaAggiornamento >= frequenzaAggiornamento) {
                timerFrequenzaAggiornamento = 0;
                direzioneAttuale = TrovaPercorso(risoluzioneDirezioniRaycast);
            }
            return direzioneAttuale;
        }

        /** Algoritmo che cerca di trovare il percorso migliore per raggiungere l'obiettivo posizionato alle coordinate
         * x-target e y-target, cercando di evitare gli ostacoli e di proteggere il target dell'obiettivo da guardare
         * nella direzione opposta
         * @param  {int} risoluzione -  Numero di raycast
         * @param  {Boolean} sensoOrario -  Per rompere possibili ambiguità, il senso orario o antiorario
         * @return {Vector2} - La direzione più libera
         */
        public Vector2 TrovaPercorso(int risoluzione = 16, bool sensoOrario = true) {
            Vector2 posizione = transform.position;
            Vector2 obiettivo;
            if (IsInseguendo()) obiettivo = posizioneChase - posizione;
            else if (IsFuggendo()) obiettivo = posizione - posizioneRunaway;
            else obiettivo = RotateBy(direzioneAttuale == Vector2.zero ? Vector2.up : direzioneAttuale, UnityEngine.Random.Range(-90f, 90f));
            // If the target is exactly on the CPU, this becomes zero, and only obstacles then
            // decide the direction.
            obiettivo.Normalize();

            // Ogni direzione vale quanto va verso l'obiettivo, meno quanto è vicino l'ostacolo che incontra;
            // una direzione che non vale più della migliore di sogliaDirezioneParallela le è parallela e non la sostituisce
            Vector2 migliore = Vector2.zero;
            // Starting at MinValue means the first direction is always accepted.
            float valoreMigliore = float.MinValue;
            for (int i = 0; i < risoluzione; i++) {
                // Directions start at up and are spaced evenly; 16 gives 22.5° steps. With a
                // resolution of 0 the loop never runs and zero is returned.
                Vector2 direzione = RotateBy(Vector2.up, (sensoOrario ? -360f : 360f) * i / risoluzione);
                float valore = Vector2.Dot(direzione, obiettivo);
                RaycastHit2D[] ostacoli = Physics2D.CircleCastAll(posizione, raggioCircleCast, direzione, lunghezzaRaycastPrevisione, layerMask);
                // The penalty ranges from 2 for an obstacle at distance 0 down to 0 at full
                // length. A cast length of 4 with a hit at 1 costs 1.5, enough to sink the
                // direction below a clear one.
                if (ostacoli.Length > 0) valore -= 2f * (1f - ostacoli[0].distance / lunghezzaRaycastPrevisione);
                // Among near ties the earlier direction wins, so sensoOrario decides which side is
                // preferred.
                if (valore > valoreMigliore + sogliaDirezioneParallela) {
                    valoreMigliore = valore;
                    migliore = direzione;
                }
            }

            // Meno accurata, più spesso sbaglia la direzione fino ad angoloErroreMassimo
            if (UnityEngine.Random.Range(0f, 100f) > percentualeAccuratezza)
                migliore = RotateBy(migliore, UnityEngine.Random.Range(-angoloErroreMassimo, angoloErroreMassimo));
            return migliore;
        }

        // Cambia stato della CPU
        public void CambiaStato(Stato stato) {
            if (this.stato == stato) return;
            this.stato = stato;
            // La nuova direzione si cerca subito
            timerFrequenzaAggiornamento = frequenzaAggiornamento;
        }

        public bool IsInseguendo() {
            return stato == Stato.Chase;
        }

        public bool IsFuggendo() {
            return stato == Stato.Runaway;
        }

        public bool IsVagando() {
            return stato == Stato.Wander;
        }

        private void OnDrawGizmos() {
            
        }
        
        /// <summary>
        /// A positive angle rotates counter-clockwise, in degrees unless bUseRadians is set.
        /// </summary>
        private Vector2 RotateBy(Vector2 v, float a, bool bUseRadians = false) {
            if (!bUseRadians) a *= Mathf.Deg2Rad;
            float cos = Mathf.Cos(a), sin = Mathf.Sin(a);
            return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
        }
    }
}
