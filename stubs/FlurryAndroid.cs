// Stand-in for Prime31's FlurryAndroid analytics plug-in: keeps the session state and the logged events.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
    public class LoggedEvent
    {
        public string name;
        public Dictionary<string, string> parameters;
    }

    public static bool sessionStarted;
    public static List<LoggedEvent> loggedEvents = new List<LoggedEvent>();

    /// <summary>
    /// Ignores both flags and only marks the session as started, where Prime31's plug-in hands the
    /// key and flags to Flurry's Android SDK.
    /// </summary>
    public static void onStartSession(string key, bool enableTestAds, bool enableCrashReporting)
    {
        sessionStarted = true;
        Debug.Log("[Flurry] start session " + key);
    }

    public static void onEndSession()
    {
        sessionStarted = false;
        Debug.Log("[Flurry] end session");
    }

    /// <summary>
    /// Only logs the value; the plug-in passes it on to Flurry.
    /// </summary>
    public static void setContinueSessionMillis(long milliseconds)
    {
        Debug.Log("[Flurry] continue session millis " + milliseconds);
    }

    public static void logEvent(string eventName, Dictionary<string, string> parameters)
    {
        // A copy, so later changes by the caller do not alter what was logged.
        LoggedEvent logged = new LoggedEvent();
        logged.name = eventName;
        logged.parameters = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters);
        loggedEvents.Add(logged);

        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> pair in logged.parameters)
        {
            pairs.Add(pair.Key + "=" + pair.Value);
        }
        Debug.Log("[Flurry] " + eventName + " {" + string.Join(", ", pairs) + "}");
    }
}
