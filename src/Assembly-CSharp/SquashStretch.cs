/*
 * Squashes and stretches a transform's local scale. The fully stretched and fully squashed shapes
 * keep the product of the axis scales equal to the starting one. Aggiorna precomputes both target
 * scales from stretch, modificatore and asse, and Deforma blends toward one of them by a value of
 * roughly -1 to 1. Update supplies that value from the object's speed when isVelocityBased is set.
 * Otherwise it samples curva over a looping or one-shot cycle and fires events as progress crosses
 * their thresholds.
 */
using System;
using UnityEngine;

public class SquashStretch : MonoBehaviour
{
	/// <summary>
	/// The initial scale and position are captured before Aggiorna runs, because both target scales
	/// are multiples of scalaIniziale and Deforma(0) restores it.
	/// </summary>
	private void Start()
	{
		this.trans = base.transform;
		this.scalaIniziale = this.trans.localScale;
		this.posizioneLocaleIniziale = this.trans.localPosition;
		this.posizioneOldFrame = this.trans.position;
		this.oldPercentualeProgresso = -1f;
		this.animazioneOneShotConclusa = true;
		this.Aggiorna();
	}

	/// <summary>
	/// Grows the event array by one slot and fills the new slot with a fresh event.
	/// </summary>
	private void AggiungiEvento()
	{
		Array.Resize<EventoAnimazione>(ref this.eventiAnimazione, this.eventiAnimazione.Length + 1);
		this.eventiAnimazione[this.eventiAnimazione.Length - 1] = new EventoAnimazione();
	}

	private void Update()
	{
		this.deltaTime = (this.timeIndipendent ? Time.unscaledDeltaTime : Time.deltaTime);
		if (this.isVelocityBased)
		{
			// La deformazione segue la velocità dell'oggetto lungo l'asse
			if (this.deltaTime > 0f)
			{
				// When deltaTime is zero, as under a paused time scale, the previous velocity is
				// kept instead of dividing by zero.
				this.velocitaFramePrecedente = this.velocitaFrameAttuale;
				this.velocitaFrameAttuale = (this.trans.position - this.posizioneOldFrame) / this.deltaTime;
				this.deltaSpeed = this.velocitaFrameAttuale.magnitude - this.velocitaFramePrecedente.magnitude;
			}
			this.posizioneOldFrame = this.trans.position;
			// Speed is never negative, so the sign of direzioneAsse chooses stretch or squash. For
			// example, speed 3 with direzioneAsse -0.2 gives -0.6, a 60% squash.
			this.wantedStretch = Mathf.Clamp(this.velocitaFrameAttuale.magnitude * this.direzioneAsse, -1f, 1f);
			// Eases toward the target at a rate scaled by frame time rather than jumping straight
			// to it.
			this.valoreParametro = Mathf.Lerp(this.valoreParametro, this.wantedStretch, this.velocitaLerpVelocityBased * this.deltaTime);
			this.Deforma(this.valoreParametro);
			return;
		}
		if (!this.isPlaying)
		{
			return;
		}
		if (this.timerPausaTraAnimazioni > 0f)
		{
			this.timerPausaTraAnimazioni -= this.deltaTime;
			return;
		}
		this.oldPercentualeProgresso = this.percentualeProgresso;
		this.percentualeProgresso += this.deltaTime * this.velocita;
		// Clamping to 1 makes the last frame of a cycle read the end of the curve and lets an
		// event at exactly 1 fire.
		bool fineCiclo = this.percentualeProgresso >= 1f;
		if (fineCiclo)
		{
			this.percentualeProgresso = 1f;
		}
		// offsetAnimazione shifts only where the curve is read, wrapping past 1. Event thresholds
		// still compare against the unshifted progress.
		this.valoreParametro = this.curva.Evaluate(Mathf.Repeat(this.percentualeProgresso + this.offsetAnimazione, 1f));
		this.Deforma(this.valoreParametro);
		for (int i = 0; i < this.eventiAnimazione.Length; i++)
		{
			EventoAnimazione evento = this.eventiAnimazione[i];
			// An event fires once per cycle, on the frame where progress crosses its threshold.
			// For example, a step from 0.3 to 0.4 fires an event at 0.35. Null entries are
			// skipped.
			if (evento != null && this.oldPercentualeProgresso < evento.percentualeProgressoEmittente && this.percentualeProgresso >= evento.percentualeProgressoEmittente)
			{
				evento.OnAnimazioneEmessa.Invoke();
			}
		}
		if (fineCiclo)
		{
			this.percentualeProgresso = 0f;
			this.oldPercentualeProgresso = -1f;
			this.timerPausaTraAnimazioni = this.pausaTraAnimazioni;
			// In looping mode this flag stays true, so the cycle restarts after the pause.
			if (!this.animazioneOneShotConclusa)
			{
				// Fine del one shot: torna alla scala di partenza
				this.animazioneOneShotConclusa = true;
				this.isPlaying = false;
				this.Deforma(0f);
			}
		}
	}

	/// <summary>
	/// Calcola la scala di massimo stretch e di massimo squash dallo stretch, dal modificatore e dall'asse.
	/// </summary>
	private void Aggiorna()
	{
		// Se lo stretch è negativo non deforma
		this.scalaMassima = 1f + Mathf.Max(0f, this.stretch) * this.modificatore;
		// Example: stretch 0.5 and modificatore 1 give 1.5 for stretch and about 0.667 for squash.
		this.scalaMinima = 1f / this.scalaMassima;
		this.volume = this.scalaIniziale.x * this.scalaIniziale.y * this.scalaIniziale.z;
		this.scalaStretch = Vector3.Scale(this.scalaIniziale, this.FattoriScala(this.scalaMassima));
		this.scalaSquash = Vector3.Scale(this.scalaIniziale, this.FattoriScala(this.scalaMinima));
	}

	/// <summary>
	/// Fattori di scala che allungano l'asse del fattore dato e stringono gli altri mantenendo il volume.
	/// </summary>
	private Vector3 FattoriScala(float fattore)
	{
		// Every branch keeps the product of the three factors at 1. For X_Z, that is f times 1/f²
		// times f.
		switch (this.asse)
		{
		case Asse.X:
			return new Vector3(fattore, 1f / fattore, 1f);
		case Asse.Z:
			return new Vector3(1f / Mathf.Sqrt(fattore), 1f / Mathf.Sqrt(fattore), fattore);
		case Asse.X_Z:
			return new Vector3(fattore, 1f / (fattore * fattore), fattore);
		// Any other axis value takes this branch, which stretches Y and shrinks X.
		default:
			return new Vector3(1f / fattore, fattore, 1f);
		}
	}

	/// <summary>
	/// Applica la deformazione: 0 scala di partenza, 1 stretch massimo, -1 squash massimo.
	/// </summary>
	private void Deforma(float valore)
	{
		// LerpUnclamped lets curve values beyond ±1 overshoot past the precomputed stretch or
		// squash.
		this.trans.localScale = Vector3.LerpUnclamped(this.scalaIniziale, (valore >= 0f) ? this.scalaStretch : this.scalaSquash, Mathf.Abs(valore));
		if (this.mantieniPivotAllaBase)
		{
			SpriteRenderer spriteRenderer = base.GetComponent<SpriteRenderer>();
			float baseSprite = (spriteRenderer != null && spriteRenderer.sprite != null) ? spriteRenderer.sprite.bounds.min.y : -0.5f;
			// Keeps the sprite's lower edge in place. With bounds.min.y at -0.5 and the y scale
			// going from 1 to 1.5, the object moves up 0.25, leaving the edge at -0.5 from the
			// start position.
			this.trans.localPosition = new Vector3(this.posizioneLocaleIniziale.x, this.posizioneLocaleIniziale.y + baseSprite * (this.scalaIniziale.y - this.trans.localScale.y), this.posizioneLocaleIniziale.z);
		}
	}

	/// <summary>
	/// Fa partire un'animazione one shot: un ciclo della curva, poi si ferma.
	/// </summary>
	public void PlayOneShot()
	{
		// Also clears any pending pause, so the cycle starts on the next Update.
		this.animazioneOneShotConclusa = false;
		this.percentualeProgresso = 0f;
		this.oldPercentualeProgresso = -1f;
		this.timerPausaTraAnimazioni = 0f;
		this.isPlaying = true;
	}

	private void BottonePlayOneShot()
	{
		this.PlayOneShot();
	}

	private void OnValidate()
	{
		// Recomputes the target scales whenever inspector values change.
		this.Aggiorna();
	}

	[Range(-1f, 1f)]
	[SerializeField]
	[Tooltip("Valore di partenza della scala (se negativo non deforma).")]
	[Header("Valori Scale")]
	public float stretch;

	[Range(0.001f, 2f)]
	[SerializeField]
	[Tooltip("Modificatore di quanto lo \"Stretch\" deforma nel corso dell'animazione.")]
	public float modificatore;

	[Tooltip("Specifica l'asse X, Y o Z della deformazione.")]
	public Asse asse;

	[Tooltip("Mantieni il pivot sempre alla base dello sprite.")]
	public bool mantieniPivotAllaBase;

	[Header("Parametro della velocità")]
	[Tooltip("Se attivo, passa a velocità based.")]
	public bool isVelocityBased;

	[Tooltip("Modifica la velocità di interpolazione della deformazione.")]
	public float velocitaLerpVelocityBased;

	[Range(-1f, 1f)]
	[Tooltip("Quanto forte deve essere l'effetto.")]
	public float direzioneAsse;

	[Header("Animazione")]
	[Space(15f)]
	// [Tooltip("Se attivo, il gameobject avrà la scale deformato all'indietro.")]
	[Header("Main")]
	[Tooltip("Attiva la riproduzione dell'animazione.")]
	public bool isPlaying;

	[Tooltip("Velocità di riproduzione dell'animazione.")]
	public float velocita;

	[Tooltip("Se attivo, la velocità non dipenderà dalla timescale.")]
	public bool timeIndipendent;

	[Tooltip("Curva dell'animazione della deformazione.")]
	public AnimationCurve curva;

	[Tooltip("Secondi di pausa tra due riproduzioni consecutive.")]
	public float pausaTraAnimazioni;

	[Range(0f, 1f)]
	[Tooltip("A che punto della curva l'animazione deve parte [0-1].")]
	public float offsetAnimazione;

	[ReadOnly]
	[Range(0f, 1f)]
	public float percentualeProgresso;

	[Header("Eventi Animazione")]
	[Space(15f)]
	[Header("PlayOneShot")]
	[Space(15f)]
	[SerializeField]
	private bool inspector_bottone_PlayOneShot;

	/// <summary>
	/// Checked on every animation frame, and entries may be null.
	/// </summary>
	public EventoAnimazione[] eventiAnimazione = new EventoAnimazione[1];

	[SerializeField]
	private bool inspector_bottone_54;

	private Transform trans;

	private Vector3 scalaIniziale;

	private Vector3 posizioneLocaleIniziale;

	private float scalaMassima;

	private float scalaMinima;

	private float volume;

	private Vector3 scalaSquash;

	private Vector3 scalaStretch;

	private float deltaTime;

	private float timerPausaTraAnimazioni;

	/// <summary>
	/// Progress at the previous frame. Together with the current progress, it detects threshold
	/// crossings.
	/// </summary>
	private float oldPercentualeProgresso;

	private bool animazioneOneShotConclusa;

	/// <summary>
	/// The last value passed to Deforma. In velocity mode it is the eased state carried from frame
	/// to frame.
	/// </summary>
	private float valoreParametro;

	private Vector3 velocitaFrameAttuale;

	private Vector3 velocitaFramePrecedente;

	private Vector3 posizioneOldFrame;

	private float deltaSpeed;

	private float wantedStretch;
}
