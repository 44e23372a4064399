using UnityEngine;

/// <summary>
/// Funzioni di utilità comuni
/// </summary>
public static class Utility
{
    /// <summary>
    /// Scrive un messaggio di diagnostica nel log
    /// </summary>
    public static void DiagnosticaDebug(string messaggio)
    {
        Debug.Log(messaggio);
    }

    /// <summary>
    /// Riporta il valore su un'altra base: quanto vale "valore" (misurato su "totale") se il totale diventa "nuovoTotale".
    /// </summary>
    public static float PercentualeSu(float totale, float valore, float nuovoTotale)
    {
        return valore / totale * nuovoTotale;
    }

    /// <summary>
    /// Percentuale (0-1) della parte sul totale.
    /// </summary>
    public static float PercentualeDiTotale(int parte, int totale)
    {
        return (float)parte / totale;
    }

    /// <summary>
    /// Porta un valore tra 0 e valoreMassimo nella scala 0-1.
    /// </summary>
    public static float Scala0_1Da(int livelli, int valoreMassimo, float valore)
    {
        return Mathf.Clamp01(valore / valoreMassimo);
    }

    /// <summary>
    /// True se i due colori hanno tutti i canali (anche l'alfa) entro la tolleranza.
    /// </summary>
    public static bool ColoriUguali(Color colore1, Color colore2, float tolleranza)
    {
        return ColoriUgualiRGB(colore1, colore2, tolleranza) && Mathf.Abs(colore1.a - colore2.a) <= tolleranza;
    }

    /// <summary>
    /// True se i due colori hanno i canali rosso, verde e blu entro la tolleranza.
    /// </summary>
    public static bool ColoriUgualiRGB(Color colore1, Color colore2, float tolleranza)
    {
        return Mathf.Abs(colore1.r - colore2.r) <= tolleranza && Mathf.Abs(colore1.g - colore2.g) <= tolleranza && Mathf.Abs(colore1.b - colore2.b) <= tolleranza;
    }

    /// <summary>
    /// Il punto dell'interfaccia del canvas (in coordinate del mondo dell'interfaccia) che sullo schermo sta sopra il punto del mondo dato.
    /// </summary>
    public static Vector3 WorldToUISpace(Canvas canvas, Vector3 posizioneMondo)
    {
        Vector2 posizioneSchermo = Camera.main.WorldToScreenPoint(posizioneMondo);
        RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)canvas.transform, posizioneSchermo, canvas.worldCamera, out Vector2 posizione);
        return canvas.transform.TransformPoint(posizione);
    }
    /// <summary>
    /// Scrive il testo sullo schermo (da OnGUI): in alto a sinistra, staccato dal bordo di "margine" (0-1 dello schermo),
    /// grande "percentualeGrandezzaFont" per cento dell'altezza dello schermo.
    /// </summary>
    public static void DisegnaTesto(string testo, float margine, float percentualeGrandezzaFont)
    {
        GUIStyle stile = new GUIStyle { fontSize = Mathf.RoundToInt(Screen.height * percentualeGrandezzaFont / 100f) };
        GUI.Label(new Rect(Screen.width * margine, Screen.height * margine, Screen.width, Screen.height), testo, stile);
    }

    /// <summary>
    /// Carica il prefab dalla cartella Resources e ne istanzia una copia nella scena (null se la risorsa non c'è).
    /// </summary>
    public static GameObject CaricaRisorsaDaFolderEIstanzia(string nomeRisorsa)
    {
        GameObject prefab = Resources.Load<GameObject>(nomeRisorsa);
        return prefab == null ? null : Object.Instantiate(prefab);
    }
}
