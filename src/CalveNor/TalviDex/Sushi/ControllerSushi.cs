using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Sushi
{
    /// <summary>
    /// A sushi round: players pinch pieces off a rotating plate. The round ends when the pieces run
    /// out or the time does.
    /// </summary>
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
        /// <summary>
        /// I secondi che restano alla partita: un onigiri preso ne aggiunge
        /// </summary>
        private float tempoRimasto;

        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Il piatto sta fermo finché i pezzi non sono tutti in tavola, poi gira
        /// </summary>
        private IEnumerator InizializzaCoroutine()
        {
            scriptRotazione.velocita = 0f;
            timerErroreCPU = 0f;
            // The CPU threshold is read once per initialization, from the current difficulty
            // setting.
            sogliaErroreCPURicavata = sogliaErroreCPU.PrendiValore(impostazioneDifficolta);
            // Each initialization restarts the full round time.
            tempoRimasto = DURATA_IN_SECONDI_DEL_ROUND;
            CreaPezzi();
            // The plate starts turning only after the last piece has been spawned.
            yield return new WaitWhile(() => isCreatingPezzi);
            scriptRotazione.velocita = velocitaRotazione;
        }

        public override void Inizializza()
        {
            base.Inizializza();
            StartCoroutine(InizializzaCoroutine());
        }

        private void Update()
        {
            // Nothing ticks before initialization, after the end, or while pieces spawn. So the
            // clock doesn't run during spawning.
            if (!inizializzato || vinto || isCreatingPezzi) return;

            // Finito il tempo, la partita finisce come quando finiscono i pezzi
            tempoRimasto -= Time.deltaTime;
            if (tempoRimasto <= 0f)
            {
                PezziFiniti();
                return;
            }
            if (!CPU) return;

            // La CPU pinza (con probabilità difficoltaCPU) un pezzo che sta sotto le sue bacchette da sogliaErroreCPURicavata
            // secondi: più la soglia è lunga, più il pezzo gira via prima che le bacchette arrivino
            bool pezzoSotto = Physics2D.OverlapCircle(giocatoreBlu.posizioneSushi.position, giocatoreBlu.raggioCerchioSushi, giocatoreBlu.layerMaskSushi) != null;
            // Any frame with no piece under the chopsticks resets the timer, so only continuous
            // overlap counts.
            timerErroreCPU = pezzoSotto ? timerErroreCPU + Time.deltaTime : 0f;
            if (timerErroreCPU < sogliaErroreCPURicavata) return;
            // The timer resets whether or not the pinch happens. The CPU gets one roll with chance
            // difficoltaCPU per threshold elapsed.
            timerErroreCPU = 0f;
            if (Random.value < difficoltaCPU) giocatoreBlu.Pizzica();
        }

        /// <summary>
        /// Una pinzata a vuoto costa puntiInMenoPerErrore punti
        /// </summary>
        public void Mancato(Giocatore giocatore)
        {
            if (vinto) return;
            AudioManager.Instance.Play(suoniErrore);
            // The score goes down by puntiInMenoPerErrore.
            AumentaPunteggioGiocatore(giocatore, -puntiInMenoPerErrore, false);
        }

        /// <summary>
        /// Un pezzo portato alla bocca è un punto; finiti i pezzi, finisce la partita
        /// </summary>
        public void TogliPezzo(Giocatore giocatore, bool isOnigiri = false)
        {
            if (vinto) return;
            AudioManager.Instance.Play(isOnigiri ? suoniPresoOnigiri : suoniPreso);
            AudioManager.Instance.Play(suoniChomp);
            // If AumentaPunteggioGiocatore returns true, the check for remaining pieces is
            // skipped.
            if (AumentaPunteggioGiocatore(giocatore, 1, true, null, 1f)) return;
            // Inactive pieces count as taken. A single active piece keeps the round going.
            foreach (GameObject pezzo in pezziInCampo)
                if (pezzo.activeSelf) return;
            PezziFiniti();
        }

        /// <summary>
        /// Un onigiri preso allunga la partita di quei secondi
        /// </summary>
        public void AggiungiTempo(float secondi)
        {
            tempoRimasto += secondi;
        }

        public void PezziFiniti()
        {
            // The vinto guard makes the ending run once, even when time and pieces run out in the
            // same frame.
            if (vinto) return;
            vinto = true;
            StartCoroutine(PezziFinitiCoroutine());
        }

        /// <summary>
        /// Il piatto si ferma e dopo un attimo vince chi ha più punti (a pari punti nessuno)
        /// </summary>
        public IEnumerator PezziFinitiCoroutine()
        {
            scriptRotazione.velocita = 0f;
            yield return new WaitForSeconds(1f);
            // A tie passes null, so no player wins.
            Vittoria(punteggioRosso == punteggioBlu ? null : GetGiocatoreConPunteggioMaggiore());
        }

        private void CreaPezzi()
        {
            // Only one spawn runs at a time; a second one would overwrite pezziInCampo midway.
            if (!isCreatingPezzi) StartCoroutine(CreaPezziCoroutine());
        }

        /// <summary>
        /// Mette numeroPezziInGioco pezzi sul piatto, uno alla volta, alle posizioni iniziali: girano con lui
        /// </summary>
        private IEnumerator CreaPezziCoroutine()
        {
            isCreatingPezzi = true;
            pezziInCampo = new GameObject[numeroPezziInGioco];
            for (int i = 0; i < numeroPezziInGioco; i++)
            {
                // Positions repeat by modulo: with 3 positions, the fourth piece goes to position
                // 0. An empty array throws DivideByZeroException. Pieces are parented to the
                // rotating transform.
                pezziInCampo[i] = Instantiate(prefabSashimi, posizioniInizialiPezzi[i % posizioniInizialiPezzi.Length].position, Quaternion.identity, scriptRotazione.transform);
                pezziInCampo[i].SetActive(true);
                // 10 pieces take about 1 s to place.
                yield return new WaitForSeconds(0.1f);
            }
            isCreatingPezzi = false;
        }
    }
}
