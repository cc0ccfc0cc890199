// Stand-in for the Android local-notification plug-in's LocalNotificationManager (not available here): a schedule list in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BookPainter.UI
{
    public partial class LocalNotificationManager
    {
        // The device's schedule, for tests. Ids count 1, 2, 3... from the start (or the last EngineLoop.Reset), like the game's
        // AppModel.LastNotificationId on a fresh install, which the game cancels by.
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();
        private static LocalNotificationManager _instance;
        private static int _lastId;

        static LocalNotificationManager()
        {
            EngineLoop.OnReset += () =>
            {
                Scheduled.Clear();
                _lastId = 0;
            };
        }

        public static LocalNotificationManager Instance
        {
            get { return _instance ?? (_instance = new LocalNotificationManager()); }
        }

        // The Android API level; this machine is no Android device.
        public static int GetSDKLevel()
        {
            return 0;
        }

        public void CreateNotification(string title, string message, TimeSpan delay)
        {
            var notification = new ScheduledNotification(++_lastId, title, message, DateTime.Now + delay);
            Scheduled.Add(notification);
            Debug.Log("[Notifications] scheduled " + notification);
        }

        public void CancelNotification(int id)
        {
            int removed = Scheduled.RemoveAll(n => n.Id == id);
            Debug.Log("[Notifications] cancel #" + id + (removed > 0 ? "" : " (none scheduled)"));
        }

        public void CancelAllNotifications()
        {
            Debug.Log("[Notifications] cancel all (" + Scheduled.Count + " scheduled)");
            Scheduled.Clear();
        }
    }
}
