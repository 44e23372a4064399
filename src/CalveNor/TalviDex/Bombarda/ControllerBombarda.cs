/*
 * Runs a match between the two child cannons: Start marks the Blu cannon as CPU when CPU is set,
 * calls each cannon's Inizializza so they register as giocatoreRosso and giocatoreBlu, and starts
 * the Partita coroutine. Partita moves stato through the two halves to Fine, and the cannons read
 * stato before accepting input or shots. During play Update raises a difficulty value over time
 * that sets soldier speed, pendulum speed and how often a pair of soldiers spawns, one per side.
 */
using System;
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Bombarda
{
    public class ControllerBombarda : ControllerLivello
    {
        [Header("Giocatore")]
        public float velocitaSoldatiMinima;
        public float velocitaSoldatiMassima;
        [ReadOnly]
        public float velocitaSoldati;
        public float sogliaSpawn;
        /// <summary>
        /// Read by each Bombarda in Inizializza to scale its damage flash.
        /// </summary>
        public int vitaIniziale;

        /// <summary>
        /// Fraction of the whole match at which the curve input reaches 1; 0.5 means mid-match.
        /// </summary>
        public float tempoPerDifficoltaMassima;
        public AnimationCurve curvaAumentoDifficolta;
        /// <summary>
        /// x is the first spawn delay and the gap at zero difficulty, y the gap at full difficulty.
        /// </summary>
        public Vector2 intervalloTempoSpawn;
        public Vector2 intervalloVelocitaPendolo;

        [Header("Posizioni")]
        public Transform puntoCampoAltoSinistra;
        public Transform puntoCampoBassoDestra;
        public Bombarda giocatoreRosso;
        public Bombarda giocatoreBlu;

        public Shaker shaker;

        [Header("Partita")]
        public ImpostazioniPartita cur;
        [Tooltip("Secondi tra la fine del secondo tempo e la vittoria: le ultime esplosioni danno i loro punti")]
        public float attesaFinePartita;
        public LayerMask layerMaskCampo;
        [ReadOnly]
        public Stato stato;
        [ReadOnly]
        public float tempoRimasto;
        [ReadOnly]
        public float velocitaGlobalePendoli;
        
        [Header("Debug")]
        [ReadOnly]
        [SerializeField]
        private float tempoGiocoNormalizzato;
        [ReadOnly]
        [SerializeField]
        private float difficoltaGiocoNormalizzato;
        
        [ButtonInspector("Lancia Cannone (TESTING)")]
        [SerializeField]
        [EnableInPlayMode]
        private bool inspector_bottone_35;
        
        float timerSpawn = 0;
        /// <summary>
        /// Seconds of play across both halves; nothing here resets it.
        /// </summary>
        float timer;
        
        override public void Start()
        {
            base.Start();
            foreach (Bombarda bombarda in GetComponentsInChildren<Bombarda>())
            {
                // Only Blu can be CPU, and cpu must be set before Inizializza reads it.
                bombarda.cpu = CPU && bombarda.giocatore == Giocatore.Blu;
                bombarda.Inizializza();
            }
            // StartCoroutine runs Partita up to its first yield, so stato and tempoRimasto are set
            // before the first Update.
            StartCoroutine(Partita());
            velocitaSoldati = velocitaSoldatiMinima;
            timerSpawn = intervalloTempoSpawn.x;
        }

        void Update()
        {
            if ((stato == Stato.PrimoTempo || stato == Stato.SecondoTempo) && tempoRimasto > 0)
            {
                timer += Time.deltaTime;
                // With durataPartita 120 and tempoPerDifficoltaMassima 0.5, 30 s in gives 0.25 and
                // a curve input of 0.5; past 60 s the input exceeds 1, and Mathf.Lerp clamps the
                // curve output used below.
                tempoGiocoNormalizzato = timer / cur.durataPartita;
                difficoltaGiocoNormalizzato = tempoGiocoNormalizzato / tempoPerDifficoltaMassima;
                difficoltaGiocoNormalizzato = curvaAumentoDifficolta.Evaluate(difficoltaGiocoNormalizzato);
                velocitaSoldati = Mathf.Lerp(velocitaSoldatiMinima, velocitaSoldatiMassima, difficoltaGiocoNormalizzato);
                velocitaGlobalePendoli = Mathf.Lerp(intervalloVelocitaPendolo.x, intervalloVelocitaPendolo.y, difficoltaGiocoNormalizzato);
                // Cut to two decimals, so 1.237 becomes 1.23.
                velocitaGlobalePendoli = Mathf.Floor(velocitaGlobalePendoli * 100) / 100;
                
                if (timerSpawn > 0)
                {
                    timerSpawn -= Time.deltaTime;
                }
                else
                {
                    // The next gap is chosen at the current difficulty, and the pair spawns in the
                    // frame the countdown ran out.
                    timerSpawn = Mathf.Lerp(intervalloTempoSpawn.x, intervalloTempoSpawn.y, difficoltaGiocoNormalizzato);
                    SpawnaSoldati();
                }
            }
        }

        public void SpawnaSoldati()
        {
            // Each spawn point is a random point on the straight segment between the two corner
            // transforms, not anywhere in the rectangle they span.
            giocatoreRosso.SpawnaSoldato(Vector3.Lerp(puntoCampoAltoSinistra.position, puntoCampoBassoDestra.position, UnityEngine.Random.Range(0, 1f)));
            giocatoreBlu.SpawnaSoldato(Vector3.Lerp(puntoCampoAltoSinistra.position, puntoCampoBassoDestra.position, UnityEngine.Random.Range(0, 1f)));
        }
        
        /// <summary>
        /// La partita: due tempi di metà durataPartita ciascuno; finito il secondo non si spara più e, contati i punti
        /// delle ultime esplosioni, vince chi ne ha di più
        /// </summary>
        IEnumerator Partita()
        {
            // stato++ steps PrimoTempo, SecondoTempo, then Fine, which ends the loop; each half
            // counts down durataPartita/2 seconds of frame time, 60 s each for a durataPartita of
            // 120.
            for (stato = Stato.PrimoTempo; stato != Stato.Fine; stato++)
            {
                for (tempoRimasto = cur.durataPartita / 2; tempoRimasto > 0; tempoRimasto -= Time.deltaTime)
                    yield return null;
            }
            yield return new WaitForSeconds(attesaFinePartita);
            // A tie passes null to Vittoria.
            Vittoria(punteggioRosso == punteggioBlu ? null : GetGiocatoreConPunteggioMaggiore());
        }

        public Bombarda PrendiGiocatoreInverso(Bombarda bombarda)
        {
            // Any bombarda other than giocatoreRosso, null included, maps to giocatoreRosso.
            if (bombarda == giocatoreRosso)
                return giocatoreBlu;
            return giocatoreRosso;
        }

        /// <summary>
        /// Order matters: Partita advances stato with ++ and stops at Fine.
        /// </summary>
        public enum Stato
        {
            PrimoTempo,
            SecondoTempo,
            Fine
        }

        [Serializable]
        public class ImpostazioniPartita
        {
            [Tooltip("Durata dei due tempi insieme, in secondi")]
            public float durataPartita;
        }
    }
}
