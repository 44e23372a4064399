using UnityEngine;

/// <summary>
/// I controlli a scorrimento del tiro con l'arco: la mano che mostra come tirare la corda, mossa da tweenRegolazione
/// finché un giocatore non rilascia la corda, e lo stato dell'input che tutti gli archi guardano (eccezioni, pausa,
/// finestre aperte) con la conversione dallo schermo al mondo.
/// </summary>
public class Swipe : MonoBehaviour
{
    public static bool existException;
    public static bool existPause;
    public static int finestreAperte;

    public SpriteRenderer mano;
    public int rendererPriority;
    public LTDescr tweenRegolazione;

    // La mano va su e giù, come la corda da tirare
    private void Start()
    {
        // Kept in tweenRegolazione so the loop can be cancelled. Each leg moves 0.5 units below
        // the start and back, taking 0.6 s.
        tweenRegolazione = LeanTween.moveLocalY(gameObject, transform.localPosition.y - 0.5f, 0.6f).setLoopPingPong();
    }

    // Porta la priorità sul renderer della mano
    public void UpdateFunzioniTocco2()
    {
        mano.rendererPriority = rendererPriority;
    }

    // Il punto del mondo (sul piano z = 0) sotto un punto dello schermo
    public static Vector3 ConvertScreenToWorldPosition(Vector3 posizioneSchermo)
    {
        Vector3 posizione = Camera.main.ScreenToWorldPoint(posizioneSchermo);
        // Z is forced to 0 so the point lies on the 2D play plane, whatever depth the camera
        // gives.
        posizione.z = 0;
        return posizione;
    }
}
