// Stand-in for GoogleAdsManager (ads plug-in): banner and preload calls are recorded and logged; no ad is shown.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAdsManager
{
    private static GoogleAdsManager current;

    static GoogleAdsManager()
    {
        EngineHost.OnReset += () => current = null;   // a reset world starts with a fresh service
    }

    public static GoogleAdsManager instance
    {
        get { return current ?? (current = new GoogleAdsManager()); }
    }

    public readonly List<string> calls = new List<string>();

    public void CreateBanner(bool show)
    {
        Record("CreateBanner " + show);
    }

    public void PreloadAds()
    {
        Record("PreloadAds");
    }

    private void Record(string call)
    {
        calls.Add(call);
        Debug.Log("[GoogleAdsManager] " + call);
    }
}
