using System;
using UnityEngine;

/// <summary>
/// Le pubblicità "della casa" (promozioni delle app dello studio) scaricate dal server dello studio:
/// in questa build non c'è server, quindi non c'è nessuna pubblicità della casa da mostrare.
/// </summary>
public static class TemHouse
{
    public class HouseAd
    {
        public string id;
    }

    public static class Advertisement
    {
        public static class Interstitial
        {
            /// <summary>
            /// Mostra la prossima pubblicità della casa; il callback riceve quella mostrata, o null se non ce n'è nessuna
            /// </summary>
            public static void Show(Action<HouseAd> callback)
            {
                callback?.Invoke(null);
            }
        }
    }

    public static class Analytics
    {
        public static void ImpressionEvent(HouseAd houseAd)
        {
            Debug.Log($"[TemHouse] impression {houseAd.id}");
        }
    }
}
