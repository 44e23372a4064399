/*
 * Draws a motion trail behind a sprite using a fixed number of sprite copies, the samples, placed
 * under a separate container object. Every frequenzaSampling seconds, Update shifts each sample's
 * pose one slot back and puts the sprite's current pose in slot 0. Slot 0 is shown only if a
 * tracked property (position, scale or rotation) changed since the last sample.
 * AggiornaSortingOrder and AggiornaColori keep the samples' draw order, sprite and fading alpha in
 * step with the main renderer, and they rerun when disegnaSopra, the colour or the sprite changes.
 * Disabling the component destroys the samples, and enabling it rebuilds them and resets the
 * accumulators.
 */
using System;
using UnityEngine;

public class SpriteMotionBlur : MonoBehaviour
{
	/// <summary>
	/// Builds the samples so inizializzato can be set, then disables the component. Setting enabled
	/// to false runs OnDisable, which destroys those samples, so a trail exists only once the
	/// component is enabled again and OnEnable rebuilds it.
	/// </summary>
	private void Start()
	{
		// The samples do not exist yet here, so this call only records disegnaSopraOld.
		this.AggiornaSortingOrder();
		this.IstanziaOggettiSample();
		this.DisattivaSamples();
		this.inizializzato = true;
		base.enabled = false;
	}

	/// <summary>
	/// Crea i samples: copie dello sprite che restano indietro e disegnano la scia.
	/// </summary>
	private void IstanziaOggettiSample()
	{
		this.myTransform = base.transform;
		this.mySpriteRenderer = base.GetComponent<SpriteRenderer>();
		this.mySprite = this.mySpriteRenderer.sprite;
		// The container is created only once, and DistruggiSamples does not destroy it, so samples
		// rebuilt after re-enabling reuse it.
		if (this.spriteContainer == null)
		{
			this.spriteContainer = new GameObject(base.name + " MotionBlur");
		}
		this.samplesObj = new GameObject[this.numeroSamples];
		this.samplesSpriteRenderer = new SpriteRenderer[this.numeroSamples];
		this.samplesTransform = new Transform[this.numeroSamples];
		for (int i = 0; i < this.numeroSamples; i++)
		{
			this.samplesObj[i] = new GameObject("Sample " + i);
			this.samplesTransform[i] = this.samplesObj[i].transform;
			// Parented without keeping the world position, then placed in world space. The newly
			// created container has unit scale, so copying the sprite's lossyScale into localScale
			// matches its world size.
			this.samplesTransform[i].SetParent(this.spriteContainer.transform, false);
			this.samplesTransform[i].position = this.myTransform.position;
			this.samplesTransform[i].rotation = this.myTransform.rotation;
			this.samplesTransform[i].localScale = this.myTransform.lossyScale;
			this.samplesSpriteRenderer[i] = this.samplesObj[i].AddComponent<SpriteRenderer>();
			this.samplesSpriteRenderer[i].sprite = this.mySprite;
			this.samplesSpriteRenderer[i].flipX = this.mySpriteRenderer.flipX;
		}
		// This runs after the renderers exist. The earlier call in Start came before them, so this
		// call is what gives the samples their order and faded colours.
		this.AggiornaSortingOrder();
		this.AggiornaColori();
	}

	/// <summary>
	/// Each frame runs in this order: add up how far each tracked property moved, refresh order and
	/// colours if they changed, shift the trail when the timer elapses, then force untracked
	/// properties and pending overrides onto every sample.
	/// </summary>
	private void Update()
	{
		if (this.samplesObj == null)
		{
			return;
		}
		this.posizioneAttuale = this.myTransform.position;
		this.scalaAttuale = this.myTransform.lossyScale;
		this.rotazioneAttuale = this.myTransform.rotation;
		this.coloreAttuale = this.mySpriteRenderer.color;
		if (this.posizione)
		{
			// Distances add up over several frames until the next sample is taken, so slow
			// movement spread across frames still counts as movement.
			this.distanzaPercorsa += Vector3.Distance(this.posizioneAttuale, this.posizioneOld);
			this.posizioneOld = this.posizioneAttuale;
		}
		if (this.scala)
		{
			this.scalaPercorsa += Vector3.Distance(this.scalaAttuale, this.scalaOld);
			this.scalaOld = this.scalaAttuale;
		}
		if (this.rotazione)
		{
			this.rotazionePercorsa += Quaternion.Angle(this.rotazioneAttuale, this.rotazioneOld);
			this.rotazioneOld = this.rotazioneAttuale;
		}
		if (this.disegnaSopra != this.disegnaSopraOld)
		{
			this.AggiornaSortingOrder();
		}
		// Also catches a swapped sprite, because mySprite holds the sprite last copied to the
		// samples.
		if (this.coloreAttuale != this.coloreOld || this.mySpriteRenderer.sprite != this.mySprite)
		{
			this.AggiornaColori();
		}
		// The timer is reset to zero rather than reduced by the interval, so time past the
		// threshold is dropped. For example, with frequenzaSampling 0.05 and 0.03 s frames, a
		// sample is taken every second frame, that is every 0.06 s.
		this.timerSampling += Time.deltaTime;
		if (this.timerSampling >= this.frequenzaSampling)
		{
			// Nuovo sample: la scia scorre di un posto e il primo sample prende lo stato attuale
			this.timerSampling = 0f;
			// Only properties whose flag is set accumulate anything, so with none set the newest
			// sample is never shown.
			bool inMovimento = this.distanzaPercorsa > 0f || this.scalaPercorsa > 0f || this.rotazionePercorsa > 0f;
			// Walks from the tail so each slot copies its neighbour before that neighbour is
			// overwritten. The visibility flag moves with the pose, so a still moment leaves a
			// hidden gap that travels down the trail.
			for (int i = this.samplesObj.Length - 1; i > 0; i--)
			{
				this.samplesTransform[i].position = this.samplesTransform[i - 1].position;
				this.samplesTransform[i].rotation = this.samplesTransform[i - 1].rotation;
				this.samplesTransform[i].localScale = this.samplesTransform[i - 1].localScale;
				this.samplesSpriteRenderer[i].enabled = this.samplesSpriteRenderer[i - 1].enabled;
			}
			// Guards index 0 when numeroSamples is 0.
			if (this.samplesObj.Length > 0)
			{
				this.samplesTransform[0].position = this.posizioneAttuale;
				this.samplesTransform[0].rotation = this.rotazioneAttuale;
				this.samplesTransform[0].localScale = this.scalaAttuale;
				this.samplesSpriteRenderer[0].enabled = inMovimento;
			}
			this.distanzaPercorsa = (this.scalaPercorsa = (this.rotazionePercorsa = 0f));
		}
		for (int j = 0; j < this.samplesObj.Length; j++)
		{
			// Le proprietà non interessate seguono il corpo principale
			if (!this.posizione)
			{
				this.samplesTransform[j].position = this.posizioneAttuale;
			}
			if (!this.scala)
			{
				this.samplesTransform[j].localScale = this.scalaAttuale;
			}
			if (!this.rotazione)
			{
				this.samplesTransform[j].rotation = this.rotazioneAttuale;
			}
			// The overrides come after the follow step so they win. They apply to every sample for
			// this frame only, because the flags are cleared right after the loop.
			if (this.shouldImpostarePosizione)
			{
				this.samplesTransform[j].position = this.posizioneDaImpostare;
			}
			if (this.shouldImpostareScala)
			{
				this.samplesTransform[j].localScale = this.scalaDaImpostare;
			}
			if (this.shouldImpostareRotazione)
			{
				this.samplesTransform[j].rotation = this.rotazioneDaImpostare;
			}
		}
		this.shouldImpostarePosizione = (this.shouldImpostareScala = (this.shouldImpostareRotazione = false));
	}

	/// <summary>
	/// Destroys the sample objects but keeps their container. Nulling the arrays makes Update
	/// return early and tells OnEnable to rebuild.
	/// </summary>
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

	/// <summary>
	/// Hides the samples but keeps them. The next sample taken in Update can show slot 0 again.
	/// </summary>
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

	/// <summary>
	/// Queues a position for all samples, applied once at the end of the next Update. A second call
	/// before then replaces the value. The scale and rotation variants below work the same way.
	/// </summary>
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

	/// <summary>
	/// Does nothing before Start has finished. Otherwise it clears the accumulators and timer, and
	/// seeds the old values with the current pose so the first frame measures no jump.
	/// </summary>
	private void OnEnable()
	{
		if (!this.inizializzato)
		{
			return;
		}
		// With nothing tracked, the samples are not rebuilt, so Update returns at once and no
		// trail is drawn.
		if (!this.posizione && !this.scala && !this.rotazione)
		{
			return;
		}
		this.distanzaPercorsa = (this.scalaPercorsa = (this.rotazionePercorsa = (this.timerSampling = 0f)));
		if (this.samplesObj == null)
		{
			this.IstanziaOggettiSample();
		}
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
		// Runs on every disable, including the one triggered from Start.
		this.DistruggiSamples();
		base.enabled = false;
	}

	/// <summary>
	/// Mette i samples sopra o sotto il corpo principale, i più vecchi più lontani.
	/// </summary>
	private void AggiornaSortingOrder()
	{
		// Stored before the null check so Update stops calling this even when there are no
		// samples.
		this.disegnaSopraOld = this.disegnaSopra;
		if (this.samplesObj == null)
		{
			return;
		}
		for (int i = 0; i < this.samplesObj.Length; i++)
		{
			this.samplesSpriteRenderer[i].sortingLayerID = this.mySpriteRenderer.sortingLayerID;
			// Example: with main order 5 and three samples, drawing above gives 6, 7, 8 and
			// drawing below gives 4, 3, 2, so older samples sit farthest from the main sprite.
			this.samplesSpriteRenderer[i].sortingOrder = this.mySpriteRenderer.sortingOrder + (this.disegnaSopra ? (i + 1) : (-i - 1));
		}
	}

	/// <summary>
	/// Dà ai samples lo sprite e il colore del corpo principale, sempre più trasparenti verso la fine della scia.
	/// </summary>
	private void AggiornaColori()
	{
		this.coloreOld = this.mySpriteRenderer.color;
		this.mySprite = this.mySpriteRenderer.sprite;
		if (this.samplesObj == null)
		{
			return;
		}
		for (int i = 0; i < this.samplesObj.Length; i++)
		{
			Color colore = this.coloreOld;
			// Alpha falls linearly with age. With three samples the multipliers are 0.75, 0.5 and
			// 0.25, so no sample reaches full or zero alpha.
			colore.a *= 1f - (float)(i + 1) / (this.samplesObj.Length + 1);
			this.samplesSpriteRenderer[i].color = colore;
			this.samplesSpriteRenderer[i].sprite = this.mySprite;
		}
	}

	/// <summary>
	/// Read only when the samples are built, so a change takes effect after the next disable and
	/// enable.
	/// </summary>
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

	/// <summary>
	/// The disegnaSopra value last applied to the sorting order.
	/// </summary>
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

	/// <summary>
	/// Movement since the last sample, in world units, scale units and degrees. When all three are
	/// zero, the new sample is hidden.
	/// </summary>
	private float distanzaPercorsa;

	private float scalaPercorsa;

	private float rotazionePercorsa;

	private float timerSampling;

	private GameObject spriteContainer;

	/// <summary>
	/// Set at the end of Start. OnEnable does nothing until it is true.
	/// </summary>
	[HideInInspector]
	public bool inizializzato;

	/// <summary>
	/// One-frame overrides queued by the Imposta methods.
	/// </summary>
	private bool shouldImpostarePosizione;

	private Vector3 posizioneDaImpostare;

	private bool shouldImpostareScala;

	private Vector3 scalaDaImpostare;

	private bool shouldImpostareRotazione;

	private Quaternion rotazioneDaImpostare;
}
