using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.WhackAMole
{
    /// <summary>
    /// Acchiappa la talpa: le talpe escono dalle buche con la bandana del colore di un giocatore; colpire una talpa prima che
    /// torni giù dà il punto al giocatore del suo colore, fino ai punti per vincere. Contro la CPU il Blu colpisce le sue
    /// talpe da solo, tanto più svelto quanto è difficile.
    /// </summary>
    public class ControllerWhackAMole : ControllerLivello
    {
        [Header("Talpe")]
        public BucaTalpa[] buche;
        [Tooltip("Secondi che una talpa resta fuori")]
        public float vitaTalpa = 1.2f;
        [Tooltip("Secondi tra l'uscita di una talpa e la prossima (minimo, massimo)")]
        public Vector2 intervalloUscita = new Vector2(0.4f, 0.9f);
        public int numeroMassimoTalpeFuori = 3;
        [Tooltip("Curva della talpa che rientra nella buca")]
        public AnimationCurve in_curve;
        [Tooltip("Secondi che la CPU mette a colpire una sua talpa (alla difficoltà massima, alla minima)")]
        public Vector2 tempoReazioneCPU = new Vector2(0.4f, 1.6f);

        [Header("Stato")]
        public Partita partita;
        [Tooltip("Le talpe fuori dalla buca o che ci stanno tornando")]
        [ReadOnly] public int leanTweenAttivi;
        private float timerUscita;

        private void Awake()
        {
            foreach (var buca in buche) buca.GetComponent<Touchable>().actionDown += _ => Colpisci(buca);
        }

        public override void Inizializza()
        {
            base.Inizializza();
            partita.stato = Partita.StatoPartita.InGioco;
        }

        private void Update()
        {
            if (partita.GetStatoPartita() != Partita.StatoPartita.InGioco) return;

            timerUscita -= Time.deltaTime;
            if (timerUscita > 0 || leanTweenAttivi >= numeroMassimoTalpeFuori) return;

            timerUscita = Random.Range(intervalloUscita.x, intervalloUscita.y);
            EsciTalpa();
        }

        /// <summary>
        /// Da una buca vuota a caso esce una talpa con il colore di un giocatore a caso; se è della CPU, la CPU la colpirà
        /// </summary>
        public void EsciTalpa()
        {
            var nascoste = Array.FindAll(buche, b => b.IsNascosta());
            if (nascoste.Length == 0) return;

            var buca = nascoste[Random.Range(0, nascoste.Length)];
            buca.coloreTalpa = Random.Range(0, 2) == 0 ? Giocatore.Rosso : Giocatore.Blu;
            leanTweenAttivi += 1;
            buca.EsciTalpa(buca.coloreTalpa);
            if (CPU && buca.coloreTalpa == Giocatore.Blu) StartCoroutine(ColpisciCPU(buca));
        }

        /// <summary>
        /// Una talpa fuori colpita resta stordita e dà il punto al giocatore del suo colore
        /// </summary>
        public void Colpisci(BucaTalpa buca)
        {
            if (!buca.IsFuori() || partita.GetStatoPartita() != Partita.StatoPartita.InGioco) return;

            buca.Colpita();
            if (AumentaPunteggioGiocatore(buca.coloreTalpa, tempoAttesaVittoria: 1f))
                partita.stato = Partita.StatoPartita.Finita;
        }

        private IEnumerator ColpisciCPU(BucaTalpa buca)
        {
            yield return new WaitForSeconds(Mathf.Lerp(tempoReazioneCPU.y, tempoReazioneCPU.x, difficoltaCalcolata + Random.Range(-0.2f, 0.2f)));
            if (buca.coloreTalpa == Giocatore.Blu) Colpisci(buca);
        }
    }
}
