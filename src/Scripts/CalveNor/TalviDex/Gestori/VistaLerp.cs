using UnityEngine;

/// <summary>
/// Vista che compare sfumando (ad es. la fine partita dei giochi a un giocatore).
/// </summary>
public class VistaLerp : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public float durata = 0.3f;

    public void LerpEnable()
    {
        gameObject.SetActive(true);
        canvasGroup.alpha = 0;
        LeanTween.cancel(gameObject);
        LeanTween.alphaCanvas(canvasGroup, 1, durata);
    }
}
