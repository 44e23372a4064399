using UnityEngine;
using System.Collections.Generic;

public class SuonoCollisione : MonoBehaviour
{
    [Header("- Opzioni di Impatto:")]
    [Tooltip("Stessa cosa fatta con lo Spazio: questo bool attiva o dissativa il menu a tendina per il filtraggio dei tag: vale sia per i tag che per i layer")]
    public bool usaTag;
    [EnableIf("usaTag")]
    public TagConsentite tagConsentite;
    [Tooltip("Stessa cosa fatta con lo Spazio: questo bool attiva o dissativa il menu a tendina per il filtraggio dei layers: vale sia per i tag che per i layer")]
    public bool usaLayer;
    [EnableIf("usaLayer")]
    public LayerMask layerConsentiti;
    [Tooltip("Viene confrontata con uno Switch Case alla collisione: se la velocità dell'oggetto che impatta è maggiore di questa soglia viene generato il suono dell'impatto, se è minore non succede nulla")]
    [Space]
    public float sogliaRumore;
    [Range(0, 1)]
    public float volumeMinimoImpatto;
    [Range(0, 1)]
    public float volumeMassimoImpatto;
    public float randomPitch = 0.1f;
    [Range(0f, 2f)]
    public float modificatoreVolume;

    [Header("- Impatti Sonori:")]
    public AudioClip[] suoni;

    private void OnCollisionEnter(Collision collision)
	{
        if (usaTag && layerConsentiti == (layerConsentiti | (1 << collision.gameObject.layer)) && tagConsentite.tag.Contains(collision.gameObject.tag))
        {
            Impatto(collision.relativeVelocity.magnitude, collision.gameObject);
        }
        else if (usaLayer && layerConsentiti == (layerConsentiti | (1 << collision.gameObject.layer)))
        {
            Impatto(collision.relativeVelocity.magnitude, collision.gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
	{
        if (usaTag && layerConsentiti == (layerConsentiti | (1 << collision.gameObject.layer)) && tagConsentite.tag.Contains(collision.gameObject.tag))
        {
            Impatto(collision.relativeVelocity.magnitude, collision.gameObject);
        }
        else if (usaLayer && layerConsentiti == (layerConsentiti | (1 << collision.gameObject.layer)))
        {
            Impatto(collision.relativeVelocity.magnitude, collision.gameObject);
        }
    }

    public void Impatto(float velocita, GameObject oggetto)
	{
        if (velocita > sogliaRumore)
        {
            float normalizzaVelocita = velocita / 10;
            float volume = (normalizzaVelocita * (volumeMassimoImpatto - volumeMinimoImpatto)) + volumeMinimoImpatto;

            if (volume > volumeMassimoImpatto) volume = volumeMassimoImpatto;

            volume *= modificatoreVolume;
            AudioSource.PlayClipAtPoint(suoni[Random.Range(0, suoni.Length)], transform.position, volume);
            oggetto.SendMessage("ImpattoOggettoConVelocita", velocita, SendMessageOptions.DontRequireReceiver);
        }
    }

    [System.Serializable]
    public class TagConsentite
	{
        [Reordable]
        public List<string> tag;
        [ButtonInspector("Aggiungi"), SerializeField]
        private bool inspector_bottone_15;

        void Aggiungi() {tag.Add("Untagged");}
    }

    private void OnValidate()
    {
        bool variato = false;

        while (suoni.Length < 1)
        {
            AudioClip newAudioClip = null;

            AudioClip[] appo = new AudioClip[suoni.Length + 1];

            for (int i = 0; i < suoni.Length; i++)
            {
                appo[i] = suoni[i];
            }

            suoni = appo;

            suoni[suoni.Length - 1] = newAudioClip;

            variato = true;
        }

        if (variato == true)
        {
            #if UNITY_EDITOR
            UnityEditor.EditorUtility.SetDirty(this);
            #endif
        }
    }
}
