// Stand-in for AndroidRateUsPopUp (the store's native rate-us dialog): Create records and logs the
// dialog; nobody answers it, so it never opens the store link.
using System.Collections.Generic;
using UnityEngine;

public class AndroidRateUsPopUp
{
    public static readonly List<AndroidRateUsPopUp> created = new List<AndroidRateUsPopUp>();

    static AndroidRateUsPopUp()
    {
        EngineHost.OnReset += created.Clear;
    }

    public string title;
    public string message;
    public string url;
    public string yes;
    public string later;
    public string no;

    public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
    {
        AndroidRateUsPopUp popup = new AndroidRateUsPopUp
        {
            title = title, message = message, url = url, yes = yes, later = later, no = no
        };
        created.Add(popup);
        Debug.Log("[AndroidRateUsPopUp] " + title + ": " + message + " [" + yes + "|" + later + "|" + no + "] " + url);
        return popup;
    }
}
