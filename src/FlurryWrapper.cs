/*
 * Thin static layer over the FlurryAndroid plugin for starting and ending sessions, setting the
 * session continuation time, and logging events. StartSession chooses between two API keys
 * depending on what AmazonChecker reports.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlurryWrapper
{
    protected static string m_flurryKey;

    public static void StartSession()
    {
        AmazonChecker amazon;

        amazon = AmazonChecker.getInstance();
        if (!amazon.isAmazon())
        {
            m_flurryKey = "YOUR_FLURRY_API_KEY";
        }
        else
        {
            m_flurryKey = "YOUR_FLURRY_AMAZON_API_KEY";
        }
        FlurryAndroid.onStartSession(m_flurryKey, false, false);
    }

    public static void EndSession()
    {
        FlurryAndroid.onEndSession();
    }

    public static void setContinueSessionMillis(long milliseconds)
    {
        FlurryAndroid.setContinueSessionMillis(milliseconds);
    }

    public static void LogEventWithParametrs(string eventName, Dictionary<string, string> parameters)
    {
        FlurryAndroid.logEvent(eventName, parameters);
    }
}
