using System.Collections.Generic;
using CalveNor.Shared.Trackings;

namespace CalveNor.Shared.Tracking
{
    /// <summary>
    /// Raccoglie gli eventi di tracking (chiave e valori) per i servizi di analytics.
    /// </summary>
    internal static class TrackingManager
    {
        internal static readonly List<string[]> eventiTracciati = new List<string[]>();
        internal static readonly List<ITracking> servizi = new List<ITracking>();
        internal static readonly List<string> serviziAbilitati = new List<string>();

        // I servizi si avviano appena aggiunti
        internal static void Add(params ITracking[] nuoviServizi)
        {
            servizi.AddRange(nuoviServizi);
            foreach (var servizio in nuoviServizi) servizio.Initialize();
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
