// Stand-in for BillingManager (in-app billing): purchases are recorded and answered unpaid, so the game
// is never bought. Only a test may set TestPaid; then a purchase is recorded as paid (the game has no
// listener for a purchase answer, so nothing else follows).
using System.Collections.Generic;
using UnityEngine;

public static class BillingManager
{
    public static bool TestPaid;
    public static readonly List<string> requested = new List<string>();
    public static readonly List<string> paid = new List<string>();

    static BillingManager()
    {
        EngineHost.OnReset += () => { TestPaid = false; requested.Clear(); paid.Clear(); };
    }

    public static void purchase(string productId)
    {
        requested.Add(productId);
        if (TestPaid)
        {
            paid.Add(productId);
        }
        Debug.Log("[BillingManager] purchase " + productId + (TestPaid ? ": paid (test)" : ": not paid"));
    }
}
