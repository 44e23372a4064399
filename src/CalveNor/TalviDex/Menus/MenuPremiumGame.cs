namespace CalveNor.TalviDex.Menus
{
    /// <summary>
    /// Menu che avvisa che il gioco scelto è premium.
    /// </summary>
    public class MenuPremiumGame : MenuInterfaccia
    {
        private Gioco gioco;
        private bool playAgain;

        internal void Open(Gioco gioco, bool playAgain)
        {
            // The game and the replay flag are kept, then the menu is shown.
            this.gioco = gioco;
            this.playAgain = playAgain;
            ShowMenu();
        }
    }
}
