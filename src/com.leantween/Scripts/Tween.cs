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
	public float tempo, tempoCreazione;
	public CurvaBezier curvaBezierMovimento;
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
	public bool eliminaOnComplete;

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
	public TipoTween tipoTweenDaControllare;


	public bool usaSharedMaterial;

	public bool agisceSuiChildren;
	private Material[] listaMaterialiSulRenderer;
	private Material[][] listaMaterialiSulRendererChildren;
	private int numeroMaterialiPresentiSulRenderer;

	private bool hasSetFrom;

	public bool isPlaying
	{
		get;
	}

	private float delayTrascorso;
	public float percentualeProgresso;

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

	}

	public Tween SetCurvaAnimazione(AnimationCurve curvaAnimazione)
	{
		return null;
	}

	public Tween SetCurvaAnimazione(TipoCurvaAnimazione tipoCurvaAnimazione)
	{
		return null;
	}

	public Tween SetRunOnFixedUpdate(bool valore = true)
	{
		return null;
	}

	public Tween SetOnStart(Action eventoOnStart)
	{
		return null;
	}

	public Tween SetOnComplete(Action eventoOnComplete)
	{
		return null;
	}

	public Tween SetOnCancel(Action eventoOnCancel)
	{
		return null;
	}

	public Tween SetDelay(float delay)
	{
		return null;
	}

	public Tween SetIgnoreTimeScale(bool ignoraTimeScale = true)
	{
		return null;
	}

	public Tween SetOnUpdate(Action eventoOnUpdate)
	{
		return null;
	}

	public Tween SetOnUpdate(Action<float> eventoOnUpdate)
	{
		return null;
	}

	public Tween SetOnUpdate(Action<Vector3> eventoOnUpdate)
	{
		return null;
	}

	public Tween SetOnUpdate(Action<Vector2> eventoOnUpdate)
	{
		return null;
	}

	public Tween SetOnUpdate(Action<Color> eventoOnUpdate)
	{
		return null;
	}

	public Tween SetCancellaTweenSimili(bool cancella = true)
	{
		return null;
	}

	public Tween SetFrom(float valoreFloatIniziale)
	{
		return null;
	}

	public Tween SetFrom(Vector3 valoreVector3Iniziale)
	{
		return null;
	}

	public Tween SetFrom(Quaternion valoreQuaternioneIniziale)
	{
		return null;
	}

	public Tween SetFrom(Color valoreColoreIniziale)
	{
		return null;
	}

	public Tween SetLocalCoordinate(bool localCoordinate = true)
	{
		return null;
	}

	public Tween SetAdditivo(bool isAdditivo = true)
	{
		return null;
	}

	public Tween SetIgnoraSeIsTweening(Tween.TipoTween tipoTweenDaControllare = Tween.TipoTween.Default, bool ignora = true)
	{
		return null;
	}

	public Tween SetNonCancellabile(bool nonCancellabile = true)
	{
		return null;
	}

	public Tween SetSharedMaterial(bool cambiaShaderMaterial = true)
	{
		return null;
	}

	public Tween SetAgisceSuiChildren(bool agisceSuiChildren = true)
	{
		return null;
	}

	public Tween SetIniziaInPausa(bool inPausa = true)
	{
		return null;
	}

	public Tween SetNonEliminareOnComplete(bool eliminaOnComplete = false)
	{
		return null;
	}

	private float GetDeltaTime()
	{
		return default(float);
	}

	private void Inizializza()
	{

	}

	public float GetPercentualeProgresso()
	{
		return default(float);
	}

	public void Update()
	{

	}

	private Tween Play()
	{
		return null;
	}

	public void Pausa()
	{

	}

	public void Riprendi()
	{

	}

	public void PlayTween()
	{

	}

	public void Cancella(bool chiamaEventoOnCancel = true)
	{

	}

	private void Completato()
	{

	}

	private void Cancellato()
	{

	}

	private void RimuoviTweenUguali()
	{

	}

	public void Stampa()
	{

	}
}
