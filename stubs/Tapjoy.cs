// Stand-in for the Tapjoy offer-wall plug-in: records the offer walls shown and keeps a points balance.
using System;
using UnityEngine;

public static class Tapjoy
{
    public static int offerWallsShown;
    // Points earned on the offer wall and not yet spent. No offer is ever completed here, so it
    // stays 0 unless a test's own call sets it.
    public static int pointsBalance;

    public static void connect(string appId, string secretKey)
    {
        Debug.Log("[Tapjoy] connect " + appId);
    }

    public static void showOffers()
    {
        offerWallsShown++;
        Debug.Log("[Tapjoy] show offer wall");
    }

    public static void getTapPoints(Action<int> onBalance)
    {
        Debug.Log("[Tapjoy] points balance " + pointsBalance);
        onBalance(pointsBalance);
    }

    public static void spendTapPoints(int points)
    {
        pointsBalance -= points;
        Debug.Log("[Tapjoy] spend " + points + " points");
    }
}
