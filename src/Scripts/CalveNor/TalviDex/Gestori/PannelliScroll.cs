using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scroll orizzontale a pannelli (i giochi a 2 giocatori, i giochi a un giocatore): porta in vista un pannello.
/// </summary>
public class PannelliScroll : MonoBehaviour
{
    public string nome = "panels";
    public ScrollRect scrollRect;
    [ReadOnly] public int pannelloCorrente;

    public void SetCurrentPanel(string nome, int indice, float durata)
    {
        if (nome != this.nome) return;

        pannelloCorrente = indice;

        var numeroPannelli = scrollRect.content.childCount;
        var destinazione = numeroPannelli > 1 ? indice / (float)(numeroPannelli - 1) : 0f;

        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, v => scrollRect.horizontalNormalizedPosition = v, scrollRect.horizontalNormalizedPosition, destinazione, durata);
    }
}
