using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Assets.Script.LevelSaving;
using Assets.Script.Utils;

public class Game : MonoBehaviour
{
	public static Game instance;

	public event OnPlayerSpawnEvent OnPlayerSpawn;
	public delegate void OnPlayerSpawnEvent(Player player);

	public event OnStateChangedEvent OnStateChanged;
	public delegate void OnStateChangedEvent(Game game, GameState newState, GameState oldState);
	
    public enum GameState
    {
        MENU = 0,
        LOADING = 1,
        LOADING_DONE = 2,
        START_PLAYING = 3,
        END_LEVEL
    }
	protected GameState state;

	public string nameMusic = string.Empty;
	// ALL INDEX FOR LEVEL en SCENES
	// This index have to be on file svn/Documents/CALL_TO_ACTION/ANDROID/BUILD_SETTING
	// /  ID Level/ID Unity Scene(Build File)
	public static int ID_SCENE_SPLASH;
	public static int ID_SCENE_MENU = 1;
	public static int ID_SCENE_MAP = 2;
	public static int ID_SCENE_GAME = 3;
	public static int ID_SCENE_SHOP = 4;
	public static int ID_SCENE_CHALLENGE = 5;
	public static int ID_SCENE_STORY = 6;
	public static int ID_SCENE_STORY_END = 7;
	
	//Level
	public static int ID_LEVEL_BOSS = 119;
	
	public Level currentLevel;
	public int idCurrentLevel{get; set;} // Can be current level or challenge
	public int idLevelToShowOnMAp = -1;
	
	public bool IS_PHONE_OR_TABLET;
	
	public tk2dUIManager UI_Manager;

	public LevelLoader loader;
	
	public AudioClip music;
	
	public AudioClip forestMusic;
	
	public bool alreadyShowMenu = false;

	public GameObject prefabLoadingScreen;

	public UI_GameController OnLevelSpawn;
	
	
	public bool currentIsChallenge = false;
	
    /// <summary>
    /// Switchs the scene To the Splash/Menu/World/GameBegin. 
    /// </summary>
    /// <param name='Name of the Scene'>
    ///	The number of the Level Scene.
    /// </param>
    public void switchScene(int ID_SCENE)
    {
		// Do not destroy the current GameObject 
		//  This must be used to compile all managers needed between all levels
		DontDestroyOnLoad(this.gameObject);
		Application.LoadLevel(ID_SCENE);
    }
	
	
	/// <summary>
	/// Raises the level was loaded event.
	/// Called after each level is loaded
	/// </summary>
	/// <param name="ID_SCENE">
	/// A <see cref="System.Int32"/>
	/// </param>
    public void OnLevelWasLoaded(int levelID)
    {
		bool mustShowAd = false;
        if (levelID == ID_SCENE_GAME)
        {
			setState(GameState.LOADING);
			UI_Manager.UICamera = Camera.main;
			UI_Manager.gameObject.SetActive(true);
			startLoadingLevel_part1(idCurrentLevel);
			
			// SHow ad on start level
			mustShowAd = true;
        }
        else if (levelID == ID_SCENE_MENU)
		{
			Time.timeScale = 1.0f;
			stopAudioLevel();
		}
		
		if(mustShowAd)
			GoogleAdsManager.instance.CreateBanner(true);
			
    }
	
	private void stopAudioLevel(){
		audio.Stop();
	}
	
	/// <summary>
	/// Starts the loading level.
	/// Level Data loaded first
	/// </summary>
	/// <param name='idLevel'>
	/// Identifier of the level or challenge.
	/// </param>
	public void startLoadingLevel_part1(int idLevel)
	{
		currentIsChallenge = false;
		
		
		loader = GetComponent<LevelLoader>();
		if(loader == null)
		{
			loader = gameObject.AddComponent<LevelLoader>();
		}
		Assets.Script.LevelSaving.LevelSaveData levelData = Assets.Script.LevelSaving.GameData.Instance.getLevelSave(idLevel);
		
		LevelDescription lvlInfo = Assets.Script.LevelSaving.GameData.Instance.getLevelInfo(idLevel);
		
		if(lvlInfo.ID == ID_LEVEL_BOSS)
		{
			nameMusic = "Boss";
		}
		else
		{
			nameMusic = "" + lvlInfo.world;
		}
		
		// Challenge
		if(lvlInfo.ID >= 1000)
		{
			try
			{
				levelData = ChallengeManager.Instance.getChallengeByID(idLevel).level.levelSave;
				lvlInfo = ChallengeManager.Instance.getChallengeByID(idLevel).level.levelDescription;
				
				currentIsChallenge = true;
			}
			catch(Exception)
			{
				Debug.LogError("LEVEL NOT FOUND FOR ID:"+idLevel);
			}
		}
		
		loadMusic(lvlInfo);
		
		// Create interface for loading and set the loader reference
			GameObject loadingScreen = Instantiate(prefabLoadingScreen) as GameObject;
			LoadingScreen ls = loadingScreen.GetComponent<LoadingScreen>();
			ls.setLoader(loader);
			ls.gameObject.transform.parent = Camera.main.transform;
			ls.gameObject.transform.position = new Vector3(0, 0, -8.2f);

		startLoadingDataLevel_part2(levelData);
	}
	
	private void startLoadingDataLevel_part2(Assets.Script.LevelSaving.LevelSaveData levelData)
	{
		loader.OnLoadingDone -= loadingLevelDataDone;
		loader.OnLoadingDone += loadingLevelDataDone;
		
		loader.loadLevel(levelData);
	}
	
	private void loadingLevelDataDone(LevelLoader loader, Level level)
	{
		// Load Background
		try
		{
			LevelDescription lvlData = null;
			if(currentIsChallenge)
			{
				Challenge chal = ChallengeManager.Instance.getChallengeByID(idCurrentLevel);
				lvlData = chal.level.levelDescription;
			}
			else
			{
				lvlData = Assets.Script.LevelSaving.GameData.Instance.getLevelInfo(idCurrentLevel);
			}
			
			Debug.LogWarning("[Game]TODO loadin background.");
			Assets.Script.LevelSaving.WorldType world = lvlData.world;
			UnityEngine.GameObject background = Assets.Script.LevelSaving.GameData.Instance.getBackground(world);
			UnityEngine.GameObject loadedBackground = Instantiate(background) as UnityEngine.GameObject;
			Camera.main.GetComponent<CameraFollow>().setBackground(loadedBackground);
		}
		catch(Exception bkgException)
		{
			UnityEngine.Debug.LogError("Error saving background:"+bkgException);
		}
		
		
		// Set current reference of level
		currentLevel = level;
		currentLevel.infoLevel.ID = idCurrentLevel;
		currentLevel.setGame(this);
		
		setState(GameState.LOADING_DONE);
		
		MusicSwitcher.SwitchMusic(nameMusic);
	}
	
	private void loadMusic(LevelDescription levelData)
	{
		WorldType world = levelData.world;
		Debug.LogWarning("Load the music of the world");
	}
	
	

	public static void goNextLevel(LevelAll nextLevel)
	{
		// Check if the Player can play next Level
			// If Level Unlock
			// Load Scene Game resources for next Level
		if( !nextLevel.levelDescription.isLocked())
		{
			Game.getInstance().loadLevel(nextLevel.id);
		}
	}
	
	public void loadLevel(int idLevel)
	{
		idCurrentLevel = idLevel;
		state = GameState.LOADING;
		UI_Manager.UICamera = Camera.main;
		UI_Manager.gameObject.SetActive(true);
		switchScene(ID_SCENE_GAME);
	}
	
	void setState(GameState newState)
	{
		GameState previous = state;
		state = newState;
		
		if(OnStateChanged != null)
		{
			OnStateChanged(this, newState, previous);
		}
	}
	
	public GameState getState()
	{
		return state;
	}
	
	// Load the Story Of the end
	public void goEnd()
	{
		switchScene(ID_SCENE_STORY_END);
	}
	
	public void goMap(int id)
	{
		idLevelToShowOnMAp = id;
		setState(GameState.START_PLAYING);
		switchScene(ID_SCENE_MAP);
	}
	
	public void goChallenge()
	{
		switchScene(ID_SCENE_CHALLENGE);
	}
	
	public void goShop()
	{
		switchScene(ID_SCENE_SHOP);
	}
	
	public void goMenu(int idLevelPlayed)
	{
		idLevelToShowOnMAp = idLevelPlayed;
		switchScene(ID_SCENE_MENU);
	}
	
	public void unloadCurrentLevel()
	{
		if(currentLevel != null)
		{
			Debug.Log("[GAME]Unload Current Level:" + currentLevel);
			currentLevel.UnloadLevel();
			currentLevel = null;
		}
	}

    /// <summary>
    /// Gets the current Game instance. Singleteon method
    /// </summary>
    /// <returns>
    /// Game based on the class initialized as MonoBehavior.
    /// </returns>
    public static Game getInstance()
    {
        return instance;
    }

    void Awake()
    {
		Time.timeScale = 1;
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
		StartCoroutine(PreloadAds());
	}
	
	public IEnumerator PreloadAds()
	{
		yield return new WaitForSeconds(1f);
		GoogleAdsManager.instance.PreloadAds();
	}
	
	internal void restart(Level level)
	{
		level.restart(false);
	}
	
	public void SwitchMusicAfterAds()
	{
		MusicSwitcher.SwitchMusic(nameMusic);
	}
}
