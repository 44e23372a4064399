namespace CalveNor.TalviDex.Beyblade
{
    /// <summary>
    /// Il joystick del giocatore a nord (Rosso), che la sua trottola trova da sola
    /// </summary>
    public class Joystick_Nord : JoystickMobile
    {
    }
}
