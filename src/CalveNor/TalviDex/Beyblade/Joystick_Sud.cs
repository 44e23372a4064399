namespace CalveNor.TalviDex.Beyblade
{
    /// <summary>
    /// Il joystick del giocatore a sud (Blu), che la sua trottola trova da sola
    /// </summary>
    public class Joystick_Sud : JoystickMobile
    {
    }
}
