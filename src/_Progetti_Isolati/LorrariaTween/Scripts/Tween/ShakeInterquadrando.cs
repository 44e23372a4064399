using UnityEngine;

/// <summary>
/// Figlio temporaneo creato da LorrariaTween.Shake: fa vibrare il genitore attorno alla sua posizione locale iniziale
/// (la posizione locale data al figlio quando è stato creato), interpolando tra una vibrazione e la successiva.
/// Finito lo shake riporta il genitore al suo posto e si distrugge.
/// </summary>
public class ShakeInterquadrando : MonoBehaviour
{
    private Vector3 posizioneLocaleIniziale;
    private Vector3 offsetPrecedente;
    private Vector3 offsetSuccessivo;
    private int vibrazioneCorrente = -1;

    public Tween Shake(int numeroVibrazioni, float tempoPerVibrazione, float magnitudine, AnimationCurve curvaAnimazione = null, Vector3? modificatoreAssi = null)
    {
        Transform bersaglio = transform.parent;
        posizioneLocaleIniziale = transform.localPosition;
        Vector3 assi = modificatoreAssi ?? Vector3.one;

        Tween tween = LorrariaTween.Valore(gameObject, 0f, 1f, numeroVibrazioni * tempoPerVibrazione);
        tween.SetOnUpdate((float percentuale) =>
        {
            // Ogni vibrazione sceglie un nuovo punto casuale e ci si sposta dal precedente
            float vibrazioniTrascorse = percentuale * numeroVibrazioni;
            int vibrazione = Mathf.Min((int)vibrazioniTrascorse, numeroVibrazioni - 1);
            if (vibrazione != vibrazioneCorrente)
            {
                vibrazioneCorrente = vibrazione;
                offsetPrecedente = offsetSuccessivo;
                offsetSuccessivo = Vector3.Scale(Random.insideUnitSphere, assi) * magnitudine;
            }

            float intensita = curvaAnimazione != null ? curvaAnimazione.Evaluate(percentuale) : 1f - percentuale;
            Vector3 offset = Vector3.Lerp(offsetPrecedente, offsetSuccessivo, vibrazioniTrascorse - vibrazione) * intensita;
            bersaglio.localPosition = posizioneLocaleIniziale + offset;
        });
        tween.SetOnComplete(() =>
        {
            bersaglio.localPosition = posizioneLocaleIniziale;
            Destroy(gameObject);
        });
        return tween;
    }
}
