using System.Collections.Generic;

namespace CalveNor.Shared.Tracking
{
    /// <summary>
    /// Raccoglie gli eventi di tracking (chiave e valori) per i servizi di analytics.
    /// </summary>
    internal static class TrackingManager
    {
        internal static readonly List<string[]> eventiTracciati = new List<string[]>();
        internal static readonly List<TrackingService> servizi = new List<TrackingService>();
        internal static readonly List<string> serviziAbilitati = new List<string>();

        internal static void Add(params TrackingService[] nuoviServizi)
        {
            servizi.AddRange(nuoviServizi);
        }

        internal static void Add(string[] nomiServizi)
        {
            serviziAbilitati.AddRange(nomiServizi);
        }

        internal static void Track(params string[] valori)
        {
            eventiTracciati.Add(valori);
        }
    }
}
