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
}
