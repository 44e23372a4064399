using UnityEngine;

/// <summary>
/// Gli identificativi dell'app negli store, salvati nei PlayerPrefs (di base quelli dell'app installata)
/// </summary>
public static class TemarioPlayerPrefs
{
    /// <summary>
    /// Il pacchetto completo dell'app su Google Play
    /// </summary>
    public static string PacchettoTotale => PlayerPrefs.GetString("PacchettoTotale", Application.identifier);

    /// <summary>
    /// L'id numerico dell'app sull'App Store
    /// </summary>
    public static string StoreIdTotale => PlayerPrefs.GetString("StoreIdTotale", "");
}
