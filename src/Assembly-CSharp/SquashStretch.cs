using System;
using UnityEngine;

public class SquashStretch : MonoBehaviour
{
	private void Start()
	{
	}

	private void AggiungiEvento()
	{
	}

	private void Update()
	{
	}

	private void Aggiorna()
	{
	}

	private void BottonePlayOneShot()
	{
	}

	private void OnValidate()
	{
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
	[Tooltip("Se attivo, il gameobject avrà la scale deformato all'indietro.")]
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

	private float oldPercentualeProgresso;

	private bool animazioneOneShotConclusa;

	private float valoreParametro;

	private Vector3 velocitaFrameAttuale;

	private Vector3 velocitaFramePrecedente;

	private Vector3 posizioneOldFrame;

	private float deltaSpeed;

	private float wantedStretch;
}
