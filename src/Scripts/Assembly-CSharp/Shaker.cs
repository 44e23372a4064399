/*
 * Shakes its own transform in each LateUpdate while active, adding a Perlin-noise offset to a rest
 * position captured when activation starts. Each frame the strength is rebuilt from zero, out of
 * an optional constant plus the values of the listed VolumeShaker components. That list is filled
 * by a search, by RegistraVolume, or periodically under the Continua mode. Queued OneShotShake
 * bursts add their own fading offsets on top, scaled by that same strength, and are dropped once
 * finished. After Disattiva, the next LateUpdate clears the bursts and puts the transform back at
 * its rest position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Shaker : MonoBehaviour
{
	private bool IsRicercaManuale()
	{
		return this.metodoRicercaVolumi == Shaker.TipoRicercaVolumi.Manuale;
	}

	private bool IsRicercaContinua()
	{
		return this.metodoRicercaVolumi == Shaker.TipoRicercaVolumi.Continua;
	}

	private bool IsRicercaObserver()
	{
		return this.metodoRicercaVolumi == Shaker.TipoRicercaVolumi.Observer;
	}

	/// <summary>
	/// Records the starting local position as the rest point and decides whether this is a UI
	/// element, which needs a Canvas on this object. GetComponentInParent checks this object first,
	/// so the overrideSorting test reads this object's own Canvas.
	/// </summary>
	private void Awake()
	{
		this.posizioneLocalIniziale = base.transform.localPosition;
		if (base.GetComponent<Canvas>() != null && base.GetComponentInParent<Canvas>() != null)
		{
			this.isUI = true;
			if (!base.GetComponentInParent<Canvas>().overrideSorting)
			{
				this.rectTransform = base.GetComponent<RectTransform>();
			}
			else
			{
				this.rectTransform = base.GetComponent<RectTransform>().parent.GetComponent<RectTransform>();
			}
		}
		else
		{
			this.isUI = false;
		}
	}

	/// <summary>
	/// A one-time volume search each time the component is enabled, independent of the search mode.
	/// </summary>
	private void OnEnable()
	{
		if (this.cercaVolumiOnEnable)
		{
			this.CercaVolumi();
		}
	}

	private void LateUpdate()
	{
		if (this.attivo)
		{
			this.wasAttivo = this.attivo;
		}
		// Shaking runs only in play mode; in the editor the transform is never moved.
		if (Application.isPlaying)
		{
			// Strength restarts from zero every frame, so the constant and volume values add
			// within a frame instead of piling up across frames.
			this.intensita = 0f;
			if (this.usaCostante)
			{
				this.intensita = this.intensitaCostante;
			}
			// Only Continua searches here; at the default frequency of 0.6, the search repeats
			// every 1 / 0.6 ≈ 1.67 seconds.
			if (this.IsRicercaContinua())
			{
				this.timerAggiornamentoRicercaVolumi -= Time.deltaTime;
				if (this.timerAggiornamentoRicercaVolumi <= 0f)
				{
					this.CercaVolumi();
					this.timerAggiornamentoRicercaVolumi = 1f / this.frequenzaAggiornamentoRicercaVolumi;
				}
			}
			if (this.usaVolumi)
			{
				// Walks backwards so that RemoveAt does not skip an element. A destroyed volume
				// tests false and is dropped, while a disabled one stays listed but adds nothing.
				for (int i = this.listaVolumi.Count - 1; i >= 0; i--)
				{
					if (this.listaVolumi[i])
					{
						if (this.listaVolumi[i].enabled)
						{
							// Each enabled volume adds its value at this object's world position,
							// so overlapping volumes sum.
							this.intensita += this.listaVolumi[i].ValoreCorrente(base.transform.position);
						}
					}
					else
					{
						this.listaVolumi.RemoveAt(i);
					}
				}
			}
			if (this.attivo)
			{
				if (!this.wasAttivo)
				{
					this.timer = 1f;
				}
				// Advances the noise and takes a new random direction, each axis in roughly -1..1.
				this.GeneraPosizioneRandom();
				this.posizioneRandomPrecedente = this.posizioneRandom;
				Vector3 vector = Vector3.Lerp(this.posizioneRandomPrecedente, this.posizioneRandom, this.timer);
				// Base offset: the noise direction scaled per axis by modificatoreIntensita and by
				// this frame's strength. For example, noise (0.5, -0.2, 0), modifier (1, 1, 0) and
				// strength 0.4 give (0.2, -0.08, 0).
				Vector3 vector2 = Vector3.Scale(vector, this.modificatoreIntensita * this.intensita);
				// Finished or null bursts are removed before updating, so a burst that finishes
				// during this frame adds a zero-strength step now and is removed next frame.
				for (int j = this.listaOneShot.Count - 1; j >= 0; j--)
				{
					if (this.listaOneShot[j] == null || this.listaOneShot[j].IsTerminato())
					{
						this.listaOneShot.RemoveAt(j);
					}
					else
					{
						this.listaOneShot[j].Update();
						float num = 1f;
						if (this.listaOneShot[j].curva != null)
						{
							// The optional curve is sampled at the burst's progress (0..1);
							// without a curve the factor stays 1.
							num = this.listaOneShot[j].curva.Evaluate(this.listaOneShot[j].GetLifeTime());
						}
						// Bursts are also multiplied by this frame's strength, so when the
						// constant and the volumes give zero strength, a burst moves nothing.
						vector2 += Vector3.Scale(vector, this.modificatoreIntensita * this.listaOneShot[j].intensita * this.listaOneShot[j].GetIntensitaCorrente() * this.intensita * num);
					}
				}
				// The offset is applied around the rest position: UI elements and parented objects
				// move in their parent's space, and an unparented object moves in world space.
				if (this.isUI)
				{
					base.transform.localPosition = this.posizioneLocalIniziale + vector2 * this.intensita;
				}
				else if (base.transform.parent != null)
				{
					base.transform.position = base.transform.parent.TransformPoint(this.posizioneLocalIniziale + vector2 * this.intensita);
				}
				else
				{
					base.transform.position = this.posizioneLocalIniziale + vector2 * this.intensita;
				}
				// timer counts down from 1 to 0 over tempoMovimento seconds, then holds at 0.
				this.timer -= Time.deltaTime / this.tempoMovimento;
				if (this.timer <= 0f)
				{
					this.timer = 0f;
				}
			}
			else
			{
				// While inactive, queued bursts are discarded, so a OneShot requested before
				// activation has no effect.
				this.listaOneShot.Clear();
				this.timer = 0f;
				// Restores the rest position once, on the first inactive frame after shaking.
				if (this.wasAttivo)
				{
					base.transform.localPosition = this.posizioneLocalIniziale;
					this.wasAttivo = false;
				}
			}
		}
	}

	/// <summary>
	/// Captures the rest position only on the change from inactive to active, so calling it again
	/// mid-shake does not adopt a displaced position.
	/// </summary>
	public void Attiva()
	{
		if (!this.attivo)
		{
			this.posizioneLocalIniziale = base.transform.localPosition;
		}
		this.attivo = true;
	}

	public void Disattiva()
	{
		this.attivo = false;
	}

	/// <summary>
	/// Moves along the noise over time and samples three separate rows (y = 0, 1, 2) so the axes
	/// vary independently. The noise output, roughly 0..1, is mapped to about -1..1.
	/// </summary>
	private void GeneraPosizioneRandom()
	{
		this.parametro += Time.deltaTime;
		this.posizioneRandom = new Vector3(Mathf.PerlinNoise(this.parametro, 0f) * 2f - 1f, Mathf.PerlinNoise(this.parametro, 1f) * 2f - 1f, Mathf.PerlinNoise(this.parametro, 2f) * 2f - 1f);
	}

	/// <summary>
	/// Replaces the volume list with the helper's result only when the helper returns true;
	/// otherwise the current list is kept.
	/// </summary>
	public void CercaVolumi()
	{
		List<VolumeShaker> list;
		if (ShakerMiscellaneous.GetComponents(base.transform, this.prendiAncheVolumiInattivi, out list))
		{
			this.listaVolumi = list;
		}
	}

	/// <summary>
	/// Ignores a volume already listed, so a volume registered twice is still summed once per
	/// frame.
	/// </summary>
	public void RegistraVolume(VolumeShaker volume)
	{
		if (!this.listaVolumi.Contains(volume))
		{
			this.listaVolumi.Add(volume);
		}
	}

	public void UnregistraVolume(VolumeShaker volume)
	{
		if (this.listaVolumi.Contains(volume))
		{
			this.listaVolumi.Remove(volume);
		}
	}

	private void OneShotInspector()
	{
		this.OneShot(this.oneShotTest);
	}

	public void OneShot(OneShotShake oneShot)
	{
		this.AggiungiOneShot(oneShot);
	}

	/// <summary>
	/// The defaults give a burst of strength 0.5 that fades over 0.15 seconds with no curve.
	/// </summary>
	public void OneShot(float intensita = 0.5f, float tempo = 0.15f, AnimationCurve curva = null)
	{
		this.AggiungiOneShot(new OneShotShake
		{
			intensita = intensita,
			tempo = tempo,
			curva = curva
		});
	}

	/// <summary>
	/// Creates the list on first use so that bursts can be queued even if the list was never
	/// initialised.
	/// </summary>
	private void AggiungiOneShot(OneShotShake oneShot)
	{
		if (this.listaOneShot == null)
		{
			this.listaOneShot = new List<OneShotShake>();
		}
		this.listaOneShot.Add(oneShot);
	}

	private void RimuoviOneShot(OneShotShake oneShot)
	{
		if (this.listaOneShot == null)
		{
			this.listaOneShot = new List<OneShotShake>();
		}
		this.listaOneShot.Remove(oneShot);
	}

	private void OnValidate()
	{
	}

	private void Reset()
	{
	}

	/// <summary>
	/// Serialized, so a shaker can start active from the inspector; at runtime it changes through
	/// Attiva and Disattiva.
	/// </summary>
	[SerializeField]
	private bool attivo;

	/// <summary>
	/// Recomputed in every LateUpdate during play, so a value written from elsewhere is
	/// overwritten.
	/// </summary>
	[ReadOnly]
	[RangeStackable(0f, 2f)]
	public float intensita;

	[Header("Movimento")]
	public Vector3 modificatoreIntensita = new Vector3(1f, 1f, 1f);

	[Tooltip("Indica per quanto tempo viene eseguita l'onda mentre si \u00e8 attivato")]
	public float tempoMovimento;

	[Tooltip("Indica la velocit\u00e0 in cui viene dato il nuovo valore random al tremore")]
	public AnimationCurve curvaMovimento;

	/// <summary>
	/// The code never reads the inspector_* fields; they only carry the attributes above them.
	/// </summary>
	[SerializeField]
	[LineHorizontalStackable]
	private bool inspector_lineaOrizzontale_18;

	[Tooltip("(Prova) Serve a impedire l'auto-centratura dello shaker")]
	[Header("(Prova) Costante")]
	public bool usaCostante;

	[Tooltip("(Prova) Serve a impedire l'auto-centratura dello shaker")]
	[EnableIf("usaCostante", EnableIfAttribute.Action.Show)]
	[RangeStackable(0f, 2f)]
	public float intensitaCostante;

	[LineHorizontalStackable]
	[SerializeField]
	private bool inspector_lineaOrizzontale_12;

	[Tooltip("Atttiva la ricerca di volumi nel GameObject (e nell'oggetto padre, a seconda della scelta)")]
	[Header("Volumi")]
	public bool usaVolumi = true;

	[Tooltip("Indica se ricercare o no i volumi anche tra quelli non attivi")]
	[EnableIf("usaVolumi", EnableIfAttribute.Action.Show)]
	public bool prendiAncheVolumiInattivi;

	[Tooltip("Attiva la ricerca dei volumi alla comparsa dell'oggetto, successivamente utilizza la ricerca a seconda della scelta alla voce 'Metodo Ricerca Volumi'")]
	[EnableIf("usaVolumi", EnableIfAttribute.Action.Show)]
	public bool cercaVolumiOnEnable;

	[Tooltip("Manuale: i volumi dovranno registrarsi all'interno dello shaker quando attivi / abilitati\n\nContinua: cerca continuamente i volumi nel GameObject, nei figli e, se attivo, nel padre (consiglio: non usare in build)\n\nObserver: Cerca costantemente i volumi nel GameObject, nei figli e, se attivo, nel padre, ma lo fa con meno frequenza rispetto alla ricerca continua (utile per GameObject che vengono creati / distrutti durante il runtime)")]
	[EnableIf("usaVolumi", EnableIfAttribute.Action.Show)]
	public Shaker.TipoRicercaVolumi metodoRicercaVolumi = Shaker.TipoRicercaVolumi.Observer;

	[SerializeField]
	[EnableIf("IsRicercaContinua", EnableIfAttribute.Action.Hide)]
	[HeaderStackable("Ricerca Volumi")]
	private bool inspector_header_132;

	[SerializeField]
	[EnableIf("IsRicercaObserver", EnableIfAttribute.Action.Show)]
	[HeaderStackable("Ricerca Volumi")]
	private bool inspector_header_133;

	[SerializeField]
	[EnableIf("IsRicercaContinua", EnableIfAttribute.Action.Show)]
	[HeaderStackable("Ricerca Volumi")]
	private bool inspector_header_134;

	[SerializeField]
	[ButtonInspector("CercaVolumi", "")]
	[EnableIf("IsRicercaManuale", EnableIfAttribute.Action.Hide)]
	private bool inspector_bottone_46;

	/// <summary>
	/// Searches per second under Continua; its reciprocal is the wait in seconds between searches.
	/// </summary>
	[Tooltip("Indica quanti frame al secondo eseguire le ricerche dei volumi (al di fuori, rispetto al framerate)")]
	[EnableIf("IsRicercaObserver", EnableIfAttribute.Action.Hide)]
	public float frequenzaAggiornamentoRicercaVolumi = 0.6f;

	[Reordable]
	[EnableIf("IsRicercaContinua", EnableIfAttribute.Action.Show)]
	public List<VolumeShaker> listaVolumi;

	[LineHorizontalStackable]
	[SerializeField]
	private bool inspector_lineaOrizzontale_10;

	[ButtonInspector("OneShotInspector", "Attenzione, questa chiamata viene eseguita su questo shaker, si consiglia di eseguire la chiamata con OneShot(tempo, intensità, curva)")]
	[SerializeField]
	[Header("One Shot")]
	private bool inspector_bottone_74;

	[Tooltip("Parametri da utilizzare nel test della chiamata OneShot da inspector")]
	[SerializeField]
	public OneShotShake oneShotTest;

	public List<OneShotShake> listaOneShot;

	private float timerAggiornamentoRicercaVolumi;

	private Vector3 posizioneRandomPrecedente = Vector3.zero;

	private Vector3 posizioneRandom = Vector3.zero;

	private float timer;

	/// <summary>
	/// Noise input that grows with elapsed seconds and sets how fast the shake direction changes.
	/// </summary>
	private float parametro;

	private bool wasAttivo;

	/// <summary>
	/// Rest position in local space, set in Awake and again on each activation.
	/// </summary>
	private Vector3 posizioneLocalIniziale;

	private bool isUI;

	private RectTransform rectTransform;

	/// <summary>
	/// Only Continua makes LateUpdate search again. Under Manuale and Observer, volumes come from
	/// the OnEnable search, CercaVolumi calls or RegistraVolume.
	/// </summary>
	public enum TipoRicercaVolumi
	{
		Manuale,
		Continua,
		Observer
	}
}
