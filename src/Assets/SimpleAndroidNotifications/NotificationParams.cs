/*
 * Plain data holder for one local notification: identifier, delay before showing, text, icon and
 * color settings, and sound, vibration and light switches.
 */
using System;
using UnityEngine;


namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Local notification parameters class
    /// </summary>
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
        /// <summary>
        /// All three alerts are on unless a caller clears them.
        /// </summary>
        public bool Sound = true;
        public bool Vibrate = true;
        public bool Light = true;
    }

}
