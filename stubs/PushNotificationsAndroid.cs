// Stand-in for Pushwoosh's PushNotificationsAndroid component: local notifications are recorded, not shown.
using System.Collections.Generic;
using UnityEngine;

public class PushNotificationsAndroid : MonoBehaviour
{
    public class LocalNotification
    {
        public string message;
        public int seconds;
    }

    // The notifications scheduled and not yet cleared.
    public static List<LocalNotification> scheduled = new List<LocalNotification>();

    public void init()
    {
        Debug.Log("[Pushwoosh] init");
    }

    /// <summary>
    /// Only records and logs the notification, where Pushwoosh's plug-in has Android show it after
    /// that many seconds.
    /// </summary>
    public void scheduleLocalNotification(string message, int seconds)
    {
        LocalNotification notification = new LocalNotification();
        notification.message = message;
        notification.seconds = seconds;
        scheduled.Add(notification);
        Debug.Log("[Pushwoosh] schedule in " + seconds + " s: " + message);
    }

    public void clearLocalNotifications()
    {
        scheduled.Clear();
        Debug.Log("[Pushwoosh] clear local notifications");
    }
}
