namespace CalveNor.TalviDex.Menus
{
    /// <summary>
    /// Menu del livello successivo dei giochi a un giocatore.
    /// </summary>
    public class MenuSingleGameNextLevel : MenuInterfaccia
    {
    }
}
