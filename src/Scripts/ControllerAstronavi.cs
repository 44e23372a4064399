using UnityEngine;

namespace CalveNor.TalviDex.Astronavi
{
	public partial class ControllerAstronavi : ControllerLivello
	{
		public override void Start()
		{
			base.Start();
			this.Inizializza();
			foreach (Giocatore giocatore in this.giocatori)
			{
				giocatore.InizializzaGame();
			}
		}

		public override void Inizializza()
		{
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
			if (this.esisteStella)
			{
				this.stellaCollider = this.stella.GetComponent<CircleCollider2D>();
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
				if (!this.astronaveBlu.isfugging && !this.isfugging && !this.astronaveRosso.isfugging)
				{
					this.CreaBucoNero();
				}
			}
		}

		public void CreaBucoNero()
		{
			if (this.timerBucoNero > this.sogliaBucoNero && !this.isCreandoBucoNero)
			{
				this.isCreandoBucoNero = true;
				base.StartCoroutine(this.CreaBucoNeroCoroutine());
			}
		}

		public void ScompariBucoNero()
		{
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
			this.stella.gameObject.SetActive(false);
			this.astronaveBlu.AttivaFrecciaGrafica(joystick);
			this.astronaveRosso.AttivaFrecciaGrafica(joystick);
			this.timerStella = 0f;
		}

		public ControllerAstronavi()
		{
		}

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

		private CircleCollider2D stellaCollider;

		private CircleCollider2D bucoNeroCollider;

		private bool isCreandoStella;

		private bool isCreandoBucoNero;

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
