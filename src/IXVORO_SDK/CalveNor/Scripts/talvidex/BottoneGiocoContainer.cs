using UnityEngine;
using CalveNor.TalviDex.Menu;
using CalveNor.TalviDex.Menu.Home;
using CalveNor.TalviDex.NavigationScenes;
using CalveNor.Shared;
using CalveNor.Shared.Serializing;
using CalveNor.Shared.ObserverPattern;
using CalveNor.Shared.View;
using static CalveNor.TalviDex.Menu.Home.BottoneGioco;
using CalveNor.Shared.UIAnimations;

namespace CalveNor.TalviDex
{
    [ExecuteAlways]
    public class BottoneGiocoContainer : MonoBehaviour
    {
        [ReadOnly, SerializeField] internal BottoneGioco[] gameButtons;
        [ReadOnly, SerializeField] internal Gioco[] games;

        internal void HidePremiumBadges()
        {
            foreach (var button in gameButtons)
            {
                button.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            }
        }
    }
}
