/*
 * Drives the challenge selection screen. It shows one challenge at a time from the
 * ChallengeManager and reacts to tk2d button clicks. Start calls init, which shows the current
 * index and subscribes every button and the Google Play connection event. OnDestroy unsubscribes
 * them and ignores any error. Previous and Next clamp the index to the list, Play loads the level
 * only if the challenge is open, and Quit goes back to the map.
 */
using UnityEngine;
public class UI_Challenge : MonoBehaviour {

	public ChallengeManager challengeManager;

	[System.Serializable]
	public class ButtonChallenge
	{
		public tk2dUIItem button_next_challenge;
		public tk2dUIItem button_previous_challenge;
		public tk2dUIItem button_play;

		public tk2dUIItem button_quit;
		public tk2dUIItem button_google;
		public tk2dUIItem button_leaderboard;
	}
	public ButtonChallenge button;

	public tk2dSprite preview;

	public tk2dTextMesh info_nameChallenge;
	public tk2dTextMesh info_yourTime;
	public tk2dTextMesh info_nbChallenge;
	public MenuGooglePlay google;
	public GameObject textDebug;

	public tk2dTextMesh text_positionLeaderboard;



	public int currentIndiceChallenge;

	public void init(){

		showChallenge(currentIndiceChallenge);

		button.button_next_challenge.OnClick+=onClickDisplayNextChallenge;
		button.button_previous_challenge.OnClick+=onClickDisplayPreviousChallenge;
		button.button_play.OnClick+=onClickPlay;
		button.button_quit.OnClick+=onClickQuit;
		button.button_google.OnClick+=onClickGoogleGame;
		button.button_leaderboard.OnClick+=onClickLeaderBoard;

		google.OnConnectedStateChanged += showButtonGoogle;
	}
	public void OnDestroy(){
		try{
			button.button_next_challenge.OnClick-=onClickDisplayNextChallenge;
			button.button_previous_challenge.OnClick-=onClickDisplayPreviousChallenge;
			button.button_play.OnClick-=onClickPlay;
			button.button_quit.OnClick-=onClickQuit;
			button.button_google.OnClick-=onClickGoogleGame;
			button.button_leaderboard.OnClick-=onClickLeaderBoard;

			google.OnConnectedStateChanged -= showButtonGoogle;
		}catch(System.Exception){
		}
	}

	void showButtonGoogle (MenuGooglePlay googlePlay, bool connected)
	{
			// The Google button and the debug text are shown only while not connected.
			this.button.button_google.gameObject.SetActive(!connected);
			this.textDebug.SetActive(!connected);
	}

	private void onClickLeaderBoard(){
		Challenge currentChallenge = challengeManager.getCurrentChallenge();
		SA_Singleton<GooglePlayManager>.instance.showLeaderBoardById(currentChallenge.google_challengeID);
	}
	/// <summary>
	/// Shows the position of the palyer for this challegne
	/// </summary>
	/// <param name="challengeID">Challenge I.</param>
	public void showPositionForChallenge(string challengeID)
	{
		// The rank needs a leaderboard and a score for the current player. If any step throws, the
		// rank label is cleared instead.
		try{
			SA_Singleton<GooglePlayManager>.instance.loadLeaderBoards();

		GPLeaderBoard leaderBoard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(challengeID);
		GPScore score = leaderBoard.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME,GPCollectionType.GLOBAL);
			int position = score.rank;
			this.text_positionLeaderboard.text= ""+position;
			this.text_positionLeaderboard.Commit();
		}catch(System.Exception){
			this.text_positionLeaderboard.text= "";
			this.text_positionLeaderboard.Commit();
		}
	}


	public void showFriend(){}

	private void onClickDisplayPreviousChallenge(){
		// Clamping keeps the index inside the list: Previous at index 0 stays on 0, and Next at
		// the last index stays there.
		this.currentIndiceChallenge = Mathf.Clamp(this.currentIndiceChallenge-1,0,this.challengeManager.challenges.Count-1);
		showChallenge(this.currentIndiceChallenge);
	}
	
	private void onClickDisplayNextChallenge(){
		this.currentIndiceChallenge = Mathf.Clamp(this.currentIndiceChallenge+1,0,this.challengeManager.challenges.Count-1);
		showChallenge(this.currentIndiceChallenge);
	}

	private void onClickPlay(){
		Challenge currentChallenge = this.challengeManager.getChallenge(this.currentIndiceChallenge);
		// Play does nothing for a challenge that is not open.
		if(currentChallenge.isOpen()){
			int idLevelCurrent = currentChallenge.level.id;
			Game.getInstance().loadLevel(idLevelCurrent);

		}
	}
	private void onClickAchievements()
	{
		// Achievements are checked again before the Google Play achievements screen opens.
		AchievementsManager.Instance.CheckAchievements();
		SA_Singleton<GooglePlayManager>.instance.showAchievementsUI();
	}
	private void onClickGoogleGame()
	{
		SA_Singleton<GooglePlayManager>.instance.showLeaderBoardsUI();
	}
	private void onClickQuit(){
		Game.getInstance().goMap(-1);
	}


	/// <summary>
	/// Shows the challenge.
	/// </summary>
	/// <param name="indiceChallenge">Indice challenge.</param>
	public void showChallenge(int indiceChallenge)
	{
		Challenge challenge = this.challengeManager.getChallenge(indiceChallenge);
		// Storing the index in the manager keeps getCurrentChallenge, which the leaderboard button
		// uses, in step with what is shown.
		this.challengeManager.current_challenge = indiceChallenge;
		challenge.level.levelDescription.updateState(challenge.level);
		LevelDescription levelDesc = challenge.level.levelDescription;
		
		// The counter starts at one, so index 0 of 5 challenges reads 1/5.
		this.info_nbChallenge.text = ((indiceChallenge+1)+"/"+this.challengeManager.challenges.Count);
		this.info_nbChallenge.Commit();
		
		string nameChallenge = "Challenge";
		try{
			// The number shown is the level id minus 999, so id 1003 shows 4. If localization
			// throws, the default name stays.
			nameChallenge = LocalizationManager.getInstance().getValue(levelDesc.world.ToString())+" "+(challenge.level.id-999);
		}catch(System.Exception){
		}
		
		this.info_nameChallenge.text=nameChallenge;
		this.info_nameChallenge.Commit();
		
		//chargemen de la preview
		this.preview.SetSprite(this.preview.Collection,challenge.preview);

		
		//temps marqué
		if(levelDesc.getDataPlayer().finished){
			// Finished levels show the stored time as it is, and other levels show a placeholder.
			this.info_yourTime.text=string.Empty+levelDesc.getDataPlayer().player_time;
		}else{
			this.info_yourTime.text="--:--:--";
		}
		this.info_yourTime.Commit();
		
		if(levelDesc.isFinish()){

		}

		// The rank is refreshed last, so a failure there clears only the rank label.
		showPositionForChallenge(challenge.google_challengeID);



	}

	// Use this for initialization
	void Start () {
		print("Start");
		this.init();
	}
}
