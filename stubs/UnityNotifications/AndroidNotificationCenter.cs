// Stand-in for Unity's Mobile Notifications package on Android (Unity.Notifications.Android): the phone's notification
// service. It records the channels and the notifications scheduled, and shows nothing.
using System;
using System.Collections.Generic;

namespace Unity.Notifications.Android
{
    public enum Importance { None, Low, Default, High }

    public enum PermissionStatus { NotRequested, Allowed, Denied }

    public class AndroidNotificationChannel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public Importance Importance { get; set; }
    }

    public struct AndroidNotification
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime FireTime { get; set; }
    }

    public static class AndroidNotificationCenter
    {
        private static readonly Dictionary<string, AndroidNotificationChannel> channels = new Dictionary<string, AndroidNotificationChannel>();
        private static readonly SortedDictionary<int, AndroidNotification> notifications = new SortedDictionary<int, AndroidNotification>();
        private static int lastId;

        /// <summary>The notifications scheduled or delivered and not cancelled, by id (the phone's record).</summary>
        public static IReadOnlyDictionary<int, AndroidNotification> Notifications => notifications;

        /// <summary>Android before 13 lets an app post notifications without asking.</summary>
        public static PermissionStatus UserPermissionToPost => PermissionStatus.Allowed;

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel) => channels[channel.Id] = channel;

        public static int SendNotification(AndroidNotification notification, string channelId)
        {
            if (!channels.ContainsKey(channelId)) throw new InvalidOperationException("Notification channel not registered: " + channelId);
            notifications[++lastId] = notification;
            return lastId;
        }

        /// <summary>Removes the notifications already delivered (shown in the tray).</summary>
        public static void CancelAllDisplayedNotifications() => Remove(n => n.FireTime <= DateTime.Now);

        /// <summary>Cancels the notifications not yet delivered.</summary>
        public static void CancelAllScheduledNotifications() => Remove(n => n.FireTime > DateTime.Now);

        private static void Remove(Predicate<AndroidNotification> which)
        {
            foreach (var pair in new List<KeyValuePair<int, AndroidNotification>>(notifications))
                if (which(pair.Value)) notifications.Remove(pair.Key);
        }
    }
}
