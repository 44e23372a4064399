using TMPro;

namespace CalveNor.TalviDex.Menus
{
    /// <summary>
    /// Menu del livello successivo dei giochi a un giocatore: compare quando si vince un livello, mostra quello a cui si è
    /// arrivati e fa giocare il successivo.
    /// </summary>
    public class MenuSingleGameNextLevel : MenuInterfaccia
    {
        public TMP_Text livello;

        internal void Open(int levelNumber)
        {
            // The label is optional and shows the level number as given.
            if (livello != null) livello.text = levelNumber.ToString();
            ShowMenu();
            ControllerMenu.Instance.ImpostaMenuAperto(this);
        }

        /// <summary>
        /// Bottone "Livello successivo": si rientra nel gioco scelto
        /// </summary>
        public void ProssimoLivello()
        {
            // The menu closes first, then the chosen game starts again in player-versus-player
            // mode.
            Chiudi();
            ControllerMenu.Instance.EntraInGioco();
            Controller.Instance.GiocoPlayerVSPlayer();
        }
    }
}
