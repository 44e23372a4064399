using UnityEngine;
using CalveNor.Shared.Models;
using CalveNor.TalviDex.Models;

namespace CalveNor.TalviDex.Menus
{
    public class MenuEnjoyApp : MenuInterfaccia
    {
        public void Open()
        {
            ShowMenu();
        }

        public bool OpenIfTriggered()
        {
            if (User.instance.numberOfTimesDeferredPurchase == 0) return false;
            if (User.instance.dontAskMeToRateApp) return false;
            if (User.instance.numberOfGamesPlayed < 7) return false;
            if (Current.type == GameType.Guess) return false;
            Open();
            return true;
        }

        public void NoPressed()
        {
            User.instance.dontAskMeToRateApp = true;
            Close();
        }

        public void YesPressed()
        {
            User.instance.numberOfGamesPlayed = 0;
            Close();
        }

        private void Close()
        {
            HideMenu();
        }
    }
}
