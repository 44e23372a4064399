using System;
using UnityEngine;

public class SpriteMotionBlur : MonoBehaviour
{
	private void Start()
	{
		this.AggiornaSortingOrder();
		this.IstanziaOggettiSample();
		this.DisattivaSamples();
		this.inizializzato = true;
		base.enabled = false;
	}

	private void IstanziaOggettiSample()
	{
	}

	private void Update()
	{
	}

	public void DistruggiSamples()
	{
		if (this.samplesObj == null)
		{
			return;
		}
		int i = this.samplesObj.Length;
		while (i-- > 0)
		{
			UnityEngine.Object.Destroy(this.samplesObj[i]);
		}
		this.samplesObj = null;
		this.samplesSpriteRenderer = null;
		this.samplesTransform = null;
	}

	public void DisattivaSamples()
	{
		if (this.samplesObj == null)
		{
			return;
		}
		int i = this.samplesObj.Length;
		while (i-- > 0)
		{
			this.samplesSpriteRenderer[i].enabled = false;
		}
	}

	public void ImpostaPosizioneSamples(Vector3 posizione)
	{
		this.posizioneDaImpostare = posizione;
		this.shouldImpostarePosizione = true;
	}

	public void ImpostaScalaSamples(Vector3 scala)
	{
		this.scalaDaImpostare = scala;
		this.shouldImpostareScala = true;
	}

	public void ImpostaRotazioneSamples(Quaternion rotazione)
	{
		this.rotazioneDaImpostare = rotazione;
		this.shouldImpostareRotazione = true;
	}

	private void OnEnable()
	{
		if (!this.inizializzato)
		{
			base.enabled = false;
			return;
		}
		if (!this.posizione && !this.scala && !this.rotazione)
		{
			return;
		}
		this.distanzaPercorsa = (this.scalaPercorsa = (this.rotazionePercorsa = (this.timerSampling = 0f)));
		this.tweenScomparsa = new Tween[this.samplesObj.Length];
		if (this.posizione)
		{
			this.posizioneOld = this.myTransform.position;
		}
		if (this.scala)
		{
			this.scalaOld = this.myTransform.lossyScale;
		}
		if (this.rotazione)
		{
			this.rotazioneOld = this.myTransform.rotation;
		}
		this.coloreOld = this.mySpriteRenderer.color;
	}

	private void OnDisable()
	{
		this.DistruggiSamples();
		base.enabled = false;
	}

	private void AggiornaSortingOrder()
	{
	}

	private void AggiornaColori()
	{
	}

	[Range(0f, 20f)]
	[Header("Samples")]
	public int numeroSamples;

	[Range(0.001f, 0.5f)]
	[Tooltip("Ogni quanti secondi deve essere preso un nuovo sample.")]
	public float frequenzaSampling;

	[Header("Proprietà interessate")]
	public bool posizione;

	public bool scala;

	public bool rotazione;

	[Header("Altro")]
	[Tooltip("Il Motion Blur deve essere disegnato sopra o sotto il corpo principale?")]
	public bool disegnaSopra;

	private bool disegnaSopraOld;

	private SpriteRenderer mySpriteRenderer;

	private Sprite mySprite;

	private Transform myTransform;

	private GameObject[] samplesObj;

	private SpriteRenderer[] samplesSpriteRenderer;

	private Transform[] samplesTransform;

	private Tween[] tweenScomparsa;

	private Vector3 posizioneAttuale;

	private Vector3 scalaAttuale;

	private Quaternion rotazioneAttuale;

	private Color coloreAttuale;

	private Vector3 posizioneOld;

	private Vector3 scalaOld;

	private Quaternion rotazioneOld;

	private Color coloreOld;

	private float distanzaPercorsa;

	private float scalaPercorsa;

	private float rotazionePercorsa;

	private float timerSampling;

	private GameObject spriteContainer;

	[HideInInspector]
	public bool inizializzato;

	private bool shouldImpostarePosizione;

	private Vector3 posizioneDaImpostare;

	private bool shouldImpostareScala;

	private Vector3 scalaDaImpostare;

	private bool shouldImpostareRotazione;

	private Quaternion rotazioneDaImpostare;
}
