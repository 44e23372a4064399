using System;
using System.Globalization;
using UnityEngine;

namespace CalveNor.Shared.Helpers
{
    /// <summary>
    /// Lettura e scrittura nei PlayerPrefs dei valori che non sono stringhe o numeri.
    /// </summary>
    internal static class PlayerPrefsUtils
    {
        /// <summary>
        /// La versione dell'app installata per prima (se non c'è ancora, quella attuale)
        /// </summary>
        internal static string GetFirstAppVersion_From(string key)
        {
            return PlayerPrefs.GetString(key, Application.version);
        }

        internal static void SetFirstAppVersion(string key, string version)
        {
            PlayerPrefs.SetString(key, version);
        }

        internal static DateTime GetDateTimeFromString_From(string key)
        {
            var value = PlayerPrefs.GetString(key);
            if (string.IsNullOrEmpty(value)) return default;
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        internal static void SetDateTimeToString(string key, DateTime value)
        {
            PlayerPrefs.SetString(key, value.ToString("o", CultureInfo.InvariantCulture));
        }
    }
}
