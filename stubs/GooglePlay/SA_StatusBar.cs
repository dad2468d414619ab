// Stand-in for SA_StatusBar of the Android sign-in plug-in (a one-line status label): keeps and logs its text.
using UnityEngine;

public static class SA_StatusBar
{
    private static string current = "";

    static SA_StatusBar()
    {
        EngineHost.OnReset += () => current = "";
    }

    public static string text
    {
        get { return current; }
        set
        {
            current = value;
            Debug.Log("[SA_StatusBar] " + value);
        }
    }
}
