using UnityEngine;

public static class U
{
    /// <summary>
    /// L'ultimo valore rimappato tra 0 e 1 (lo scrive ScalaInBaseAdAltezza).
    /// </summary>
    public static float valoreRemap;

    /// <summary>
    /// Ritorna il nome dell'oggetto senza il "(Clone)" che Unity aggiunge alle istanze.
    /// </summary>
    public static string RitornaNomeMeglio(Transform trans)
    {
        return trans.name.Replace("(Clone)", "").Trim();
    }
}
