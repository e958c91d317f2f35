// Stand-in for the Simple Android Notifications plug-in (no device here): Send keeps the
// notification as scheduled, with a new id, and the console shows it; CancelAll clears them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }

    public static class NotificationManager
    {
        static int lastId;
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

        public static int Send(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            var notification = new NotificationParams
            {
                Id = ++lastId,
                Delay = delay,
                Title = title,
                Message = message,
                Ticker = message,
                SmallIcon = smallIcon,
                SmallIconColor = smallIconColor
            };
            Scheduled.Add(notification);
            return notification.Id;
        }

        public static void CancelAll() { Scheduled.Clear(); }
    }
}
