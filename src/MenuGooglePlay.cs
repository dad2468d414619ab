/*
 * Tracks the Google Play sign-in state and passes it on as a C# event for UI scripts. Awake stores
 * the static instance that other scripts read. Start registers listeners on the plugin's
 * connection and manager singletons, then either reports an existing connection at once or asks to
 * connect. The connect and disconnect callbacks update connected and raise
 * OnConnectedStateChanged.
 */
using UnityEngine;
using UnionAssets.FLE;


public class MenuGooglePlay : MonoBehaviour {

	public static MenuGooglePlay instance;

	//Callbacks
	public delegate void OnConnectEvent (MenuGooglePlay googlePlay, bool connected);
	public event OnConnectEvent OnConnectedStateChanged;

	public bool connected = false;
	public void Awake(){
		instance = this;
	}

	void Start() {
		
		SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_connected", OnPlayerConnected);
		SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_disconnected", OnPlayerDisconnected);



		SA_Singleton<GooglePlayManager>.instance.addEventListener("achievement_updated", OnAchivmentUpdated);
		SA_Singleton<GooglePlayManager>.instance.addEventListener("score_submited", OnScoreSubmited);
		
		// An existing connection is reported directly, so subscribers receive connected=true
		// without a new connect call.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			OnPlayerConnected();
		} else {
			SA_Singleton<GooglePlayConnection>.instance.connect();


		}
		
	}
	void OnDestroy() {
		// Listeners are removed only from a singleton that has not been destroyed yet.
		if(!SA_Singleton<GooglePlayConnection>.IsDestroyed) {
			SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_connected", OnPlayerConnected);
			SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);
		}
		
		if(!SA_Singleton<GooglePlayManager>.IsDestroyed) {
			SA_Singleton<GooglePlayManager>.instance.removeEventListener("achievement_updated", OnAchivmentUpdated);
			SA_Singleton<GooglePlayManager>.instance.removeEventListener("score_submited", OnScoreSubmited);
		}
	}

	private void OnAchivmentsLoaded(CEvent e) {
			// The handler removes itself on its first call, so it runs once for each registration.
			SA_Singleton<GooglePlayManager>.instance.removeEventListener("achievements_loaded", OnAchivmentsLoaded);
			GooglePlayResult result = e.data as GooglePlayResult;
			if(result.isSuccess) {
				
			} else {
				
			}
	}

	void OnAchivmentUpdated(CEvent e) {
		GooglePlayResult result = e.data as GooglePlayResult;

	}



	void OnLeaderBoardsLoaded(CEvent e) {
		SA_Singleton<GooglePlayManager>.instance.removeEventListener("leaderboards_loeaded", OnLeaderBoardsLoaded);
		GooglePlayResult result = e.data as GooglePlayResult;
	}



	void OnScoreSubmited(CEvent e) {
		GooglePlayResult result = e.data as GooglePlayResult;

	}


	private void OnPlayerConnected() {
		connected = true;
		// The event is raised only when it has subscribers, and it carries the new value of
		// connected.
		if(OnConnectedStateChanged != null) OnConnectedStateChanged(this, connected);
	}
	private void OnPlayerDisconnected() {
		connected = false;
		if(OnConnectedStateChanged != null) OnConnectedStateChanged(this, connected);
	}
	
}
