using UnityEngine;

/// <summary>
/// Funzioni vecchie ancora usate da alcuni script.
/// </summary>
public static class ObsoleteFunctions
{
    /// <summary>
    /// Porta una posizione del mondo, vista in prospettiva dalla camera principale, in coordinate dello schermo (pixel).
    /// </summary>
    public static Vector3 MapProspetticoASchermo(Vector3 posizione)
    {
        return Camera.main.WorldToScreenPoint(posizione);
    }
}
