using UnityEngine;
using OneSignalPush.MiniJSON;

using System.Collections.Generic;

public class OneSignalScript : MonoBehaviour
{

    static OneSignal.NotificationReceived notificationReceived;
    static OneSignal.NotificationOpened notificationOpened;


    private static string oneSignalAppId = "YOUR_ONESIGNAL_APP_ID";
    // Use this for initialization
    void Start()
    {
        OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.VERBOSE, OneSignal.LOG_LEVEL.NONE);
        OneSignal.StartInit(oneSignalAppId)
         .HandleNotificationReceived(HandleNotificationReceived)
         .HandleNotificationOpened(HandleNotificationOpened)
         .EndInit();

        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

        OneSignal.permissionObserver += OneSignal_permissionObserver;
        OneSignal.subscriptionObserver += OneSignal_subscriptionObserver;
    }

    private void OneSignal_subscriptionObserver(OSSubscriptionStateChanges stateChanges)
    {

    }

    private void OneSignal_permissionObserver(OSPermissionStateChanges stateChanges)
    {

    }

    // Called when your app is in focus and a notificaiton is recieved.
    // The name of the method can be anything as long as the signature matches.
    // Method must be static or this object should be marked as DontDestroyOnLoad
    private static void HandleNotificationReceived(OSNotification notification)
    {
        OSNotificationPayload payload = notification.payload;
        string message = payload.body;
        Dictionary<string, object> additionalData = payload.additionalData;
        if (additionalData != null)
        {
        }
    }

    // Gets Called when the player opens the notification.
    // The name of the method can be anything as long as the signature matches.
    // Method must be static or this object should be marked as DontDestroyOnLoad
    public static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        OSNotificationPayload payload = result.notification.payload;
        string message = payload.body;
        string actionID = result.action.actionID;

        Dictionary<string, object> additionalData = payload.additionalData;
        if (additionalData != null)
        {
        }

        if (actionID != null)
        {
        }
    }
}
