/// <summary>
/// Le reti pubblicitarie che le impostazioni possono attivare
/// </summary>
public enum AdsNetwork
{
    /// <summary>
    /// Read by name from AppSetting.json, so renaming a member breaks existing files.
    /// </summary>
    AdMob
}
