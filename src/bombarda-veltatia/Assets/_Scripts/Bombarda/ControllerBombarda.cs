using System;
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
        public int vitaIniziale;

        public float tempoPerDifficoltaMassima;
        public AnimationCurve curvaAumentoDifficolta;
        public Vector2 intervalloTempoSpawn;
        public Vector2 intervalloVelocitaPendolo;

        [Header("Posizioni")]
        public Transform puntoCampoAltoSinistra;
        public Transform puntoCampoBassoDestra;
        public Bombarda giocatoreRosso;
        public Bombarda giocatoreBlu;

        public Shaker shaker;
        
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
        float timer;
        
        override public void Start()
        {
            base.Start();
            velocitaSoldati = velocitaSoldatiMinima;
            timerSpawn = intervalloTempoSpawn.x;
        }

        void Update()
        {
            if ((stato == Stato.PrimoTempo || stato == Stato.SecondoTempo) && tempoRimasto > 0)
            {
                timer += Time.deltaTime;
                tempoGiocoNormalizzato = timer / cur.durataPartita;
                difficoltaGiocoNormalizzato = tempoGiocoNormalizzato / tempoPerDifficoltaMassima;
                difficoltaGiocoNormalizzato = curvaAumentoDifficolta.Evaluate(difficoltaGiocoNormalizzato);
                velocitaSoldati = Mathf.Lerp(velocitaSoldatiMinima, velocitaSoldatiMassima, difficoltaGiocoNormalizzato);
                velocitaGlobalePendoli = Mathf.Lerp(intervalloVelocitaPendolo.x, intervalloVelocitaPendolo.y, difficoltaGiocoNormalizzato);
                velocitaGlobalePendoli = Mathf.Floor(velocitaGlobalePendoli * 100) / 100;
                
                if (timerSpawn > 0)
                {
                    timerSpawn -= Time.deltaTime;
                }
                else
                {
                    timerSpawn = Mathf.Lerp(intervalloTempoSpawn.x, intervalloTempoSpawn.y, difficoltaGiocoNormalizzato);
                    timer += timerSpawn;
                    SpawnaSoldati();
                }
            }
        }

        public void SpawnaSoldati()
        {
            giocatoreRosso.SpawnaSoldato(Vector3.Lerp(puntoCampoAltoSinistra.position, puntoCampoBassoDestra.position, UnityEngine.Random.Range(0, 1f)));
            giocatoreBlu.SpawnaSoldato(Vector3.Lerp(puntoCampoAltoSinistra.position, puntoCampoBassoDestra.position, UnityEngine.Random.Range(0, 1f)));
        }
        
        public Bombarda PrendiGiocatoreInverso(Bombarda bombarda)
        {
            if (bombarda == giocatoreRosso)
                return giocatoreBlu;
            return giocatoreRosso;
        }
    }
}
