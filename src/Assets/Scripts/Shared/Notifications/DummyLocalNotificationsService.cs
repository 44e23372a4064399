/*
 * Implements ILocalNotificationsService with no effect. Every call returns at once,
 * permissionGranted stays false because nothing assigns _permissionGranted, and
 * GetNotificationDescriptorOnEnterGame always returns null.
 */
namespace CalveNor.Shared.Notifications
{
    using UnityEngine;

    public class DummyLocalNotificationsService : ILocalNotificationsService
    {
        private bool _permissionGranted;

        public bool permissionGranted => _permissionGranted;

        public void AskForPermission()
        {
        }

        public void CreateNotification(NotificationDescriptor notificationDescriptor, string title, string text, int delaySeconds)
        {
        }

        public void CancelNotification(int id)
        {
        }

        public void ClearAllNotifications()
        {
        }

        public void CancelAllNotifications()
        {
        }

        public NotificationDescriptor GetNotificationDescriptorOnEnterGame()
        {
            return null;
        }
    }
}
