/*
 * Runs a two-ship duel round by round. Start and Inizializza wire the death callbacks and give
 * both ships the play-area and box limits. Each frame, Update advances the star and black-hole
 * timers, and once a threshold passes it starts a spawn coroutine. The isCreando flags keep one
 * spawn of each kind running at a time. Every death ends in DelayFineGioco, which awards the point
 * and resets the round. The isfugging flag is shared: it blocks repeated round ends and holds back
 * new black holes.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.Astronavi
{
	public partial class ControllerAstronavi : ControllerLivello
	{
		/// <summary>
		/// Ships are reset with InizializzaGame only after Inizializza has given them their
		/// controller and limits.
		/// </summary>
		public override void Start()
		{
			base.Start();
			this.Inizializza();
			foreach (Astronave giocatore in this.giocatori)
			{
				giocatore.InizializzaGame();
			}
		}

		public override void Inizializza()
		{
			base.Inizializza();
			// Ship deaths wait 0.5 s before the outcome is read, so a second death in that window
			// counts as a draw. Objective and helper deaths end the round at once.
			this.OnMorteAstronave1 = delegate(float valore)
			{
				base.StartCoroutine(this.DelayFineGioco(0.5f));
			};
			this.OnMorteAstronave2 = delegate(float valore)
			{
				base.StartCoroutine(this.DelayFineGioco(0.5f));
			};
			this.OnMorteObiettivo = delegate()
			{
				base.StartCoroutine(this.DelayFineGioco(0f));
			};
			// Assumes giocatori holds at least two ships. Killing both makes DelayFineGioco see
			// equal morta flags, so nobody scores.
			this.OnMorteAiutante = delegate()
			{
				this.giocatori[0].Morire();
				this.giocatori[1].Morire();
				this.metodoMorteAiutante = "Ucciso";
				base.StartCoroutine(this.DelayFineGioco(0f));
			};
			this.astronaveBlu.InizializzaController(this);
			this.astronaveBlu.InizializzaPadre(this.timerMorte, this.limiteAltoDx, this.limiteBassoSx, this.limiteBox2, this.limiteBox1);
			this.astronaveRosso.InizializzaController(this);
			this.astronaveRosso.InizializzaPadre(this.timerMorte, this.limiteAltoDx, this.limiteBassoSx, this.limiteBox2, this.limiteBox1);
			// The collider and start position are cached only when the star exists. Update and
			// DelayFineGioco use them only under the same flag.
			if (this.esisteStella)
			{
				this.stellaCollider = this.stella.GetComponent<CircleCollider2D>();
				this.posizioneStella = this.stella.transform.position;
			}
			if (this.esisteBucoNero)
			{
				this.bucoNeroCollider = this.bucoNero.GetComponent<CircleCollider2D>();
			}
		}

		private void Update()
		{
			if (this.esisteStella)
			{
				// The star timer runs only while neither ship is touching the star.
				if (!this.astronaveBlu.GetComponent<CircleCollider2D>().IsTouching(this.stellaCollider) && !this.astronaveRosso.GetComponent<CircleCollider2D>().IsTouching(this.stellaCollider))
				{
					this.timerStella += Time.deltaTime;
				}
				if (!this.isCreandoStella && this.timerStella >= this.sogliaStella)
				{
					this.CreaStella();
				}
			}
			if (this.esisteBucoNero)
			{
				if (!this.astronaveBlu.GetComponent<CircleCollider2D>().IsTouching(this.bucoNeroCollider) && !this.astronaveRosso.GetComponent<CircleCollider2D>().IsTouching(this.bucoNeroCollider))
				{
					this.timerBucoNero += Time.deltaTime;
				}
				// CreaBucoNero has its own threshold and in-progress checks. This gate keeps it
				// from starting while any round end is pending.
				if (!this.astronaveBlu.isfugging && !this.isfugging && !this.astronaveRosso.isfugging)
				{
					this.CreaBucoNero();
				}
			}
		}

		public void CreaBucoNero()
		{
			// Setting the flag before starting the coroutine stops the next frame's Update from
			// launching a second one.
			if (this.timerBucoNero > this.sogliaBucoNero && !this.isCreandoBucoNero)
			{
				this.isCreandoBucoNero = true;
				base.StartCoroutine(this.CreaBucoNeroCoroutine());
			}
		}

		public void ScompariBucoNero()
		{
			// Resetting the timer here means the next black hole needs a full new threshold after
			// every disappearance.
			if (this.bucoNero.gameObject.activeSelf)
			{
				this.bucoNero.gameObject.SetActive(false);
				this.timerBucoNero = 0f;
			}
		}

		public void CreaStella()
		{
			if (this.timerStella > this.sogliaStella && !this.isCreandoStella)
			{
				this.isCreandoStella = true;
				base.StartCoroutine(this.CreaStellaCoroutine());
			}
		}

		public void PrendiStella(Transform joystick, Giocatore giocatore)
		{
			// The star is hidden rather than destroyed, so CreaStellaCoroutine can move and
			// reactivate it later.
			this.stella.gameObject.SetActive(false);
			this.astronaveBlu.AttivaFrecciaGrafica(joystick);
			this.astronaveRosso.AttivaFrecciaGrafica(joystick);
			this.timerStella = 0f;
		}

		/// <summary>
		/// Fine del round: dopo l'attesa la nave rimasta viva prende il punto (nessun punto se muoiono entrambe o nessuna);
		/// se la partita non è finita ricomincia un round come il primo: navi al loro posto, stella al centro, niente buco nero
		/// </summary>
		public IEnumerator DelayFineGioco(float attesa)
		{
			// A second death in the same round finds the flag already set and returns. This way
			// the point is awarded once.
			if (this.isfugging)
			{
				yield break;
			}
			this.isfugging = true;
			yield return new WaitForSeconds(attesa);
			// Example: red dead and blue alive means Blu scores. When both flags match, nobody
			// scores and the round resets. If the scoring call returns true, the method stops here
			// and isfugging stays set.
			bool mortoRosso = this.astronaveRosso.morta;
			if (mortoRosso != this.astronaveBlu.morta && base.AumentaPunteggioGiocatore(mortoRosso ? Giocatore.Blu : Giocatore.Rosso))
			{
				yield break;
			}
			// Resets every ship, then removes the black hole and restores the star to the position
			// cached in Inizializza.
			foreach (Astronave giocatore in this.giocatori)
			{
				giocatore.InizializzaGame();
			}
			this.ScompariBucoNero();
			this.timerBucoNero = 0f;
			if (this.esisteStella)
			{
				this.stella.transform.position = this.posizioneStella;
				this.stella.transform.localScale = Vector3.one;
				this.stella.SetActive(true);
				this.timerStella = 0f;
			}
			this.isfugging = false;
		}

		/// <summary>
		/// La stella non presa se ne va (velocitaUscita), ricompare in un punto a caso del box e cresce (velocitaEntrata)
		/// </summary>
		private IEnumerator CreaStellaCoroutine()
		{
			Transform trasformStella = this.stella.transform;
			// The step is per frame, not per second. From scale one, a step of 0.5 covers the
			// distance of about 1.73 in four frames. A star that was taken is already inactive, so
			// this shrink is skipped.
			while (this.stella.activeSelf && trasformStella.localScale.x > 0f)
			{
				trasformStella.localScale = Vector3.MoveTowards(trasformStella.localScale, Vector3.zero, this.velocitaUscita);
				yield return null;
			}
			trasformStella.localScale = Vector3.zero;
			trasformStella.position = this.PuntoNelBox();
			this.stella.SetActive(true);
			AudioManager.Instance.Play(this.suonoStellaCreata);
			// At 0.03 per frame, growing back to full size takes about 58 frames. The timer and
			// flag are cleared only once growth ends.
			while (trasformStella.localScale.x < 1f)
			{
				trasformStella.localScale = Vector3.MoveTowards(trasformStella.localScale, Vector3.one, this.velocitaEntrata);
				yield return null;
			}
			this.timerStella = 0f;
			this.isCreandoStella = false;
		}

		/// <summary>
		/// Il buco nero compare in un punto a caso del box, resta tempoRimaneBucoNero secondi e scompare
		/// </summary>
		private IEnumerator CreaBucoNeroCoroutine()
		{
			this.bucoNero.transform.position = this.PuntoNelBox();
			this.bucoNero.SetActive(true);
			this.suonoBucoNero.Play();
			yield return new WaitForSeconds(this.tempoRimaneBucoNero);
			this.ScompariBucoNero();
			this.isCreandoBucoNero = false;
		}

		private Vector3 PuntoNelBox()
		{
			// Picks x and y independently between the two box corners. z is fixed at 0 for the 2D
			// plane.
			return new Vector3(Random.Range(this.limiteBox1.position.x, this.limiteBox2.position.x), Random.Range(this.limiteBox1.position.y, this.limiteBox2.position.y), 0f);
		}

		public ControllerAstronavi()
		{
		}

		/// <summary>
		/// Thresholds are compared against timers that grow by Time.deltaTime, so they are in
		/// seconds.
		/// </summary>
		[Header("GESTIONE BUCO NERO")]
		public float sogliaBucoNero = 0.05f;

		public float tempoRimaneBucoNero = 2f;

		public float sogliaStella = 0.05f;

		[Header("Transform")]
		public Transform limiteAltoDx;

		public Transform limiteBassoSx;

		[Header("GameObjects")]
		public GameObject stella;

		public float velocitaEntrata = 0.03f;

		public float velocitaUscita = 0.5f;

		public Transform limiteBox1;

		public Transform limiteBox2;

		[Header("Prefabs")]
		public Astronave astronaveBlu;

		public Astronave astronaveRosso;

		public Muovi movimentoAsteroide;

		public GameObject bucoNero;

		public AudioSource suonoBucoNero;

		public AudioClip suonoStella;

		public AudioClip suonoStellaCreata;

		[Header("Partita")]
		public Astronave[] giocatori;

		[Tooltip("Per quanti secondi la nave che ha preso la stella può uccidere l'altra")]
		public float timerMorte = 5f;

		public bool esisteStella = true;

		public bool esisteBucoNero = true;

		[Tooltip("Il round è finito: si aspetta il prossimo (niente buco nero)")]
		[ReadOnly]
		public bool isfugging;

		[ReadOnly]
		public string metodoMorteAiutante;

		/// <summary>
		/// The float argument is ignored by the handlers assigned in Inizializza.
		/// </summary>
		public Action<float> OnMorteAstronave1;

		public Action<float> OnMorteAstronave2;

		public Action OnMorteObiettivo;

		public Action OnMorteAiutante;

		/// <summary>
		/// Set only when the star exists, and used to put it back in place at each round reset.
		/// </summary>
		private Vector3 posizioneStella;

		private CircleCollider2D stellaCollider;

		private CircleCollider2D bucoNeroCollider;

		private bool isCreandoStella;

		private bool isCreandoBucoNero;

		/// <summary>
		/// Counts seconds without a ship touching the black hole. It is zeroed when the hole
		/// disappears and at every round reset.
		/// </summary>
		private float timerBucoNero;

		private float timerStella;

		[SerializeField]
		[ButtonInspector]
		private bool inspector_bottone_17;

		[SerializeField]
		[ButtonInspector]
		private bool inspector_bottone_172;

		[SerializeField]
		[ButtonInspector]
		private bool inspector_bottone_1721;
	}
}
