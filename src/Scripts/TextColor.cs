using UnityEngine;

/// <summary>
/// I colori delle scritte, impostati dall'inspector: il rosso (gli ultimi secondi di un timer) e il verde.
/// </summary>
public class TextColor : Singleton<TextColor>
{
    public Color red;
    public Color green;
    /// <summary>
    /// Se la scritta può cambiare colore (un gioco in arrivo la tiene ferma)
    /// </summary>
    public bool canScrible = true;
}
