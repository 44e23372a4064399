/*
 * Plays a random impact clip when a 3D or 2D collision is hard enough. The clip plays on a
 * temporary child object that follows this one and is destroyed after 5 seconds. Each sound gets a
 * SuonoInBaseAVelocita that shapes its volume and pitch from this object's movement. On 3D hits
 * against a PickUp-tagged object, the device can also vibrate.
 */
using UnityEngine;

public class SuonoOnCollision : MonoBehaviour 
{
    public AudioClip[] suoni;
    [Tooltip ("Trovi questa variabile su un materiale del prefab dell'auto")]
    public float sogliaRumore;
    public float randomPitch;
    public long vibrazione;

	void OnCollisionEnter (Collision collision) 
    {
        if (gameObject.activeInHierarchy)
        {
            if (collision.relativeVelocity.magnitude > sogliaRumore)
            {
                if (suoni.Length > 0)
                {
                    GameObject g = new GameObject("Suono");
                    g.transform.position = gameObject.transform.position;
                    // Parenting the emitter to this object keeps the sound at its position as it
                    // moves.
                    g.transform.parent = gameObject.transform;

                    AudioSource t = g.AddComponent<AudioSource>();
                    // Integer Random.Range excludes the upper bound, so any clip index it returns
                    // is valid.
                    t.clip = suoni[Random.Range(0, suoni.Length)];
                    t.rolloffMode = AudioRolloffMode.Linear;
                    t.volume = 1f;
                    t.maxDistance = 30;
                    t.spatialBlend = 1;
                    t.pitch = 1 + Random.Range(-randomPitch, +randomPitch);
                    t.Play();
                    // modificatoreVolume is left at its default of 0, so the helper's volume
                    // target is 0. The clip therefore fades out, closing 2.5 × deltaTime of the
                    // remaining volume each frame.
                    SuonoInBaseAVelocita a = g.AddComponent<SuonoInBaseAVelocita>();
                    a.myAudioSource = t;
                    a.target = gameObject.transform;
                    a.deltaPosizioneMassimo = 0.0095f;
                    a.pitch = true;
                    a.pitchIniziale = 1;
                    a.velocitaLerp = 2.5f;
                    // The emitter is destroyed 5 seconds later, whether or not the clip has
                    // finished.
                    LeanTween.delayedCall(g, 5, (o) => { Destroy((o as GameObject));});
                }
                // vibrazione acts only as an on/off switch; its value is not otherwise used.
                if (vibrazione != 0 && collision.gameObject.CompareTag("PickUp"))
                {
                    Handheld.Vibrate();
                    Handheld.Vibrate();
                }
            }
        }
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (gameObject.activeInHierarchy)
        {
            // 2D speeds are compared against a tenth of the threshold, so sogliaRumore 5 triggers
            // above 0.5.
            if (collision.relativeVelocity.magnitude > sogliaRumore/10)
            {
                if (suoni.Length > 0)
                {
                    GameObject g = new GameObject("Suono");
                    g.transform.position = gameObject.transform.position;
                    g.transform.parent = gameObject.transform;

                    AudioSource t = g.AddComponent<AudioSource>();
                    t.clip = suoni[Random.Range(0, suoni.Length)];
                    t.rolloffMode = AudioRolloffMode.Linear;
                    t.volume = 1f;
                    t.maxDistance = 30;
                    t.spatialBlend = 1;
                    t.pitch = 1 + Random.Range(-randomPitch, +randomPitch);
                    t.Play();
                    SuonoInBaseAVelocita a = g.AddComponent<SuonoInBaseAVelocita>();
                    a.myAudioSource = t;
                    a.target = gameObject.transform;
                    a.deltaPosizioneMassimo = 0.0095f;
                    a.pitch = true;
                    a.pitchIniziale = 1;
                    // A lerp speed of 10 makes 2D sounds fade four times faster than 3D ones.
                    a.velocitaLerp = 10f;
                    LeanTween.delayedCall(g, 5, (o) => { Destroy((o as GameObject)); });
                }
            }
        }
    }
}
