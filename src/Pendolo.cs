/*
 * Rotates this object about one local axis, offset from its starting angles, as a progress value
 * runs from 0 to 1 across the ordered animation events. Each frame, Update advances the progress
 * at the current event's speed. It picks the event that owns that slice of the progress and
 * evaluates that event's curve to get the rotation. PlayOneShot restarts progress at 0 and sets
 * isPlaying. Update clears isPlaying and resets the progress once it reaches 1. OnValidate and
 * Update share tempoNormalizzato, the per-frame progress step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pendolo : MonoBehaviour
{
	[Tooltip("")]
	public bool				isPlaying;
	[Space(3), Tooltip("")]
	[SerializeField] Asse	asseRotazione;
	[Tooltip("Angolo di oscillazione del Pendolo/Anta espresso in Euler Angles.")]
	public float			angolo	= 45;
	[Tooltip("Velocità dell'oscillazione quando non sono presenti eventi in Eventi Animazione. Una velocità di 1 completa l'animazione in 1 secondo, un valore di 0.5 la completa in 2 secondi e così via.")]
	public float			velocita = 1;
	[Tooltip("Se impostato su true, indipendentemente dalla velocità impostata nel parametro Velocità in apertura e Velocità in chiusura e dalla curva animata in Curva apertura e chiusura, il GameObject a cui è attaccato il componente sarà animato nella stessa quantità di tempo in apertura e in chiusura. Usare questo parametro per dare un senso di inerzia al Pendolo Se impostato su true, nell'Inspector al posto dei parametri Velocità in apertura e Velocità in chiusura e Curva apertura verrà visualizzato solo il parametro Velocità, mentre la variabile Curva chiusura nel codice verrà sovrascritta in runtime con il valore impostato per Curva apertura.")]
	public bool			timeIndipendent;
	/// <summary>
	/// Curta dell'animazione di apertura e chiusura. Impostare in modo corretto il parametro Curva in chiusura per fare in modo che curve chiusura assomigli ad un gradino specularmente alla curva di apertura.
	/// </summary>
	[Tooltip("Curva di animazione dell'attraversamento in apertura e in chiusura")]
	public AnimationCurve	curva;
	[Tooltip("Tempo, espresso in secondi, da attendere tra una transizione dell'animazione e la seguente. Ad esempio, se lo stato oneShot è false, se questo parametro è uguale a 1, quando la belle raggiunge l'angolo di apertura massima anteriore o posteriore, prima di tornare nella posizione di angolo 0 (1/2 del ciclo), resterà ferma per 1 secondo. Se, invece, la bell è in stato oneShot, allora alla prima metà del ciclo di animazione si arresterà per 1 secondo prima di completare il resto del ciclo.")]
	public float			pausaTraAnimazioni;
	[Tooltip("Percentuale del ciclo dell'animazione di apertura e chiusura dopo la quale attivare un sistema di particellare")] [Range(0.0001f, 1)]
	public float			offsetAnimazione = 0.01f;
	[RangeStackable(1f, 100f, 1f), ReadOnly]
	public float			percentualeProgresso = 0;

	/// <summary>
	/// Bottone per avviare automaticamente l'attraversamento avanti e indietro
	/// </summary>
	[ButtonInspector("Simula Interazione", nameof(BottonePlayOneShot))] [EnableInPlayMode] [Space(3), SerializeField] private bool inspector_bottone_PlayOneShot;
	[Header("Inserisci gli eventi di animazione") ] [Space(3), Reordable(iconPath = "GameObject Icon", displayValue = "velocita")]
	public EventoAnimazione[] eventiAnimazione;
	
	[ButtonInspector("NULL", "Qualsiasi metodo può essere usato. ")] [SerializeField] private bool inspector_bottone_54;
	/// <summary>
	/// Local Euler angles captured in Start; every rotation Update applies is added on top of
	/// these, so Start must run before playback.
	/// </summary>
	private Vector3	angoliIniziali;
	private Transform trans;
	private float tempo;
	private float valoreParametro;
	/// <summary>
	/// Held as a float but always cast to int when used to index eventiAnimazione.
	/// </summary>
	private float currentKeyframe = 0;
	/// <summary>
	/// Valore del parametro percentualeProgresso all'ultima chiamata dell'Update. Serve ad evitare che molte informazioni dell'Inspector siano aggiornate ad ogni frame quando il pendolo è in movimento, evitando sprechi di memoria
	/// </summary>
	private float oldPercentualeProgresso = 0;
	/// <summary>
	/// Tempo normalizzato
	/// </summary>
	private float tempoNormalizzato = 0;
	/// <summary>
	/// Deltatime
	/// </summary>
	private float deltaTime = 0;
	/// <summary>
	/// Timer dell'avanzamento della pausa tra un attraversamento e l'altro
	/// </summary>
	private float timerPausaTraAnimazioni = 0;
	/// <summary>
	/// Set back to true by Update when a run reaches full progress.
	/// </summary>
	private bool animazioneOneShotConclusa = true;

	/// <summary>
	/// Grows eventiAnimazione by one default event, or creates a one-element array when it is null.
	/// </summary>
	private void AggiungiEvento()
	{
		if( this.eventiAnimazione == null )
		{
			EventoAnimazione[] nuoviEventi = new EventoAnimazione[] { new EventoAnimazione() };
			this.eventiAnimazione = nuoviEventi;
		}else
		{
			Array.Resize(ref this.eventiAnimazione, this.eventiAnimazione.Length + 1);
			this.eventiAnimazione[this.eventiAnimazione.Length - 1] = new EventoAnimazione();
		}
	}
	
	private void Start()
	{
		this.trans = this.transform;
		this.angoliIniziali = this.trans.localEulerAngles;
	}

	private void Update()
	{
		// Questo ciclo esegue lo script se ci sono eventiAnimazione
		if (this.eventiAnimazione.Length > 0)
		{
			// Questo ciclo pilota l'animazione se l'oggetto è in movimento
			if (this.isPlaying == true || (timeIndipendent == true && oldPercentualeProgresso != percentualeProgresso))
			{
				// Cached so that both computations of tempoNormalizzato below use the same frame
				// time.
				this.deltaTime = Time.deltaTime;
				// ai fini del calcolo, imposta il percorso di animazione ad 1 se timeIndipendent è true
				if (timeIndipendent == true)
				{
					// With angolo forced to 1, the step becomes deltaTime times speed and the
					// rotation equals the raw curve value in degrees.
					angolo = 1;
				}
			

				// Advances using the step computed on the previous frame (or in OnValidate), so a
				// run's first frame can move by zero; MoveTowards caps progress at exactly 1,
				// which the completion check below relies on.
				this.percentualeProgresso = Mathf.MoveTowards(this.percentualeProgresso, 1, this.tempoNormalizzato);
				// Example: deltaTime 0.02, speed 1, angolo 45 gives a step of about 0.00044
				// progress per frame.
				this.tempoNormalizzato = this.deltaTime * this.eventiAnimazione[(int)this.currentKeyframe].velocita / this.angolo;
				// A single event with speed 0 can never advance, so the frame exits before
				// touching the rotation.
				if (this.eventiAnimazione.Length == 1 && this.eventiAnimazione[(int)this.currentKeyframe].velocita == 0)
				{
					return;
				}
				// Each event owns an equal slice of progress; with 4 events, progress 0.6 selects
				// index 2, while progress 1 would give 4 and is clamped to 3.
				currentKeyframe = Mathf.Min((int)(this.percentualeProgresso * this.eventiAnimazione.Length), this.eventiAnimazione.Length - 1);

				
				// Ricalcolo il tempoNormalizzato tenendo conto della velocità dell'evento
				this.tempoNormalizzato = this.deltaTime * this.eventiAnimazione[(int)this.currentKeyframe].velocita / angolo;
				if (this.eventiAnimazione[(int)this.currentKeyframe].curvaAnimazione == AnimationCurve.Constant(0, 1, 0))
				{
					this.valoreParametro = this.eventiAnimazione[(int)this.currentKeyframe].curvaAnimazione.Evaluate(this.percentualeProgresso);
				}else
				{
					if( this.eventiAnimazione.Length == 1 )
					{
					    this.valoreParametro = this.eventiAnimazione[(int)this.currentKeyframe].curvaAnimazione.Evaluate(this.percentualeProgresso);
					}else
					{
						// Rescales progress to 0–1 within the current event's slice: with 4 events
						// at progress 0.6, index 2 evaluates its curve at 2.4 − 2 = 0.4.
						this.valoreParametro = this.eventiAnimazione[(int)this.currentKeyframe].curvaAnimazione.Evaluate(this.percentualeProgresso * this.eventiAnimazione.Length - (int)(this.currentKeyframe));
					}
				}
				// Axis X maps to Vector3.right, Z to Vector3.forward, and any other value to
				// Vector3.up.
				this.trans.localRotation = Quaternion.Euler(this.angoliIniziali + this.valoreParametro * this.angolo * (this.asseRotazione == Asse.X ? Vector3.right : this.asseRotazione == Asse.Z ? Vector3.forward : Vector3.up));
				
				// Se nella finestra c'è un offset maggiore di 0 allora attiva l'azione precedentemente settata
				if (this.offsetAnimazione > 0)
				{
					// Fires only on the frame where progress crosses the offset, comparing last
					// frame's value with this one, so the event runs once per run.
					if (this.oldPercentualeProgresso <= this.offsetAnimazione && percentualeProgresso >= this.offsetAnimazione)
					{
						if (this.eventiAnimazione[(int)this.currentKeyframe].OnAnimazioneEmessa != null)
						{
							this.eventiAnimazione[(int)this.currentKeyframe].OnAnimazioneEmessa.Invoke();
						}
					}
				}
				// End of a run: stops playback and rewinds progress and event index, so the next
				// PlayOneShot starts from the first event.
				if (this.percentualeProgresso == 1)
				{
					this.isPlaying = false;
					this.currentKeyframe = 0;
					this.percentualeProgresso = 0;
					animazioneOneShotConclusa = true;
				}
				// Stored so the next frame can detect the offset crossing.
				this.oldPercentualeProgresso = this.percentualeProgresso;
			}
		}
	}

	public void SetIsPlaying(bool val)
	{
		this.isPlaying = val;
	}
	
	private void BottonePlayOneShot()
	{
		this.PlayOneShot();
	}

	public void PlayOneShot()
	{
		this.StartCoroutine(this.PlayOneShotCoroutine());
	}
	
	/// <summary>
	/// Resets progress, then sets isPlaying and yields until Update clears it at the end of the
	/// run; only then does it replace curva, when timeIndipendent is on.
	/// </summary>
	private IEnumerator PlayOneShotCoroutine()
	{
		this.isPlaying = false;
		this.oldPercentualeProgresso = 0;
		this.percentualeProgresso = 0;

		while (this.isPlaying == false)
		{
			this.isPlaying = true;
			yield return null;
		}
		while (this.isPlaying == true)
		{
			yield return null;
		}
		
		if ( this.timeIndipendent == true )
		{
			curva = curva.GivenInvertedKeysNewCurve();
		}
		yield break;
	}
	
	private void Reset()
	{
		// Axis used when the component is added or reset in the Editor.
		this.asseRotazione = Asse.Z;
	}

	/// <summary>
	/// Keeps inspector values usable: a negative pause becomes 0, a null event list gets one
	/// default event, and timeIndipendent forces angolo to 1; it then recomputes the step from the
	/// stored deltaTime and current event.
	/// </summary>
	private void OnValidate()
	{
		if (this.pausaTraAnimazioni < 0)
		{
			this.pausaTraAnimazioni = 0;
		}

		if (this.eventiAnimazione == null)
		{
			EventoAnimazione[] nuoviEventi = new EventoAnimazione[] { new EventoAnimazione() };
			this.eventiAnimazione = nuoviEventi;
		}

		if(this.timeIndipendent == true && !this.angolo.Equals(1) ) { this.angolo = 1; }
		this.tempoNormalizzato = this.deltaTime * this.eventiAnimazione[(int)this.currentKeyframe].velocita / this.angolo;
	}
}
