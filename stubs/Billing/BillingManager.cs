// Stand-in for BillingManager (in-app billing): a purchase request is recorded and logged, and answered
// unpaid, so the game is never bought here.
using System.Collections.Generic;
using UnityEngine;

public static class BillingManager
{
    public static readonly List<string> requested = new List<string>();

    static BillingManager()
    {
        EngineHost.OnReset += () => requested.Clear();
    }

    public static void purchase(string productId)
    {
        requested.Add(productId);
        Debug.Log("[BillingManager] purchase " + productId + ": not paid");
    }
}
