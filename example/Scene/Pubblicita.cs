using CalveNor.TalviDex.Menus;
using UnityEngine;
using UnityEngine.Video;
using static Host.Costruttore;

namespace Host
{
    public static partial class Scene
    {
        /// <summary>
        /// La pubblicità della casa, nascosta finché un interstitial non manca: i due video della promozione (antistress e
        /// 4 giocatori), i secondi del conto alla rovescia (SecondiHouseAd) e il bottone che la chiude (ChiudiHouseAd)
        /// </summary>
        private static void CostruisciHouseAd(ControllerMenu menu, Transform ui)
        {
            var houseAd = OggettoUI("MenuHouseAd", ui).AddComponent<MenuHouseAd>();
            houseAd.antistressContainer = OggettoUI("Antistress", houseAd.transform);
            houseAd.antistressVideoPlayer = houseAd.antistressContainer.AddComponent<VideoPlayer>();
            houseAd.fourPlayersContainer = OggettoUI("QuattroGiocatori", houseAd.transform);
            houseAd.fourPlayersVideoPlayer = houseAd.fourPlayersContainer.AddComponent<VideoPlayer>();
            houseAd.secondsTextWrapper = OggettoUI("SecondiHouseAd", houseAd.transform);
            houseAd.secondsText = Scritta("Secondi", houseAd.secondsTextWrapper.transform);
            houseAd.closeButton = Bottone("ChiudiHouseAd", houseAd.transform, houseAd.ClosePressed).gameObject;
            houseAd.gameObject.SetActive(false);
            menu.menuHouseAd = houseAd;
        }
    }
}
