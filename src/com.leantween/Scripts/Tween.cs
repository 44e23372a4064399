/*
 * Holds the state of one animation and advances it step by step. The fluent Set methods configure
 * the tween and return the same instance. PlayTween then registers it with LorrariaTween.instance,
 * or restarts it if it is already registered. Each Update call waits out the delay and reads the
 * start values on the first real step. It then maps progress through an optional AnimationCurve
 * and writes the interpolated value to a transform, colour source, audio volume or callback.
 * Completion or cancellation marks the tween for deletion and takes it out of the manager's list,
 * unless it is kept with SetNonEliminareOnComplete or restarted from its own completion event.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tween
{
	public enum TipoTween
	{
		Default,
		Muovi,
		Scala,
		Ruota,
		ValoreFloat,
		Alfa,
		DelayedCall,
		Punch,
		Colore,
		ValoreVector3,
		ValoreVector2,
		Salto,
		Audio

	}

	public int id;
	public TipoTween tipoTween;
	public GameObject gameObject;
	public Transform transform;
	/// <summary>
	/// tempo is the duration in the same units as the delta time from GetDeltaTime. If it is 0 or
	/// less, the tween jumps straight to the end on its first active step. tempoCreazione is set
	/// from Time.time in Play.
	/// </summary>
	public float tempo, tempoCreazione;
	public CurvaBezier curvaBezierMovimento;
	/// <summary>
	/// Used only by Muovi and Salto. If all three are false at initialization, all three are
	/// switched on.
	/// </summary>
	public bool muoviX, muoviY, muoviZ;

	public Vector3 valoreVector3Iniziale;
	public Vector3 valoreVector3Tweening;
	public Vector3 valoreVector3DaRaggiungere;

	public Vector2 valoreVector2Iniziale;
	public Vector2 valoreVector2Tweening;
	public Vector2 valoreVector2DaRaggiungere;

	public float valoreFloatIniziale, valoreFloatTweening, valoreFloatDaRaggiungere;
	public float[] listaValoriFloatIniziali, listaValoriFloatTweening;
	public float[][] listaValoriFloatInizialiChildren, listaValoriFloatTweeningChildren;

	public Quaternion valoreQuaternioneIniziale, valoreQuaternioneTweening, valoreQuaternioneDaRaggiungere;


	public Color valoreColoreIniziale, valoreColoreTweening, valoreColoreDaRaggiungere;
	public Color[] listaValoriColoriIniziali, listaValoriColoriTweening;
	public Color[][] listaValoriColoriInizialiChildren, listaValoriColoriTweeningChildren;

	public ElementoGrafico elementoGrafico;
	public Material myMaterial;
	public string nomeProprietaColore;

	public ElementoGrafico[] listaElementiGraficiChildren;

	public AudioSource audioSource;

	public Action delayedCall;

	public bool nonCancellabile;
	/// <summary>
	/// Defaults to true, so a finished tween leaves the manager's list unless
	/// SetNonEliminareOnComplete turns this off.
	/// </summary>
	public bool eliminaOnComplete = true;

	public float delay;

	public AnimationCurve curvaAnimazione;

	public bool usaUnscaledTimeScale;

	public Action eventoOnStart;
	public Action eventoOnComplete;
	public Action eventoOnUpdate;
	public Action<float> eventoOnUpdateFloat;
	public Action<Vector2> eventoOnUpdateVector2;
	public Action<Vector3> eventoOnUpdateVector3;
	public Action<Color> eventoOnUpdateColor;
	public Action eventoOnCancel;

	public bool runOnFixedUpdate;
	public bool cancellaTweenDelloStessoTipo;
	public bool localCoordinate;
	public bool isAdditivo;

	public bool ignoraSeIsTweening;
	/// <summary>
	/// Default here means "the same type as this tween" when Inizializza checks for another running
	/// tween.
	/// </summary>
	public TipoTween tipoTweenDaControllare;


	public bool usaSharedMaterial;

	public bool agisceSuiChildren;
	private Material[] listaMaterialiSulRenderer;
	private Material[][] listaMaterialiSulRendererChildren;
	private int numeroMaterialiPresentiSulRenderer;

	/// <summary>
	/// Once set by any SetFrom overload, Inizializza stops reading start values from the object.
	/// Reset does not clear this flag, so the given start value is reused on every replay.
	/// </summary>
	private bool hasSetFrom;

	public bool isPlaying
	{
		// False while the delay is still running, because inizializzato only becomes true when the
		// delay has elapsed.
		get => inizializzato && !inPausa && !completato && !prontoPerEssereEliminato;
	}

	/// <summary>
	/// Time accumulated against delay. It resets only through Reset, so the delay is waited out
	/// again on each PlayTween.
	/// </summary>
	private float delayTrascorso;
	public float percentualeProgresso;

	/// <summary>
	/// Set by cancellation or by completion with eliminaOnComplete. Once true, Update does nothing.
	/// </summary>
	public bool prontoPerEssereEliminato;

	private float fixedDeltaTime;
	private float deltaTime;

	private bool eventoOnStartInvocato;

	private LorrariaTween lorrariaTween;

	private bool isChildren;
	public bool inizializzato;
	public bool inPausa;
	public bool completato;

	public void Reset()
	{
		// Riporta il tween all'inizio: i valori iniziali verranno riletti alla prossima esecuzione
		delayTrascorso = 0f;
		percentualeProgresso = 0f;
		// Clearing inizializzato makes the next active step call Inizializza again, so start
		// values are re-read unless SetFrom was used.
		eventoOnStartInvocato = false;
		inizializzato = false;
		completato = false;
		prontoPerEssereEliminato = false;
	}

	public Tween SetCurvaAnimazione(AnimationCurve curvaAnimazione)
	{
		this.curvaAnimazione = curvaAnimazione;
		return this;
	}

	public Tween SetCurvaAnimazione(TipoCurvaAnimazione tipoCurvaAnimazione)
	{
		// Uso le curve già create in cache da LorrariaTween
		LorrariaTween cache = LorrariaTween.instance;
		switch (tipoCurvaAnimazione)
		{
			case TipoCurvaAnimazione.Lineare: curvaAnimazione = cache.curvaAnimazioneLineare; break;
			case TipoCurvaAnimazione.LineareInversa: curvaAnimazione = cache.curvaAnimazioneLineareInversa; break;
			case TipoCurvaAnimazione.Smooth: curvaAnimazione = cache.curvaAnimazioneSmooth; break;
			case TipoCurvaAnimazione.Esponenziale: curvaAnimazione = cache.curvaAnimazioneEsponenziale; break;
			case TipoCurvaAnimazione.Logaritmica: curvaAnimazione = cache.curvaAnimazioneLogaritmica; break;
			case TipoCurvaAnimazione.BackOut: curvaAnimazione = cache.curvaAnimazioneBackOut; break;
			case TipoCurvaAnimazione.BackIn: curvaAnimazione = cache.curvaAnimazioneBackIn; break;
			case TipoCurvaAnimazione.Pulse: curvaAnimazione = cache.curvaAnimazionePulse; break;
			// Types without a cached curve build a new curve on every call.
			default: curvaAnimazione = CurvaAnimazione.TipoCurva(tipoCurvaAnimazione); break;
		}
		return this;
	}

	public Tween SetRunOnFixedUpdate(bool valore = true)
	{
		runOnFixedUpdate = valore;
		return this;
	}

	public Tween SetOnStart(Action eventoOnStart)
	{
		this.eventoOnStart = eventoOnStart;
		return this;
	}

	public Tween SetOnComplete(Action eventoOnComplete)
	{
		this.eventoOnComplete = eventoOnComplete;
		return this;
	}

	public Tween SetOnCancel(Action eventoOnCancel)
	{
		this.eventoOnCancel = eventoOnCancel;
		return this;
	}

	public Tween SetDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public Tween SetIgnoreTimeScale(bool ignoraTimeScale = true)
	{
		usaUnscaledTimeScale = ignoraTimeScale;
		return this;
	}

	public Tween SetOnUpdate(Action eventoOnUpdate)
	{
		this.eventoOnUpdate = eventoOnUpdate;
		return this;
	}

	public Tween SetOnUpdate(Action<float> eventoOnUpdate)
	{
		eventoOnUpdateFloat = eventoOnUpdate;
		return this;
	}

	public Tween SetOnUpdate(Action<Vector3> eventoOnUpdate)
	{
		eventoOnUpdateVector3 = eventoOnUpdate;
		return this;
	}

	public Tween SetOnUpdate(Action<Vector2> eventoOnUpdate)
	{
		eventoOnUpdateVector2 = eventoOnUpdate;
		return this;
	}

	public Tween SetOnUpdate(Action<Color> eventoOnUpdate)
	{
		eventoOnUpdateColor = eventoOnUpdate;
		return this;
	}

	public Tween SetCancellaTweenSimili(bool cancella = true)
	{
		cancellaTweenDelloStessoTipo = cancella;
		return this;
	}

	public Tween SetFrom(float valoreFloatIniziale)
	{
		this.valoreFloatIniziale = valoreFloatIniziale;
		hasSetFrom = true;
		return this;
	}

	public Tween SetFrom(Vector3 valoreVector3Iniziale)
	{
		this.valoreVector3Iniziale = valoreVector3Iniziale;
		hasSetFrom = true;
		return this;
	}

	public Tween SetFrom(Quaternion valoreQuaternioneIniziale)
	{
		this.valoreQuaternioneIniziale = valoreQuaternioneIniziale;
		hasSetFrom = true;
		return this;
	}

	public Tween SetFrom(Color valoreColoreIniziale)
	{
		this.valoreColoreIniziale = valoreColoreIniziale;
		hasSetFrom = true;
		return this;
	}

	public Tween SetLocalCoordinate(bool localCoordinate = true)
	{
		this.localCoordinate = localCoordinate;
		return this;
	}

	public Tween SetAdditivo(bool isAdditivo = true)
	{
		this.isAdditivo = isAdditivo;
		return this;
	}

	public Tween SetIgnoraSeIsTweening(Tween.TipoTween tipoTweenDaControllare = Tween.TipoTween.Default, bool ignora = true)
	{
		this.tipoTweenDaControllare = tipoTweenDaControllare;
		ignoraSeIsTweening = ignora;
		return this;
	}

	public Tween SetNonCancellabile(bool nonCancellabile = true)
	{
		this.nonCancellabile = nonCancellabile;
		return this;
	}

	public Tween SetSharedMaterial(bool cambiaShaderMaterial = true)
	{
		usaSharedMaterial = cambiaShaderMaterial;
		return this;
	}

	public Tween SetAgisceSuiChildren(bool agisceSuiChildren = true)
	{
		this.agisceSuiChildren = agisceSuiChildren;
		return this;
	}

	public Tween SetIniziaInPausa(bool inPausa = true)
	{
		this.inPausa = inPausa;
		return this;
	}

	public Tween SetNonEliminareOnComplete(bool eliminaOnComplete = false)
	{
		this.eliminaOnComplete = eliminaOnComplete;
		return this;
	}

	private float GetDeltaTime()
	{
		// Il FixedUpdate di LorrariaTween è deprecato: anche i tween "fixed" avanzano nell'Update
		fixedDeltaTime = Time.fixedDeltaTime;
		// Reads from the LorrariaTween stored by Play, so the tween must have gone through
		// PlayTween before Update runs.
		deltaTime = usaUnscaledTimeScale ? lorrariaTween.unscaledDeltaTime : lorrariaTween.deltaTime;
		return deltaTime;
	}

	private void Inizializza()
	{
		inizializzato = true;

		// Tweens created with only a GameObject get its transform here, before any start value is
		// read.
		if (gameObject != null && transform == null) transform = gameObject.transform;

		// Se l'oggetto sta già facendo un tween di quel tipo, questo viene ignorato
		if (ignoraSeIsTweening)
		{
			Tween.TipoTween tipoDaControllare = tipoTweenDaControllare == Tween.TipoTween.Default ? tipoTween : tipoTweenDaControllare;
			if (LorrariaTween.IsTweening(gameObject, tipoDaControllare, this))
			{
				// Passing false suppresses eventoOnCancel. The flag set by Cancella is checked by
				// Update right after Inizializza returns.
				Cancella(false);
				return;
			}
		}

		if (cancellaTweenDelloStessoTipo) RimuoviTweenUguali();

		if (elementoGrafico != null)
		{
			if (elementoGrafico.gameObject == null) elementoGrafico.gameObject = gameObject;
			// Components are fetched lazily, and only when none has been found yet. A caller can
			// therefore pre-fill componenti to skip the lookup.
			if (elementoGrafico.componenti == null || !elementoGrafico.componenti.AlmenoUnComponenteOttenuto())
				elementoGrafico.componenti = PrendiComponenti(elementoGrafico.gameObject);
		}

		// A curve bound to transforms is refreshed once at start, so later movement of those
		// transforms does not change the path.
		if (curvaBezierMovimento != null && curvaBezierMovimento.usaTransform) curvaBezierMovimento.Aggiorna();

		if (tipoTween == TipoTween.Muovi || tipoTween == TipoTween.Salto)
		{
			// Nessun asse indicato: muovo su tutti gli assi
			if (!muoviX && !muoviY && !muoviZ) muoviX = muoviY = muoviZ = true;
		}

		// Valori iniziali letti dall'oggetto, se non sono stati dati con SetFrom
		if (!hasSetFrom)
		{
			switch (tipoTween)
			{
				case TipoTween.Muovi:
				case TipoTween.Salto:
					// The start value matches the space that Update writes in, local or world, so
					// the first step does not jump.
					if (transform != null) valoreVector3Iniziale = localCoordinate ? transform.localPosition : transform.position;
					break;
				case TipoTween.Scala:
				case TipoTween.Punch:
					if (transform != null) valoreVector3Iniziale = transform.localScale;
					break;
				case TipoTween.Ruota:
					if (transform != null) valoreQuaternioneIniziale = localCoordinate ? transform.localRotation : transform.rotation;
					break;
				case TipoTween.Colore:
					if (HaElementoDaColorare()) valoreColoreIniziale = GetColore(elementoGrafico);
					break;
				case TipoTween.Alfa:
					if (HaElementoDaColorare()) valoreFloatIniziale = GetColore(elementoGrafico).a;
					break;
				case TipoTween.Audio:
					if (audioSource != null) valoreFloatIniziale = audioSource.volume;
					break;
			}
		}

		// I children colorabili partono ognuno dal proprio colore
		if (agisceSuiChildren && gameObject != null && (tipoTween == TipoTween.Colore || tipoTween == TipoTween.Alfa))
		{
			// The include-inactive flag makes disabled children part of the list as well. Objects
			// with no colourable component are skipped.
			Transform[] figli = gameObject.GetComponentsInChildren<Transform>(true);
			System.Collections.Generic.List<ElementoGrafico> elementi = new System.Collections.Generic.List<ElementoGrafico>();
			foreach (Transform figlio in figli)
			{
				if (figlio.gameObject == gameObject) continue;
				ElementoGrafico.Componenti componentiFiglio = PrendiComponenti(figlio.gameObject);
				if (!componentiFiglio.AlmenoUnComponenteOttenuto()) continue;
				elementi.Add(new ElementoGrafico { gameObject = figlio.gameObject, componenti = componentiFiglio });
			}
			listaElementiGraficiChildren = elementi.ToArray();
			listaValoriColoriIniziali = new Color[listaElementiGraficiChildren.Length];
			listaValoriColoriTweening = new Color[listaElementiGraficiChildren.Length];
			for (int i = 0; i < listaElementiGraficiChildren.Length; i++)
				listaValoriColoriIniziali[i] = GetColore(listaElementiGraficiChildren[i]);
		}
	}

	public float GetPercentualeProgresso()
	{
		return percentualeProgresso;
	}

	public void Update()
	{
		// A paused tween does not accumulate time, so neither its delay nor its progress advances
		// while paused.
		if (completato || prontoPerEssereEliminato || inPausa) return;

		// L'oggetto su cui lavorava il tween è stato distrutto
		if (!ReferenceEquals(gameObject, null) && gameObject == null)
		{
			Cancella(false);
			return;
		}

		float dt = GetDeltaTime();

		if (delayTrascorso < delay)
		{
			// The part of dt that passes the delay still counts. With delay 0.5, 0.45 already
			// elapsed and dt 0.1, the total becomes 0.55 and 0.05 is used for this step's
			// progress.
			delayTrascorso += dt;
			if (delayTrascorso < delay) return;
			dt = delayTrascorso - delay;
		}

		if (!inizializzato)
		{
			Inizializza();
			// Inizializza may have cancelled the tween because of ignoraSeIsTweening, in which
			// case nothing is written this step.
			if (prontoPerEssereEliminato) return;
		}

		if (!eventoOnStartInvocato)
		{
			eventoOnStartInvocato = true;
			if (eventoOnStart != null) eventoOnStart();
		}

		// Progress is clamped to 0..1. With tempo 2 and dt 0.05 it grows by 0.025. With tempo 0 it
		// becomes 1 at once and the tween completes in the same call.
		percentualeProgresso = tempo > 0f ? Mathf.Clamp01(percentualeProgresso + dt / tempo) : 1f;
		// Without a curve the progress is used linearly. Curve values may go outside 0..1, and the
		// LerpUnclamped calls below keep that overshoot, as with BackOut.
		float valoreCurva = curvaAnimazione != null ? curvaAnimazione.Evaluate(percentualeProgresso) : percentualeProgresso;

		switch (tipoTween)
		{
			case TipoTween.Muovi:
			case TipoTween.Salto:
				{
					// In additive mode the target is an offset from the start. A start of (1,0,0)
					// with a target of (0,2,0) ends at (1,2,0).
					Vector3 arrivo = isAdditivo ? valoreVector3Iniziale + valoreVector3DaRaggiungere : valoreVector3DaRaggiungere;
					// When a Bezier curve is set, the position comes from the curve alone and the
					// start, target and additive setting are not used.
					Vector3 posizione = curvaBezierMovimento != null
						? curvaBezierMovimento.GetPosizione(valoreCurva)
						: Vector3.LerpUnclamped(valoreVector3Iniziale, arrivo, valoreCurva);
					if (transform != null)
					{
						Vector3 attuale = localCoordinate ? transform.localPosition : transform.position;
						// Locked axes are copied from the current position every step, so other
						// code can still move the object on those axes during the tween.
						if (!muoviX) posizione.x = attuale.x;
						if (!muoviY) posizione.y = attuale.y;
						if (!muoviZ) posizione.z = attuale.z;
						if (localCoordinate) transform.localPosition = posizione;
						else transform.position = posizione;
					}
					valoreVector3Tweening = posizione;
					if (eventoOnUpdateVector3 != null) eventoOnUpdateVector3(posizione);
					break;
				}
			case TipoTween.Scala:
			case TipoTween.Punch:
				{
					Vector3 arrivo = isAdditivo ? valoreVector3Iniziale + valoreVector3DaRaggiungere : valoreVector3DaRaggiungere;
					valoreVector3Tweening = Vector3.LerpUnclamped(valoreVector3Iniziale, arrivo, valoreCurva);
					if (transform != null) transform.localScale = valoreVector3Tweening;
					if (eventoOnUpdateVector3 != null) eventoOnUpdateVector3(valoreVector3Tweening);
					break;
				}
			case TipoTween.Ruota:
				{
					// Additive rotation composes the target with the start rotation, so the target
					// acts as a rotation relative to where the object began.
					Quaternion arrivo = isAdditivo ? valoreQuaternioneIniziale * valoreQuaternioneDaRaggiungere : valoreQuaternioneDaRaggiungere;
					valoreQuaternioneTweening = Quaternion.SlerpUnclamped(valoreQuaternioneIniziale, arrivo, valoreCurva);
					if (transform != null)
					{
						if (localCoordinate) transform.localRotation = valoreQuaternioneTweening;
						else transform.rotation = valoreQuaternioneTweening;
					}
					if (eventoOnUpdateVector3 != null) eventoOnUpdateVector3(valoreQuaternioneTweening.eulerAngles);
					break;
				}
			case TipoTween.ValoreVector3:
				{
					Vector3 arrivo = isAdditivo ? valoreVector3Iniziale + valoreVector3DaRaggiungere : valoreVector3DaRaggiungere;
					valoreVector3Tweening = Vector3.LerpUnclamped(valoreVector3Iniziale, arrivo, valoreCurva);
					if (eventoOnUpdateVector3 != null) eventoOnUpdateVector3(valoreVector3Tweening);
					break;
				}
			case TipoTween.ValoreVector2:
				{
					Vector2 arrivo = isAdditivo ? valoreVector2Iniziale + valoreVector2DaRaggiungere : valoreVector2DaRaggiungere;
					valoreVector2Tweening = Vector2.LerpUnclamped(valoreVector2Iniziale, arrivo, valoreCurva);
					if (eventoOnUpdateVector2 != null) eventoOnUpdateVector2(valoreVector2Tweening);
					break;
				}
			case TipoTween.Colore:
				{
					// Colore always lerps to the absolute target colour and does not use
					// isAdditivo.
					valoreColoreTweening = Color.LerpUnclamped(valoreColoreIniziale, valoreColoreDaRaggiungere, valoreCurva);
					if (HaElementoDaColorare()) SetColore(elementoGrafico, valoreColoreTweening);
					if (listaElementiGraficiChildren != null)
					{
						for (int i = 0; i < listaElementiGraficiChildren.Length; i++)
						{
							listaValoriColoriTweening[i] = Color.LerpUnclamped(listaValoriColoriIniziali[i], valoreColoreDaRaggiungere, valoreCurva);
							SetColore(listaElementiGraficiChildren[i], listaValoriColoriTweening[i]);
						}
					}
					if (eventoOnUpdateColor != null) eventoOnUpdateColor(valoreColoreTweening);
					break;
				}
			case TipoTween.Alfa:
				{
					float arrivo = isAdditivo ? valoreFloatIniziale + valoreFloatDaRaggiungere : valoreFloatDaRaggiungere;
					valoreFloatTweening = Mathf.LerpUnclamped(valoreFloatIniziale, arrivo, valoreCurva);
					if (HaElementoDaColorare())
					{
						// Only alpha changes. RGB is read fresh each step, so colour changes made
						// elsewhere during the tween are kept.
						Color colore = GetColore(elementoGrafico);
						colore.a = valoreFloatTweening;
						SetColore(elementoGrafico, colore);
					}
					if (listaElementiGraficiChildren != null)
					{
						for (int i = 0; i < listaElementiGraficiChildren.Length; i++)
						{
							Color colore = listaValoriColoriIniziali[i];
							// Children keep the RGB they had at start and each lerp its own
							// starting alpha toward the same target alpha.
							colore.a = Mathf.LerpUnclamped(listaValoriColoriIniziali[i].a, arrivo, valoreCurva);
							listaValoriColoriTweening[i] = colore;
							SetColore(listaElementiGraficiChildren[i], colore);
						}
					}
					if (eventoOnUpdateFloat != null) eventoOnUpdateFloat(valoreFloatTweening);
					break;
				}
			case TipoTween.Audio:
				{
					// Audio always lerps to the absolute volume and does not use isAdditivo.
					valoreFloatTweening = Mathf.LerpUnclamped(valoreFloatIniziale, valoreFloatDaRaggiungere, valoreCurva);
					if (audioSource != null) audioSource.volume = valoreFloatTweening;
					if (eventoOnUpdateFloat != null) eventoOnUpdateFloat(valoreFloatTweening);
					break;
				}
			case TipoTween.DelayedCall:
				// DelayedCall writes nothing; it only waits for tempo to run out before Completato
				// invokes delayedCall.
				break;
			default:
				{
					// Default and ValoreFloat end up here and only report the value through
					// eventoOnUpdateFloat.
					float arrivo = isAdditivo ? valoreFloatIniziale + valoreFloatDaRaggiungere : valoreFloatDaRaggiungere;
					valoreFloatTweening = Mathf.LerpUnclamped(valoreFloatIniziale, arrivo, valoreCurva);
					if (eventoOnUpdateFloat != null) eventoOnUpdateFloat(valoreFloatTweening);
					break;
				}
		}

		if (eventoOnUpdate != null) eventoOnUpdate();

		// The final step has already written the end value before completion runs, so the object
		// is left exactly at the curve's value at 1.
		if (percentualeProgresso >= 1f) Completato();
	}

	private Tween Play()
	{
		lorrariaTween = LorrariaTween.instance;
		lorrariaTween.AggiungiTween(this);
		// The id is read after AggiungiTween has run, from the manager's tweenGenerati counter.
		id = lorrariaTween.tweenGenerati;
		tempoCreazione = Time.time;
		return this;
	}

	public void Pausa()
	{
		inPausa = true;
	}

	public void Riprendi()
	{
		inPausa = false;
	}

	/// <summary>
	/// On a replay the tween stays in the manager's list. It is only reset and unpaused, so a tween
	/// kept with SetNonEliminareOnComplete can run again.
	/// </summary>
	public void PlayTween()
	{
		// Prima esecuzione: il tween entra nella lista di LorrariaTween, altrimenti riparte da capo
		if (lorrariaTween == null || !lorrariaTween.listaTween.Contains(this))
		{
			Reset();
			Play();
		}
		else
		{
			Reset();
			inPausa = false;
		}
	}

	public void Cancella(bool chiamaEventoOnCancel = true)
	{
		// A tween marked as non-cancellable, or already marked for deletion, returns here without
		// firing eventoOnCancel. The event therefore fires at most once per run.
		if (nonCancellabile || prontoPerEssereEliminato) return;

		prontoPerEssereEliminato = true;
		if (chiamaEventoOnCancel && eventoOnCancel != null) eventoOnCancel();
		Cancellato();
	}

	private void Completato()
	{
		completato = true;

		// delayedCall runs before eventoOnComplete.
		if (tipoTween == TipoTween.DelayedCall && delayedCall != null) delayedCall();
		if (eventoOnComplete != null) eventoOnComplete();

		// Un tween rimesso in esecuzione dall'evento non va eliminato
		if (!completato) return;

		if (eliminaOnComplete)
		{
			prontoPerEssereEliminato = true;
			// Completion removes the tween from the list directly, while cancellation goes through
			// the manager's RimuoviTween.
			if (lorrariaTween != null) lorrariaTween.listaTween.Remove(this);
		}
	}

	private void Cancellato()
	{
		if (lorrariaTween != null && lorrariaTween.listaTween.Contains(this))
			lorrariaTween.RimuoviTween(this);
	}

	private void RimuoviTweenUguali()
	{
		LorrariaTween.CancellaTranne(gameObject, this, tipoTween);
	}

	public void Stampa()
	{
		Debug.Log($"Tween {id} {tipoTween} su {(gameObject != null ? gameObject.name : "nessun oggetto")}: progresso {percentualeProgresso}, tempo {tempo}, delay {delay}, in pausa {inPausa}, completato {completato}");
	}

	private bool HaElementoDaColorare()
	{
		return myMaterial != null || (elementoGrafico != null && elementoGrafico.componenti != null && elementoGrafico.componenti.AlmenoUnComponenteOttenuto());
	}

	private static ElementoGrafico.Componenti PrendiComponenti(GameObject oggetto)
	{
		ElementoGrafico.Componenti componenti = new ElementoGrafico.Componenti();
		// For a null object this returns an empty set of components, which makes
		// AlmenoUnComponenteOttenuto the deciding check for callers.
		if (oggetto == null) return componenti;
		componenti.canvasGroup = oggetto.GetComponent<CanvasGroup>();
		componenti.graphic = oggetto.GetComponent<Graphic>();
		componenti.spriteRenderer = oggetto.GetComponent<SpriteRenderer>();
		componenti.textMesh = oggetto.GetComponent<TextMesh>();
		componenti.renderer = oggetto.GetComponent<Renderer>();
		return componenti;
	}

	private string GetNomeProprietaColore()
	{
		return string.IsNullOrEmpty(nomeProprietaColore) ? "_Color" : nomeProprietaColore;
	}

	/// <summary>
	/// Priority order is: myMaterial, used only for the main element; the CanvasGroup alpha, used
	/// only for Alfa tweens; then Graphic, SpriteRenderer, TextMesh and the Renderer material. If
	/// none is found, the colour stored on the element is returned.
	/// </summary>
	private Color GetColore(ElementoGrafico elemento)
	{
		if (elemento == elementoGrafico && myMaterial != null) return myMaterial.GetColor(GetNomeProprietaColore());

		ElementoGrafico.Componenti componenti = elemento.componenti;
		// The CanvasGroup has only an alpha, so RGB is reported as white. SetColore writes back
		// only alpha in this case.
		if (tipoTween == TipoTween.Alfa && componenti.canvasGroup) return new Color(1f, 1f, 1f, componenti.canvasGroup.alpha);
		if (componenti.graphic) return componenti.graphic.color;
		if (componenti.spriteRenderer) return componenti.spriteRenderer.color;
		if (componenti.textMesh) return componenti.textMesh.color;
		if (componenti.renderer)
		{
			// renderer.material gives this renderer its own material instance. sharedMaterial
			// changes the material asset for every renderer that uses it.
			Material materiale = usaSharedMaterial ? componenti.renderer.sharedMaterial : componenti.renderer.material;
			return materiale.GetColor(GetNomeProprietaColore());
		}
		return elemento.colore;
	}

	private void SetColore(ElementoGrafico elemento, Color colore)
	{
		// SetColore follows the same priority as GetColore, so each step writes to the same
		// component that the start colour was read from.
		if (elemento == elementoGrafico && myMaterial != null)
		{
			myMaterial.SetColor(GetNomeProprietaColore(), colore);
			return;
		}

		ElementoGrafico.Componenti componenti = elemento.componenti;
		if (tipoTween == TipoTween.Alfa && componenti.canvasGroup) componenti.canvasGroup.alpha = colore.a;
		else if (componenti.graphic) componenti.graphic.color = colore;
		else if (componenti.spriteRenderer) componenti.spriteRenderer.color = colore;
		else if (componenti.textMesh) componenti.textMesh.color = colore;
		else if (componenti.renderer)
		{
			Material materiale = usaSharedMaterial ? componenti.renderer.sharedMaterial : componenti.renderer.material;
			materiale.SetColor(GetNomeProprietaColore(), colore);
		}
		else elemento.colore = colore;
	}
}
