/*
 * Sets an AudioSource's volume, and optionally its pitch, from how far the target moved since the
 * previous frame. Once the volume reaches 0 the component marks itself still and stops changing
 * it. Nothing here raises a silent source again.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SuonoInBaseAVelocita : MonoBehaviour
{
    public AudioSource myAudioSource;
    public Transform target;
    public float deltaPosizioneMassimo;
    public float modificatoreVolume;
    public float velocitaLerp;
    public bool pitch;
    [EnableIf("pitch")]
    public float pitchIniziale;
    [EnableIf("pitch")]
    public float modificatorePitch;
    Vector3 oldPosizione, posizione;
    float deltaTime;
    bool fermo;

    private void Start()
    {
        oldPosizione = posizione = target.position;
    }

    void Update()
    {
        if (myAudioSource.volume > 0)
        {
            posizione = target.position;
            deltaTime = Time.deltaTime;

            if (fermo && oldPosizione != posizione)
            {
                fermo = false;
            }
        
            if (!fermo)
            {
                // The distance is divided by deltaPosizioneMassimo and capped at 1, so moving
                // 0.00475 with a maximum of 0.0095 gives 0.5, which is then scaled by
                // modificatoreVolume.
                float deltaPosizione = Mathf.Clamp01(Vector3.Distance(oldPosizione, posizione) / deltaPosizioneMassimo) * modificatoreVolume;
                myAudioSource.volume = Mathf.Lerp(myAudioSource.volume, deltaPosizione, deltaTime * velocitaLerp);

                if (pitch)
                {
                    float deltaPitch = Mathf.Clamp01(Vector3.Distance(oldPosizione, posizione) / deltaPosizioneMassimo);
                    // Faster motion both raises the target pitch and speeds the blend. With
                    // pitchIniziale 1, a value of 0.5 and modificatorePitch 0.1, the pitch is 1 +
                    // 0.05 × 0.5 = 1.025.
                    myAudioSource.pitch = Mathf.Lerp(pitchIniziale, 1 + deltaPitch, deltaPitch * modificatorePitch);
                }
            }

            oldPosizione = posizione;
            fermo = myAudioSource.volume == 0 ? true : fermo;
        }
        else
        {
            fermo = true;
            if (pitch)
                myAudioSource.pitch = pitchIniziale;
        }
    }

    /// <summary>
    /// Reset only supplies editor defaults for the two pitch settings.
    /// </summary>
    void Reset()
    {
        pitchIniziale = 1f;
        modificatorePitch = 0.1f;
    }
}
