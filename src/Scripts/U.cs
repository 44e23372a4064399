using UnityEngine;

public static class U
{
    /// <summary>
    /// L'ultimo valore rimappato tra 0 e 1 (lo scrive ScalaInBaseAdAltezza).
    /// </summary>
    public static float valoreRemap;

    /// <summary>
    /// Il prefisso degli indirizzi dei contenuti scaricati in chiaro (non cifrati) da internet.
    /// </summary>
    public const string ALIAS_CONTENUTI_CHIARI_SU_INTERNET = "http://";

    /// <summary>
    /// Ritorna il nome dell'oggetto senza il "(Clone)" che Unity aggiunge alle istanze.
    /// </summary>
    public static string RitornaNomeMeglio(Transform trans)
    {
        return trans.name.Replace("(Clone)", "").Trim();
    }
}
