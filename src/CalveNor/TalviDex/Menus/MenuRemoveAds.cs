namespace CalveNor.TalviDex.Menus
{
    /// <summary>
    /// Menu che propone l'acquisto per rimuovere la pubblicità.
    /// </summary>
    public class MenuRemoveAds : MenuInterfaccia
    {
        private bool afterInterstitial;

        internal void Open(bool afterInterstitial)
        {
            // Remembers whether it opened after an interstitial.
            this.afterInterstitial = afterInterstitial;
            ShowMenu();
        }
    }
}
