using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// I record dei giorni, dal più vecchio a oggi, come numeri separati da virgole (vuota se non ce ne sono)
        /// </summary>
        internal static List<int> GetTemporalHighscores_From(string key)
        {
            var value = PlayerPrefs.GetString(key);
            if (string.IsNullOrEmpty(value)) return new List<int>();
            return value.Split(',').Select(it => int.Parse(it, CultureInfo.InvariantCulture)).ToList();
        }

        internal static void SetTemporalHighscores(string key, List<int> scores)
        {
            PlayerPrefs.SetString(key, string.Join(",", scores.Select(it => it.ToString(CultureInfo.InvariantCulture))));
        }
    }
}
