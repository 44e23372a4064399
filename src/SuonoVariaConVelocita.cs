/*
 * Drives an AudioSource's volume, and optionally its pitch, from how far a target Transform moved
 * since the previous frame. Awake seeds the previous position. Each Update maps that distance
 * linearly between the configured minimum and maximum, capped once it exceeds
 * deltaPosizionePerVariazioneMassima, and eases the source toward the result with Mathf.Lerp.
 * OnValidate keeps that divisor positive.
 */
using UnityEngine;

public class SuonoVariaConVelocita : MonoBehaviour
{
    public bool attivo;

    [Header("- Volume:")]
    [Tooltip("Valori che vengono confrontati con la variazione di posizione dell'oggetto per lo Switch case contenuto in Update"), Range(0f, 1f)]
    public float volumeMinimo;
    [Tooltip("Valori che vengono confrontati con la variazione di posizione dell'oggetto per lo Switch case contenuto in Update"), Range(0f, 1f)]
    public float volumeMassimo;
    [Tooltip("Quanto vogliamo che il volume venga incrementato o diminuito in base alla velocità (quanto velocemente vogliamo che il volume della sorgente possa cambiare: possiamo quindi trovare una risposta che per noi è soddisfacente e confortevole eseguendo delle prove su questa variabile privata\nArriviamo a toccare gli estremi più lentamente o più velocemente in base al parametro che decidiamo")]
    public float velocitaLerp;

    [Tooltip("Vale quanta variazione di posizione del target ci deve essere per fare in modo che se incrementiamo il pitch arriviamo al suo estremo massimo consentito: questo lavora ad entrambi i pitch: sia a quello minimo che a quello massimo")]
    public float deltaPosizionePerVariazioneMassima;

    public bool pitch;

    [Tooltip("Pitch verso cui tende la sorgente quando il target è quasi fermo")]
    [RangeStackable(0f, 6f)]
    [EnableIf("pitch")]
    public float pitchMinimo;
    [Tooltip("Pitch raggiunto quando la variazione di posizione supera la variazione massima")]
    [RangeStackable(0f, 6f)]
    [EnableIf("pitch")]
    public float pitchMassimo;

    [Header("- Componenti:")]
    public AudioSource audioSource;
    public Transform target;

    //Private
    private Vector3 oldPosizione;
    private Vector3 posizione;
    private float deltaTime;
    private bool fermo;

    private void Awake()
	{
        // Both positions start equal, so no movement is measured before the first Update.
        posizione = target.transform.position;
        oldPosizione = posizione;
    }

    void Update()
    {
        // The Lerp factor is velocitaLerp times Time.fixedDeltaTime. With 10 and 0.02, each frame
        // covers 20% of the remaining gap.
        deltaTime = Time.fixedDeltaTime;
        posizione = target.transform.position;
        float deltaPosizione = Mathf.Abs(Vector3.Distance(oldPosizione, posizione));
        float obbiettivoVolume = 0;

		switch (pitch)
		{
			case true:
				float obbiettivoPitch1 = 0;

				if (deltaPosizione > deltaPosizionePerVariazioneMassima)
				{
					obbiettivoPitch1 = pitchMassimo;
				}
				else
				{
					// Example: with a threshold of 0.5 and a distance of 0.25 the ratio is 0.5, so
					// a pitch range of 1 to 2 targets 1.5.
					float normalizzaPitch = deltaPosizione / deltaPosizionePerVariazioneMassima;
					obbiettivoPitch1 = (normalizzaPitch * (pitchMassimo - pitchMinimo)) + pitchMinimo;
				}

				audioSource.pitch = Mathf.Lerp(audioSource.pitch, obbiettivoPitch1, velocitaLerp * deltaTime);
				break;

			case false:
				// Without pitch control the source snaps back to normal pitch instead of easing
				// toward it.
				audioSource.pitch = 1;
				break;
		}

		if (deltaPosizione > 0)
		{
			fermo = false;

			if (deltaPosizione > deltaPosizionePerVariazioneMassima)
			{
				obbiettivoVolume = volumeMassimo;
			}
			else
			{
				float normalizzaVolume = deltaPosizione / deltaPosizionePerVariazioneMassima;
				obbiettivoVolume = (normalizzaVolume * (volumeMassimo - volumeMinimo)) + volumeMinimo;
			}
		}
		else
		{
			// When the target is still, obbiettivoVolume stays 0, so the sound fades out rather
			// than holding volumeMinimo.
			fermo = true;
		}

        audioSource.volume = Mathf.Lerp(audioSource.volume, obbiettivoVolume, velocitaLerp * deltaTime);
        // Stored after use so the next frame measures movement over exactly one frame.
        oldPosizione = posizione;
    }

    private void Reset()
	{
        // Defaults the tracked target to this object's own Transform when the component is added
        // or reset.
        target = transform;
    }

	private void OnValidate()
	{
        // Keeps the divisor used by both normalizations in Update above zero.
        deltaPosizionePerVariazioneMassima = Mathf.Max(deltaPosizionePerVariazioneMassima, 0.0001f);
	}
}
