using System;
using UnityEngine;

/// <summary>
/// Le pubblicità "della casa": la promozione delle app dello studio (MenuHouseAd, con il suo conto alla rovescia prima
/// che si possa chiudere), mostrata al posto di un interstitial che non c'è.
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
            // I secondi della promozione prima che compaia il bottone di chiusura
            private const int SECONDI = 5;

            /// <summary>
            /// Mostra la promozione della casa; il callback, alla chiusura, riceve quella mostrata, o null se non ce n'è nessuna
            /// </summary>
            public static void Show(Action<HouseAd> callback)
            {
                // Without a ControllerMenu or its menuHouseAd, the callback still runs with null,
                // so callers waiting for a close are not left hanging.
                var menu = ControllerMenu.Instance != null ? ControllerMenu.Instance.menuHouseAd : null;
                if (menu == null)
                {
                    callback?.Invoke(null);
                    return;
                }

                // The id falls back to "promozione" when no game to promote is set.
                var houseAd = new HouseAd { id = menu.gameToPromote != null ? menu.gameToPromote.bundleId : "promozione" };
                Debug.Log($"[TemHouse] house ad {houseAd.id}: {SECONDI} secondi");
                // The callback goes to the menu, so it runs when the menu calls it, not during
                // Show.
                menu.Open(SECONDI, () => callback?.Invoke(houseAd));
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
