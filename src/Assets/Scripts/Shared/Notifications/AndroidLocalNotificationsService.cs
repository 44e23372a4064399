/*
 * Schedules Android local notifications through Unity's mobile notifications package, registering
 * one channel before each send. The permission flag is a cached value, so permissionGranted stays
 * false until AskForPermission has run.
 */
namespace CalveNor.Shared.Notifications
{
    using System;
    using Unity.Notifications.Android;
    using UnityEngine;

    public class AndroidLocalNotificationsService : ILocalNotificationsService
    {
        private static readonly string CHANNEL_ID = "notifiche";
        private bool _permissionGranted;

        public bool permissionGranted => _permissionGranted;

        public void AskForPermission()
        {
            // Reads the current status without showing a request; any status other than Allowed
            // leaves the flag false.
            _permissionGranted = AndroidNotificationCenter.UserPermissionToPost == PermissionStatus.Allowed;
        }

        public void CreateNotification(NotificationDescriptor notificationDescriptor, string title, string text, int delaySeconds)
        {
            AndroidNotificationCenter.RegisterNotificationChannel(new AndroidNotificationChannel { Id = CHANNEL_ID, Name = Application.productName, Importance = Importance.Default });
            // FireTime uses local time, so a delaySeconds of 90 fires 90 seconds after this call.
            AndroidNotificationCenter.SendNotification(new AndroidNotification { Title = title, Text = text, FireTime = DateTime.Now.AddSeconds(delaySeconds) }, CHANNEL_ID);
        }

        public void ClearAllNotifications()
        {
            // Removes notifications already shown, while ones still scheduled remain pending.
            AndroidNotificationCenter.CancelAllDisplayedNotifications();
        }

        public void CancelAllNotifications()
        {
            // Removes scheduled notifications that have not fired yet, leaving any already shown.
            AndroidNotificationCenter.CancelAllScheduledNotifications();
        }

        public NotificationDescriptor GetNotificationDescriptorOnEnterGame()
        {
            return null;
        }
    }
}
