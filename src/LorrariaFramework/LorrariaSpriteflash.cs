using UnityEngine;

/// <summary>
/// Lampeggio di uno SpriteRenderer: tiene il colore corrente dello sprite, quello a cui torna dopo il lampeggio.
/// </summary>
public class LorrariaSpriteflash : MonoBehaviour
{
    private Color coloreCorrente;

    public void SetCurrentColor(Color colore)
    {
        coloreCorrente = colore;
    }
}
