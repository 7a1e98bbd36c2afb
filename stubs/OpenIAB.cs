// Stand-in for the OpenIAB billing plug-in: every purchase answers "not paid" unless a test's own call
// set nextPurchaseSucceeds; the answer arrives on the next frame, as the store's callback would.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class OpenIAB
{
    // Set only by a test: the next purchase is paid, then it falls back to false.
    public static bool nextPurchaseSucceeds;
    public static List<string> purchaseRequests = new List<string>();

    static OpenIABEventManager _manager;

    public static void purchaseProduct(string sku, Action<string> onPaid, Action<string, string> onFailed)
    {
        bool paid = nextPurchaseSucceeds;
        nextPurchaseSucceeds = false;
        purchaseRequests.Add(sku);
        Debug.Log("[OpenIAB] purchase " + sku + ": " + (paid ? "paid" : "not paid"));

        if (_manager == null)
        {
            GameObject go = new GameObject("OpenIABEventManager");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _manager = go.AddComponent<OpenIABEventManager>();
        }
        if (paid)
        {
            _manager.pending.Add(() => onPaid(sku));
        }
        else
        {
            _manager.pending.Add(() => onFailed(sku, "not paid"));
        }
    }
}

// The object the store's answers come back through, one frame after the request.
public class OpenIABEventManager : MonoBehaviour
{
    public List<Action> pending = new List<Action>();

    void Update()
    {
        List<Action> answers = new List<Action>(pending);
        pending.Clear();
        foreach (Action answer in answers)
        {
            answer();
        }
    }
}
