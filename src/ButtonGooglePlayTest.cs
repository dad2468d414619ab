/*
 * Shows the Google Play connection state on a tk2d button, and disconnects when clicked while
 * connected. Start takes the first tint from MenuGooglePlay.instance, which must already exist,
 * then follows its connection event. OnDestroy removes both handlers.
 */
using UnityEngine;




public class ButtonGooglePlayTest : MonoBehaviour {


	public ButtonGooglePlayTest() {
	}
	
	
	
	public void Start () {
		setColor(MenuGooglePlay.instance.connected);
		MenuGooglePlay.instance.OnConnectedStateChanged += stateChanged;
		this.GetComponent<tk2dUIItem>().OnClick += itemClicked;
	}

	void itemClicked() {
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			SA_Singleton<GooglePlayConnection>.instance.disconnect();
		}
	}
	
	void stateChanged (MenuGooglePlay googlePlay, bool connected) {
		setColor(connected); 
	}
	public void OnDestroy() {
		MenuGooglePlay.instance.OnConnectedStateChanged -= stateChanged;
		this.GetComponent<tk2dUIItem>().OnClick -= itemClicked;
	}


	private void setColor(bool connected) {
		Color _connected = new Color(1f,1f,1f,1f);
		// When disconnected, the colour stays white and the alpha drops to 0.4 to dim the sprite.
		Color _dontConnected = new Color(1f,1f,1f,0.4f);
		this.GetComponent<tk2dSprite>().color = connected ? _connected : _dontConnected;
		
	}
	
}
