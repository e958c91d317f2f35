// Stand-in for the OneSignal push plug-in (no push server here): the init keeps its handlers and
// settings, and the observers are kept; nothing arrives.
using System.Collections.Generic;

public class OSNotificationPayload
{
    public string body;
    public Dictionary<string, object> additionalData;
}

public class OSNotification
{
    public OSNotificationPayload payload;
}

public class OSNotificationAction
{
    public string actionID;
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
    public OSNotificationAction action;
}

public class OSPermissionStateChanges { }
public class OSSubscriptionStateChanges { }

public static class OneSignal
{
    public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }
    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

    public delegate void NotificationReceived(OSNotification notification);
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void PermissionObservable(OSPermissionStateChanges stateChanges);
    public delegate void SubscriptionObservable(OSSubscriptionStateChanges stateChanges);

    public static OSInFocusDisplayOption inFocusDisplayType;
    public static event PermissionObservable permissionObserver;
    public static event SubscriptionObservable subscriptionObserver;

    public static LOG_LEVEL LogLevel { get; private set; }
    public static LOG_LEVEL VisualLogLevel { get; private set; }
    public static string AppId { get; private set; }
    public static bool Initialized { get; private set; }
    public static NotificationReceived ReceivedHandler { get; private set; }
    public static NotificationOpened OpenedHandler { get; private set; }
    public static bool HasObservers { get { return permissionObserver != null && subscriptionObserver != null; } }

    public static void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel)
    {
        LogLevel = logLevel;
        VisualLogLevel = visualLevel;
    }

    public static UnityBuilder StartInit(string appID)
    {
        AppId = appID;
        return new UnityBuilder();
    }

    public class UnityBuilder
    {
        NotificationReceived received;
        NotificationOpened opened;

        public UnityBuilder HandleNotificationReceived(NotificationReceived handler) { received = handler; return this; }
        public UnityBuilder HandleNotificationOpened(NotificationOpened handler) { opened = handler; return this; }

        /// <summary>
        /// Only copies the builder's handlers and sets Initialized. The real SDK's EndInit also
        /// starts the plug-in with AppId and registers the device for push.
        /// </summary>
        public void EndInit()
        {
            ReceivedHandler = received;
            OpenedHandler = opened;
            Initialized = true;
        }
    }
}

namespace OneSignalPush.MiniJSON
{
    /// <summary>The plug-in's JSON helper namespace, imported by OneSignalScript; nothing in it is called.</summary>
    public static class Json { }
}
