/*
 * Slides a scrollbar into view while the scroll rect's vertical position changes, and slides it
 * back out once scrolling stops or the content fits the view. Compari and Scompari each cancel any
 * running tween on the bar before starting their own. The completion callbacks then update stato.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewAutoHide : MonoBehaviour
{
    public float velocitaComparsa, velocitaScomparsa, delayPerNascondere;
    public ScrollRect scrollRect;
    public RectTransform scrollBar;
    public Scrollbar scrollbars;
    public Selectable spritePremuto;
    public float distanzaNascosto;
    float valoreScrollRect, oldValoreScrollRect;
    Vector2 posizioneIniziale;
    [ReadOnly]
    [SerializeField]
    Stato stato;
    public enum Stato
    {
        Nascosto,
        Visibile,
        StoScomparendo,
        StoComparendo
    }
    void Start () 
    {
        oldValoreScrollRect = scrollRect.verticalNormalizedPosition;
        posizioneIniziale.x = scrollBar.anchoredPosition.x;
        posizioneIniziale.y = scrollBar.anchoredPosition.y;
        stato = Stato.Nascosto;
	}
	
	void Update () 
    {
        valoreScrollRect = scrollRect.verticalNormalizedPosition;

        if (oldValoreScrollRect != valoreScrollRect)
        {
            Compari();
            // A handle size of about 1 means the content fits the view, so the bar is sent away
            // again right after being shown.
            if (scrollbars.size > 0.99f && scrollbars.size < 1.01f)
            {
                Scompari();
            }
        }
        else if (oldValoreScrollRect == valoreScrollRect && stato == Stato.Visibile)
        {
            Scompari();
        }

        oldValoreScrollRect = valoreScrollRect;
    }

    void Compari()
    {
        stato = Stato.Visibile;
        LeanTween.cancel(scrollBar.gameObject);
        // The target x is sizeDelta.x / 2, so a 20-unit-wide bar ends at x = 10.
        LeanTween.value(scrollBar.gameObject, AggiornaPosizioneComparsa, scrollBar.anchoredPosition.x, -(scrollBar.sizeDelta.x / -2), velocitaComparsa).setOnComplete(FineComparsa).setEaseOutQuad();
    }

    void Scompari()
    {
        stato = Stato.StoScomparendo;
        LeanTween.cancel(scrollBar.gameObject);
        // The hidden x is the starting x plus the width minus distanzaNascosto, e.g. 30 + 20 - 5 =
        // 45, and the slide begins after delayPerNascondere seconds.
        LeanTween.value(scrollBar.gameObject, AggiornaPosizioneScomparsa, scrollBar.anchoredPosition.x, posizioneIniziale.x + scrollBar.sizeDelta.x - distanzaNascosto, velocitaScomparsa).setDelay(delayPerNascondere).setOnComplete(FineScomparsa).setEaseOutQuad();
    }

    void AggiornaPosizioneComparsa(float valore)
    {
        scrollBar.anchoredPosition = new Vector2(valore, posizioneIniziale.y);
    }

    void FineComparsa()
    {
        stato = Stato.StoComparendo;
    }

    void AggiornaPosizioneScomparsa(float valore)
    {
        scrollBar.anchoredPosition = new Vector2(valore, posizioneIniziale.y);
    }

    void FineScomparsa()
    {
        stato = Stato.Nascosto;
    }
}
