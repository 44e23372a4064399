using UnityEngine;

/// <summary>
/// Il tempo reale trascorso dall'avvio dell'app, in secondi
/// </summary>
public static class ApplicationTime
{
    /// <summary>
    /// Real time, not scaled by Time.timeScale, unlike Time.time.
    /// </summary>
    public static double Value => Time.realtimeSinceStartupAsDouble;
}
