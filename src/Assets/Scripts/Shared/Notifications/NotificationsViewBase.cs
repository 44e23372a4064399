using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.Shared.Notifications
{
    /// <summary>
    /// Le notifiche locali dell'app: all'apertura toglie quelle mostrate e cancella quelle programmate, poi programma
    /// di nuovo quelle della vista, ognuna alla sua ora (la prossima volta che viene)
    /// </summary>
    public abstract class NotificationsViewBase : MonoBehaviour
    {
        private protected abstract IEnumerable<NotificationSchedule> notificationSchedules { get; }

        private ILocalNotificationsService notificationsService;

        private void Start()
        {
            notificationsService = Application.platform == RuntimePlatform.Android ? new AndroidLocalNotificationsService() : new DummyLocalNotificationsService();
            notificationsService.ClearAllNotifications();
            notificationsService.CancelAllNotifications();
            notificationsService.AskForPermission();

            DateTime adesso = DateTime.Now;
            foreach (NotificationSchedule schedule in notificationSchedules)
            {
                DateTime consegna = adesso.Date.AddHours(schedule.firstDeliveryHour);
                while (consegna <= adesso) consegna = consegna.AddDays(1);
                notificationsService.CreateNotification(new NotificationDescriptor(), schedule.title.GetStringaTradotta(), schedule.text.GetStringaTradotta(), (int)Math.Ceiling((consegna - adesso).TotalSeconds));
            }
        }
    }
}
