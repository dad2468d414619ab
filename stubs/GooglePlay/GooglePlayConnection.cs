// Stand-in for GooglePlayConnection (Google Play sign-in): connect and disconnect change the state at
// once, in this process, and dispatch "player_connected" / "player_disconnected". No network.
using UnityEngine;

public enum GPConnectionState
{
    STATE_DISCONNECTED,
    STATE_CONNECTED
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public const string PLAYER_CONNECTED = "player_connected";
    public const string PLAYER_DISCONNECTED = "player_disconnected";

    private GPConnectionState current = GPConnectionState.STATE_DISCONNECTED;

    public static GPConnectionState state
    {
        get { return IsDestroyed ? GPConnectionState.STATE_DISCONNECTED : instance.current; }
    }

    /// <summary>
    /// Connects at once and dispatches PLAYER_CONNECTED before returning, unlike the plug-in, where
    /// sign-in runs through Google Play services and the event comes later.
    /// </summary>
    public void connect()
    {
        if (current == GPConnectionState.STATE_CONNECTED)
        {
            return;
        }
        current = GPConnectionState.STATE_CONNECTED;
        Debug.Log("[GooglePlayConnection] connected");
        dispatch(PLAYER_CONNECTED);
    }

    public void disconnect()
    {
        if (current != GPConnectionState.STATE_CONNECTED)
        {
            return;
        }
        current = GPConnectionState.STATE_DISCONNECTED;
        Debug.Log("[GooglePlayConnection] disconnected");
        dispatch(PLAYER_DISCONNECTED);
    }
}
