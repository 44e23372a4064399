using UnityEngine;

namespace CalveNor.TalviDex.Astronavi
{
	/// <summary>
	/// La nave di un giocatore: vola nella direzione data dal suo joystick (e la tiene quando il joystick torna al centro)
	/// dentro i limiti del campo. Chi prende la stella accende la freccia e per timerMorte secondi uccide l'altra nave,
	/// che intanto fugge; il buco nero uccide chi lo tocca. Morendo avvisa il controller.
	/// </summary>
	public class Astronave : MonoBehaviour
	{
		public Giocatore giocatore;

		public Joystick joystick;

		public float velocita = 3f;

		[Tooltip("Accesa quando questa nave ha preso la stella")]
		public GameObject frecciaGrafica;

		[ReadOnly]
		public bool isfugging;

		[ReadOnly]
		public bool morta;

		private ControllerAstronavi controller;

		private float timerMorte;

		private float timerFreccia;

		private Transform limiteAltoDx;

		private Transform limiteBassoSx;

		private Vector3 posizioneIniziale;

		private Vector2 direzione;

		private void Awake()
		{
			this.posizioneIniziale = base.transform.position;
		}

		public void InizializzaController(ControllerAstronavi controller)
		{
			this.controller = controller;
		}

		public void InizializzaPadre(float timerMorte, Transform limiteAltoDx, Transform limiteBassoSx, Transform limiteBox2, Transform limiteBox1)
		{
			this.timerMorte = timerMorte;
			this.limiteAltoDx = limiteAltoDx;
			this.limiteBassoSx = limiteBassoSx;
		}

		/// <summary>
		/// Nuovo round: la nave torna viva al suo posto, ferma, senza freccia
		/// </summary>
		public void InizializzaGame()
		{
			base.transform.position = this.posizioneIniziale;
			this.direzione = Vector2.zero;
			this.morta = false;
			this.isfugging = false;
			this.timerFreccia = 0f;
			this.frecciaGrafica.SetActive(false);
			base.gameObject.SetActive(true);
		}

		/// <summary>
		/// La stella è stata presa dal giocatore di quel joystick: se è il mio accendo la freccia, altrimenti fuggo
		/// </summary>
		public void AttivaFrecciaGrafica(Transform joystick)
		{
			bool presaDaMe = joystick == this.joystick.transform;
			this.frecciaGrafica.SetActive(presaDaMe);
			this.isfugging = !presaDaMe;
			this.timerFreccia = this.timerMorte;
		}

		public void Morire()
		{
			if (this.morta)
			{
				return;
			}
			this.morta = true;
			base.gameObject.SetActive(false);
			if (this.giocatore == Giocatore.Rosso)
			{
				this.controller.OnMorteAstronave1(Time.time);
			}
			else
			{
				this.controller.OnMorteAstronave2(Time.time);
			}
		}

		private void Update()
		{
			if (this.timerFreccia > 0f && (this.timerFreccia -= Time.deltaTime) <= 0f)
			{
				this.frecciaGrafica.SetActive(false);
				this.isfugging = false;
			}
			if (!this.controller.canTap || this.controller.isfugging)
			{
				return;
			}
			if (this.joystick.direzione.sqrMagnitude > 0.0001f)
			{
				this.direzione = this.joystick.direzione.normalized;
			}
			Vector3 posizione = base.transform.position + (Vector3)(this.direzione * this.velocita * Time.deltaTime);
			posizione.x = Mathf.Clamp(posizione.x, this.limiteBassoSx.position.x, this.limiteAltoDx.position.x);
			posizione.y = Mathf.Clamp(posizione.y, this.limiteBassoSx.position.y, this.limiteAltoDx.position.y);
			base.transform.position = posizione;
		}

		private void OnTriggerEnter2D(Collider2D altro)
		{
			this.OnTriggerStay2D(altro);
		}

		/// <summary>
		/// La stella si prende, il buco nero uccide, e la nave con la freccia uccide quella che fugge
		/// </summary>
		private void OnTriggerStay2D(Collider2D altro)
		{
			if (this.morta || this.controller.isfugging)
			{
				return;
			}
			if (altro.gameObject == this.controller.stella)
			{
				AudioManager.Instance.Play(this.controller.suonoStella);
				this.controller.PrendiStella(this.joystick.transform, this.giocatore);
			}
			else if (altro.gameObject == this.controller.bucoNero)
			{
				this.Morire();
			}
			else if (this.frecciaGrafica.activeSelf && altro.GetComponent<Astronave>() is { isfugging: true } preda)
			{
				preda.Morire();
			}
		}
	}
}
