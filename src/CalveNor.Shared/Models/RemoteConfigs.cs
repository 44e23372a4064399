namespace CalveNor.Shared.Models
{
    /// <summary>
    /// Impostazioni comuni dei modelli salvati.
    /// </summary>
    internal static class RemoteConfigs
    {
        /// <summary>
        /// Prefisso delle chiavi dei PlayerPrefs dei modelli
        /// </summary>
        internal static readonly string prefsStoragePrefix = "";
    }
}
