using System;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.Pittura
{
    /// <summary>
    /// Runs a painting match: a countdown, scores set once a second from each colour's share of the
    /// painted floor, timed power-up spawns, and where the CPU roller heads.
    /// </summary>
    public class ControllerPittura : ControllerLivello
    {
        [Header("PROPRIETA'")]
        [Range(0,1)] public float difficolta;
        public float durataPartita;
        /// <summary>
        /// Chance out of 100. It is tried once a second after the spawn threshold has passed.
        /// </summary>
        [Range(0,100)] public float percentualePowerUpOgniSecondo = 10;
        /// <summary>
        /// Range in seconds (x to y) for the delay before spawn attempts start. A new delay is
        /// drawn at each spawn.
        /// </summary>
        public Vector2 limitiSogliaTempoPowerUp;
        public Color coloreRosso;
        public Color coloreBlu;
        public float tolleranza;
        
        [ReadOnly] public bool matchInCorso;
        [ReadOnly] public bool powerUpInCampo;
        public Box boxPowerUp;

        [Header("COMPONENTI")]
        public Transform rulloBlu;
        public Transform rulloRosso;
        
        public CameraDrawTexture scriptCheDisegna;
        public TextMeshPro scrittaSecondi;

        [ButtonInspector(nameof(AttivaPowerUp1))] [SerializeField] private bool inspector_bottone_10;
        [ButtonInspector(nameof(AttivaPowerUp2))] [SerializeField] private bool inspector_bottone_28;
        [ButtonInspector(nameof(DisattivaPowerUp1))] [SerializeField] private bool inspector_bottone_1;
        [ButtonInspector(nameof(DisattivaPowerUp2))] [SerializeField] private bool inspector_bottone_43;
        
        // Start is called before the first frame update
        public override void Start()
        {
            // Il quad mostra quello che la telecamera dipinge: copre tutta la sua vista
            quadRenderTexture.localScale = new Vector3(2 * telecamera.orthographicSize * telecamera.aspect, 2 * telecamera.orthographicSize, 1);
            base.Start();
        }

        public override void Inizializza()
        {
            base.Inizializza();
            // Every Inizializza overwrites the inspector value with the level's computed
            // difficulty. CompariPowerUp uses it as a 0–1 probability.
            difficolta = difficoltaCalcolata;
            // Contro la CPU il rullo Blu è suo; la CPU insegue il rullo Rosso
            rulloBlu.GetComponent<RulloPittura>().giocatore.giocatoreCPU = CPU;
            target = rulloRosso;
            powerUpInCampo = false;
            powerUp.gameObject.SetActive(false);
            // Arms the first spawn delay before the match starts.
            GeneraTempoPowerUp();
            timer = durataPartita;
            matchInCorso = true;
            partita.stato = Partita.StatoPartita.InGioco;
        }
        
        #region Private

        private void CompariPowerUp()
        {
            powerUpInCampo = true;
            powerUp.transform.position = boxPowerUp.Random();
            // The int overload of Random.Range excludes its maximum, so 0..2 covers exactly the
            // three enum values. A new type needs this bound raised.
            powerUp.Crea((PitturaPowerUp.TipoPowerUp)Random.Range(0, 3));
            // La CPU va a prenderlo tanto più spesso quanto è difficile
            if (Random.value < difficolta) target = powerUp.transform;
            // The next delay is drawn now, but it only starts counting after Raccolto clears
            // powerUpInCampo.
            GeneraTempoPowerUp();
        }
        
        private void GeneraTempoPowerUp()
        {
            timerPowerUp = 0;
            sogliaTempoPowerUp = Random.Range(limitiSogliaTempoPowerUp.x, limitiSogliaTempoPowerUp.y);
        }
        
        // Update is called once per frame
        void Update()
        {
            if (partita.GetStatoPartita() != Partita.StatoPartita.InGioco) return;

            timer -= Time.deltaTime;
            // Rounded up, so 2.3 s left reads 3, and 0 shows only once time is spent.
            timerMatch = Mathf.CeilToInt(timer);
            scrittaSecondi.text = timerMatch.ToString();

            // I colori si contano una volta al secondo
            timerAggiornamento += Time.deltaTime;
            // Reset to zero rather than reduced by one, so the leftover fraction is dropped and
            // checks come at least a second apart.
            if (timerAggiornamento >= 1)
            {
                timerAggiornamento = 0;
                ControllaColori();
            }

            // Senza power-up in campo, passata la soglia, ogni secondo ne compare uno con la percentuale data
            if (!powerUpInCampo)
            {
                // While the field is empty, the CPU goes back to chasing the red roller and drops
                // any old power-up target.
                target = rulloRosso;
                timerPowerUp += Time.deltaTime;
                if (timerPowerUp >= sogliaTempoPowerUp)
                {
                    // Subtracting one instead of resetting retries once a second. With threshold 5
                    // and 10%, rolls happen near 5 s, 6 s, 7 s and so on until one succeeds.
                    timerPowerUp -= 1;
                    if (Random.Range(0f, 100f) < percentualePowerUpOgniSecondo) CompariPowerUp();
                }
            }

            if (timer > 0) return;

            // Tempo scaduto: vince chi ha dipinto più pavimento
            matchInCorso = false;
            partita.stato = Partita.StatoPartita.Finita;
            // Scores are taken again here, so the winner reflects the last frame rather than the
            // last once-a-second check.
            ControllaColori();
            // A tie passes null to Vittoria.
            Vittoria(punteggioRosso == punteggioBlu ? null : GetGiocatoreConPunteggioMaggiore(), 1f);
        }

        #endregion
        
        #region Public

        public void OnDrawGizmos()
        {
            boxPowerUp.Disegna(Color.yellow);
        }

        /// <summary>
        /// I punti di ogni giocatore sono la percentuale del pavimento dipinta con il suo colore
        /// </summary>
        public void ControllaColori()
        {
            // The share is scaled by 100 and rounded, so 0.374 becomes 37 points.
            var rosso = Mathf.RoundToInt(scriptCheDisegna.PercentualeColore(coloreRosso, tolleranza) * 100);
            var blu = Mathf.RoundToInt(scriptCheDisegna.PercentualeColore(coloreBlu, tolleranza) * 100);
            // The difference is passed, possibly negative, so the score ends up equal to the
            // current share. Going from 30 to 25 passes -5.
            AumentaPunteggioGiocatore(global::Giocatore.Rosso, rosso - punteggioRosso, false);
            AumentaPunteggioGiocatore(global::Giocatore.Blu, blu - punteggioBlu, false);
        }

        /// <summary>
        /// I colori cambiano proprietario: il pavimento dipinto passa all'avversario e ogni rullo dipinge con il nuovo colore
        /// del suo giocatore
        /// </summary>
        public void ScambiaProprietarioColore(Giocatore giocatore)
        {
            (coloreRosso, coloreBlu) = (coloreBlu, coloreRosso);
            // After the swap, the floor already painted red counts as blue at the next
            // ControllaColori, and each trail paints in its player's new colour.
            rulloRosso.GetComponent<RulloPittura>().trail.material.color = coloreRosso;
            rulloBlu.GetComponent<RulloPittura>().trail.material.color = coloreBlu;
        }

        public Giocatore GetLastPlayerTouch() => inputController.ultimoGiocatore;

        #endregion

        #region Inspector

        // I power-up velocità e ingrandimento al rullo 1 (Rosso) o 2 (Blu), e tolti
        private void AttivaPowerUp1() => AttivaPowerUp(rulloRosso, true);
        private void AttivaPowerUp2() => AttivaPowerUp(rulloBlu, true);
        private void DisattivaPowerUp1() => AttivaPowerUp(rulloRosso, false);
        private void DisattivaPowerUp2() => AttivaPowerUp(rulloBlu, false);

        private static void AttivaPowerUp(Transform rullo, bool attiva)
        {
            var rulloPittura = rullo.GetComponent<RulloPittura>();
            if (attiva)
            {
                rulloPittura.MettiPowerUpVelocita();
                rulloPittura.MettiPowerUpIngrandimento();
            }
            else
            {
                rulloPittura.TogliPowerUpVelocita();
                rulloPittura.TogliPowerUpIngrandimento();
            }
        }

        #endregion

        public Partita partita;
        public InputController inputController;
        [Tooltip("Dove va il rullo della CPU: il rullo Rosso, o il power-up")]
        public Transform target;

        public Transform quadRenderTexture;
        public Camera telecamera;

        public float timer;
        public PitturaPowerUp powerUp;

        private float timerAggiornamento;
        
        [SerializeField] [ReadOnly] private float timerPowerUp;
        private int timerMatch;
        private float sogliaTempoPowerUp;
    }
}
