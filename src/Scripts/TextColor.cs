using UnityEngine;

/// <summary>
/// I colori delle scritte, impostati dall'inspector: il rosso (gli ultimi secondi di un timer) e il verde.
/// </summary>
public class TextColor : Singleton<TextColor>
{
    public Color red;
    public Color green;
}
