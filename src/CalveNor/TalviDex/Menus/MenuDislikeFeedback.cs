/*
 * Feedback menu opened by Open; the close and send buttons both go through the same private Close,
 * which hides the menu.
 */
using TMPro;
using UnityEngine;

namespace CalveNor.TalviDex.Menus
{
    public class MenuDislikeFeedback : MenuInterfaccia
    {
        public StringaTradotta stringa_ThanksForYourFeedback;

        public void Open()
        {
            ShowMenu();
        }

        public void ClosePressed()
        {
            Close();
        }

        public void SendPressed()
        {
            Close();
        }

        private void Close()
        {
            HideMenu();
        }
    }
}
