/*
 * Builds one notification schedule per StringaTradotta entry, using the entry as both title and
 * text. Delivery hours start at 19 and rise by five per entry, so three entries give 19, 24 and
 * 29.
 */
using System.Collections.Generic;
using UnityEngine;
using CalveNor.Shared.Notifications;

namespace CalveNor.TalviDex.Views
{
    public class NotificationsView : NotificationsViewBase
    {
        public StringaTradotta[] notifications;

        private protected override IEnumerable<NotificationSchedule> notificationSchedules
        {
            get
            {
                for (int n = 0; n < notifications.Length; n++)
                {
                    yield return new NotificationSchedule()
                    {
                        title = notifications[n],
                        text = notifications[n],
                        firstDeliveryHour = 19 + n * 5,
                    };
                }
            }
        }
    }
}
