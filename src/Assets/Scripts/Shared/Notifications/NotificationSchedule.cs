namespace CalveNor.Shared.Notifications
{
    /// <summary>
    /// Una notifica locale da programmare: titolo e testo tradotti, e l'ora della prima consegna contata dalla
    /// mezzanotte di oggi (24 e oltre: il giorno dopo)
    /// </summary>
    public class NotificationSchedule
    {
        public StringaTradotta title;
        public StringaTradotta text;
        public int firstDeliveryHour;
    }
}
