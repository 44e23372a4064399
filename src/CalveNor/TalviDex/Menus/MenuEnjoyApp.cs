/*
 * Asks whether the player enjoys the app, then sends a no to the dislike feedback menu and a yes
 * to the rating menu, saving the user's choice first.
 */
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

        /// <summary>
        /// Shows the menu only when every check passes: a deferred purchase has happened, the
        /// player has not opted out, at least seven games were played, and the current game type is
        /// not Guess.
        /// </summary>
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
            User.instance.Save();
            Close();
            // Non piace: si chiede cosa migliorare
            ControllerMenu.Instance.OpenMenuDislikeFeedback();
        }

        public void YesPressed()
        {
            // Setting the count back to zero makes OpenIfTriggered wait for seven more games
            // before it can fire again.
            User.instance.numberOfGamesPlayed = 0;
            User.instance.Save();
            Close();
            // Piace: si chiede il voto (le stelle, e con un voto alto lo store)
            ControllerMenu.Instance.OpenMenuRateAppV4();
        }

        private void Close()
        {
            HideMenu();
        }
    }
}
