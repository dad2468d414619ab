// Stand-in for SPFacebook (Facebook plug-in): Login and Post are recorded and logged; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class SPFacebook
{
    private static SPFacebook current;

    static SPFacebook()
    {
        EngineHost.OnReset += () => current = null;   // a reset world starts with a fresh service
    }

    public static SPFacebook instance
    {
        get { return current ?? (current = new SPFacebook()); }
    }

    public readonly List<string> calls = new List<string>();

    public void Login()
    {
        Record("Login");
    }

    public void Post(string toId, string link, string linkName, string linkCaption, string linkDescription,
        string picture, string actionName, string actionLink, string reference)
    {
        Record("Post " + link + " | " + linkName + " | " + linkCaption + " | " + linkDescription + " | " + picture);
    }

    private void Record(string call)
    {
        calls.Add(call);
        Debug.Log("[SPFacebook] " + call);
    }
}
