using UnityEngine;

namespace CalveNor.TalviDex.Basket
{
    /// <summary>
    /// Basket: i giocatori tirano a turno la palla, ognuno nel suo canestro. Chi tira prende la palla con il suo
    /// touchable, la porta alla posizione giusta e la lascia: la palla vola verso il canestro, e un canestro è un punto.
    /// Contro la CPU il Blu è CPU_Basket, che muove una mano e fa il suo tocco.
    /// </summary>
    public class ControllerBasket : ControllerLivello
    {
        public enum Modalita
        {
            Normale_2_GIOCATORI
        }

        public enum Player2
        {
            GIOCATORE,
            CPU
        }

        [Header("Modalità")]
        public Modalita modalita;
        [ReadOnly] public Player2 player2;

        [Header("Palla")]
        public Rigidbody palla;
        [Tooltip("I touchable della palla, uno per giocatore")]
        public Touchable touchableRosso;
        public Touchable touchableBlu;
        [Tooltip("Dove la palla aspetta il tiro di ogni giocatore")]
        public Transform partenzaRosso;
        public Transform partenzaBlu;
        [Tooltip("Dove ogni giocatore deve lasciare la palla perché vada nel canestro")]
        public Transform miraRosso;
        public Transform miraBlu;
        public CambiaTrailWidth trailPalla;

        [Header("Canestri")]
        [Tooltip("Il canestro in cui segna il Rosso")]
        public Transform canestroRosso;
        [Tooltip("Il canestro opposto, in cui segna il Blu")]
        public Transform canestroOpposto;

        [Header("Tiro")]
        [Tooltip("Secondi di volo dalla posizione giusta al canestro")]
        public float tempoVolo = 1.6f;
        [Tooltip("Sotto questa altezza la palla che vola è un tiro sbagliato")]
        public float altezzaMinima = -6f;
        [Tooltip("Distanza orizzontale dal canestro entro cui l'assist attira la palla che scende")]
        public float raggioAssist = 0.4f;
        public float forzaAssist = 5f;
        public float tempoAttesa = 0.5f;

        [Header("Stato")]
        [Tooltip("Il touchable di chi tira ora (nullo mentre la palla vola)")]
        [ReadOnly] public Touchable touchable;
        [Tooltip("Dove chi tira ora deve lasciare la palla")]
        [ReadOnly] public Vector3 posizioneGiusta;
        [ReadOnly] public Giocatore turno;
        [ReadOnly] public bool eventoSegnaUnPunto;
        [Tooltip("Secondi in cui l'assist resta tolto, dopo che la palla ha toccato il bordo")]
        [ReadOnly] public float timerAssistTolto;

        private Camera telecamera;
        private Canestro canestroTiro;
        private Tocco toccoPalla;
        private bool inVolo;
        private float tempoTiro;

        /// <summary>
        /// Ascolta i tocchi dei due touchable della palla e le sue collisioni con bordi e reti dei canestri
        /// </summary>
        public override void Start()
        {
            telecamera = Camera.main;
            foreach (var touchablePalla in new[] { touchableRosso, touchableBlu })
            {
                touchablePalla.actionDown += PrendiPalla;
                touchablePalla.actionMove += MuoviPalla;
                touchablePalla.actionUp += LanciaPalla;
            }
            var callback = palla.GetComponent<TriggerCollisionCallback>();
            callback.eventiCollisione3D.eventoCollisionEnter.AddListener(ToccaCanestro);
            callback.eventiTrigger3D.eventoTriggerEnter.AddListener(EntraInCanestro);

            base.Start();
        }

        /// <summary>
        /// Contro la CPU il touchable Blu riceve solo il tocco della CPU; il primo tiro è del Rosso
        /// </summary>
        public override void Inizializza()
        {
            base.Inizializza();

            player2 = CPU ? Player2.CPU : Player2.GIOCATORE;
            touchableBlu.enabled = !CPU;
            NuovoTiro(Giocatore.Rosso);
        }

        /// <summary>
        /// La palla aspetta ferma il tiro del giocatore alla sua partenza
        /// </summary>
        private void NuovoTiro(Giocatore giocatore)
        {
            turno = giocatore;
            inVolo = eventoSegnaUnPunto = false;
            toccoPalla = null;
            palla.isKinematic = true;
            palla.velocity = Vector3.zero;
            palla.transform.position = (giocatore == Giocatore.Rosso ? partenzaRosso : partenzaBlu).position;
            posizioneGiusta = (giocatore == Giocatore.Rosso ? miraRosso : miraBlu).position;
            touchable = giocatore == Giocatore.Rosso ? touchableRosso : touchableBlu;
            controller.Turno(giocatore);
        }

        private void ProssimoTiro()
        {
            NuovoTiro(turno == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso);
        }

        private void PrendiPalla(Tocco tocco)
        {
            if (tocco.touchable == touchable && !vinto) toccoPalla = tocco;
        }

        private void MuoviPalla(Tocco tocco)
        {
            if (tocco == toccoPalla) palla.transform.position = PuntoDelMondo(tocco);
        }

        /// <summary>
        /// Lasciata la palla, parte con la velocità che dalla posizione giusta la porta nel canestro in tempoVolo:
        /// lasciata altrove, arriva spostata di altrettanto
        /// </summary>
        private void LanciaPalla(Tocco tocco)
        {
            if (tocco.touchable != touchable || vinto) return;

            canestroTiro = (turno == Giocatore.Rosso ? canestroRosso : canestroOpposto).GetComponent<Canestro>();
            palla.transform.position = PuntoDelMondo(tocco);
            palla.isKinematic = false;
            palla.velocity = (canestroTiro.entrataPalla.position - posizioneGiusta) / tempoVolo - Physics.gravity * (tempoVolo / 2);
            touchable = null;
            toccoPalla = null;
            inVolo = true;
            eventoSegnaUnPunto = false;
            tempoTiro = Time.time;
        }

        /// <summary>
        /// Il punto del mondo sotto il dito, alla profondità della palla
        /// </summary>
        private Vector3 PuntoDelMondo(Tocco tocco)
        {
            var profondita = telecamera.WorldToScreenPoint(palla.position).z;
            return telecamera.ScreenToWorldPoint(new Vector3(tocco.posizione.x, tocco.posizione.y, profondita));
        }

        private void ToccaCanestro(Collision collisione)
        {
            var canestro = collisione.gameObject.GetComponentInParent<Canestro>();
            if (canestro != null) canestro.ToccaBordo(collisione);
        }

        private void EntraInCanestro(Collider rete)
        {
            var canestro = rete.GetComponentInParent<Canestro>();
            if (canestro != null && inVolo) canestro.PallaInRete();
        }

        /// <summary>
        /// La palla in volo: nel canestro è un punto per chi ha tirato, sotto altezzaMinima è un tiro sbagliato;
        /// finché scende verso il canestro, l'assist (se non è tolto) la attira al centro
        /// </summary>
        private void Update()
        {
            if (timerAssistTolto > 0) timerAssistTolto -= Time.deltaTime;
            if (!inVolo || vinto) return;

            if (eventoSegnaUnPunto)
            {
                inVolo = eventoSegnaUnPunto = false;
                palla.isKinematic = true;
                palla.velocity = Vector3.zero;
                if (!AumentaPunteggioGiocatore(turno, 1, true, null, tempoAttesa))
                    LeanTween.delayedCall(gameObject, tempoAttesa, ProssimoTiro);
                return;
            }
            if (palla.position.y < altezzaMinima)
            {
                ProssimoTiro();
                return;
            }

            trailPalla.CambiaWidth(Mathf.Clamp01((Time.time - tempoTiro) / tempoVolo));
            var versoCentro = canestroTiro.entrataPalla.position - palla.position;
            versoCentro.y = 0;
            if (timerAssistTolto <= 0 && palla.velocity.y < 0 && versoCentro.magnitude < raggioAssist)
                palla.position += versoCentro * Mathf.Min(1f, forzaAssist * Time.deltaTime);
        }
    }
}
