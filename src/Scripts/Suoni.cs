/// <summary>
/// I suoni dell'interfaccia (AudioManager.InterfaceSound)
/// </summary>
public enum Suoni
{
    BtnClick,
    Locked,
    Unlock,
    UI_GreenNotification
}
