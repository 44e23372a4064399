namespace CalveNor.Shared.Notifications
{
    /// <summary>
    /// Descrive una notifica locale (passata ai servizi di notifica)
    /// </summary>
    public class NotificationDescriptor
    {
    }
}
