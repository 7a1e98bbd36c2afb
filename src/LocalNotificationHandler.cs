/*
 * Schedules local reminder notifications when the app pauses or quits, and clears them when it
 * resumes. It works through a PushNotificationsAndroid component on the same GameObject. Energy
 * recovery time is supplied through the static setter. Scheduling and clearing run only on iPhone
 * or Android players.
 */
using UnityEngine;

public class LocalNotificationHandler : MonoBehaviour {

    static LocalNotificationHandler Instance;
    static PushNotificationsAndroid _instancePluginAndroid;
    /// <summary>
    /// -1 means no energy recovery time has been supplied, which suppresses the energy
    /// notification.
    /// </summary>
    private static int _lastEnergyGain=-1;

    private void Awake() {

        Instance = GetComponent<LocalNotificationHandler>();
        _instancePluginAndroid = GetComponent<PushNotificationsAndroid>();

        // && binds tighter than ||, so the object is destroyed on any other platform or when the
        // component lookup returns null.
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.Android ||
            Instance == null) {
            Destroy(gameObject);
        }
        else {
            DontDestroyOnLoad(gameObject);
            _instancePluginAndroid.init();
            // Clears notifications left from an earlier pause or quit as soon as the handler
            // wakes.
            Instance.turnOffNotification();
        }
    }

    void turnOnNotification() {
        int seconds_toSend;

        if (GlobalDataKeeper.runtime == null || !GlobalDataKeeper.runtime.isAlertOn) {
            return;
        }

        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.Android) {
            return;
        }

        seconds_toSend = 72*60*60; // after three days sends a notification
        _instancePluginAndroid.scheduleLocalNotification("Come back and save babe lemurs!", seconds_toSend);

        // The energy notification is scheduled only when a recovery time is known and energy is
        // not 5, using the setter's seconds as the delay.
        if (_lastEnergyGain != -1 &&
            GlobalDataKeeper.runtime != null &&
            GlobalDataKeeper.runtime.energy != 5) {

            _instancePluginAndroid.scheduleLocalNotification("Your energy is full! Come back to save baby lemurs!", _lastEnergyGain);

        }
    }

    void turnOffNotification() {
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.Android) {
            return;
        }
        _instancePluginAndroid.clearLocalNotifications();
    }

    public static void setSecondLastEnergyGain(int seconds) {
        _lastEnergyGain = seconds;
    }
       

    public void OnApplicationPause(bool pause) {
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.Android) {
            return;
        }
        if (pause) {
            turnOnNotification();
        }
        else {
            turnOffNotification();
        }
    }

    void OnApplicationQuit() {
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.Android) {
            return;
        }
        turnOnNotification();
    }
}
