using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Testo dell'interfaccia che mostra una stringa tradotta (su un TextMeshPro o su un Text).
/// </summary>
public class Traduzione_UI : MonoBehaviour
{
    public TMP_Text textMP;
    public Text text;

    /// <summary>
    /// Mette il testo, con la prima lettera maiuscola se richiesto
    /// </summary>
    public void ForceSet(string testo, bool primaLettera)
    {
        var valore = primaLettera ? PrimaLettera(testo) : testo;
        // textMP wins when both are set. With neither set, the text is dropped.
        if (textMP != null) textMP.text = valore;
        else if (text != null) text.text = valore;
    }

    /// <summary>
    /// La stringa con la prima lettera maiuscola
    /// </summary>
    public string PrimaLettera(string testo)
    {
        if (string.IsNullOrEmpty(testo)) return testo;
        // Only the first UTF-16 character changes, using the current culture's casing.
        return char.ToUpper(testo[0]) + testo.Substring(1);
    }
}
