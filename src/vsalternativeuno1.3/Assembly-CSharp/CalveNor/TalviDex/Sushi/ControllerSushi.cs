using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Sushi
{
    public class ControllerSushi : ControllerLivello
    {
        public float velocitaRotazione;
        public int numeroPezziInGioco;
        public int puntiInMenoPerErrore;
        public float difficoltaCPU;

        [Header("Impostazioni Cpu")]
        public ValoreDifficolta sogliaErroreCPU;

        [Header("Scripts")]
        public BacchetteSushi giocatoreBlu;
        public Rotazione scriptRotazione;

        public AudioClip[] suoniErrore;
        public AudioClip[] suoniPreso;
        public AudioClip[] suoniPresoOnigiri;
        public AudioClip[] suoniChomp;

        public Transform telecamera;
        public Transform cerchioInMezzo;
        public Transform cerchioInMezzoBordo;
        public Transform[] posizioniInizialiPezzi;
        public GameObject prefabSashimi;

        public GameObject[] pezziInCampo;
        private bool isCreatingPezzi;

        private float timerErroreCPU;
        private float sogliaErroreCPURicavata;

        public override void Start()
        {
        }

        private IEnumerator InizializzaCoroutine()
        {
            yield break;
        }

        public override void Inizializza()
        {
        }

        private void Update()
        {
        }

        public void Mancato(Giocatore giocatore)
        {
        }

        public void TogliPezzo(Giocatore giocatore, bool isOnigiri = false)
        {
        }

        public void PezziFiniti()
        {
        }

        public IEnumerator PezziFinitiCoroutine()
        {
            yield break;
        }

        private void CreaPezzi()
        {
        }

        private IEnumerator CreaPezziCoroutine()
        {
            yield break;
        }
    }
}
