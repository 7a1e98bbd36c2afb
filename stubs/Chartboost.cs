// Stand-in for the Chartboost interstitial plug-in: caching and showing are recorded, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public static class Chartboost
{
    static List<string> cachedLocations = new List<string>();
    public static List<string> shownInterstitials = new List<string>();

    public static void init(string chartboostAppId, string appSignature)
    {
        Debug.Log("[Chartboost] init " + chartboostAppId);
    }

    public static void cacheInterstitial(string location)
    {
        if (!cachedLocations.Contains(location))
        {
            cachedLocations.Add(location);
        }
        Debug.Log("[Chartboost] cache interstitial " + location);
    }

    public static bool hasCachedInterstitial(string location)
    {
        return cachedLocations.Contains(location);
    }

    // Showing uses up the cached interstitial of that location.
    public static void showInterstitial(string location)
    {
        cachedLocations.Remove(location);
        shownInterstitials.Add(location);
        Debug.Log("[Chartboost] show interstitial " + location);
    }
}
