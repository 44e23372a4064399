/*
 * Shared rating menu logic: a yes sends the player to the store rating, a dislike opens the
 * feedback menu, and both record the outcome and reset the games counter.
 */
using CalveNor.Shared.Models;
using CalveNor.TalviDex.Models;

namespace CalveNor.TalviDex.Menus
{
    public abstract class MenuRateAppBase : MenuInterfaccia
    {
        public virtual void Open()
        {
            ShowMenu();
        }

        public void LaterPressed()
        {
            Close();
        }

        public void YesPressed()
        {
            StoreUtils.RateApp();
            User.instance.ratedApp = true;
            User.instance.numberOfGamesPlayed = 0;
            User.instance.Save();
            Close();
        }

        public void DislikePressed()
        {
            // Passing true lets FindObjectOfType find the feedback menu even while its object is
            // inactive.
            FindObjectOfType<MenuDislikeFeedback>(true).Open();
            User.instance.dislikedApp = true;
            User.instance.numberOfGamesPlayed = 0;
            User.instance.Save();
            Close();
        }

        private protected void Close()
        {
            HideMenu();
        }
    }
}
