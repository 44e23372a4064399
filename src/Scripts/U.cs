using UnityEngine;

public static class U
{
    /// <summary>
    /// Ritorna il nome dell'oggetto senza il "(Clone)" che Unity aggiunge alle istanze.
    /// </summary>
    public static string RitornaNomeMeglio(Transform trans)
    {
        return trans.name.Replace("(Clone)", "").Trim();
    }
}
