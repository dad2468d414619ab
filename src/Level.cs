/*
 * Runs one playable level as a scene object. A single static instance holds the level state, the
 * level clock, gem counts and a toReset list of everything restored on restart. init scans the
 * level's children for hooks, gems, red gems, a key and a door, and wires the player's gem, death
 * and removal events. When the Game reports LOADING_DONE, the level inits and shows the ready
 * prompt, and RealStart then moves through START to RUNNING with time resumed. Pausing works
 * through Time.timeScale, and WinLevel saves results through GameData or ChallengeManager.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Assets.Script.LevelEditor;
using Assets.Script;
using Assets.Script.LevelSaving;
using Assets.Script.Tutorial;

public class Level : MonoBehaviour,IReset {

    public bool TEST = true;

    /// <summary>
    /// When true, restart keeps time running instead of showing the ready prompt until
    /// BossManager.storyDone is set, reset leaves the camera where it is, and unpausing into READY
    /// does not show the ready prompt.
    /// </summary>
    public bool isTutorial;
    public AudioSource sourceGems;

    /// <summary>
    /// Timed event per level: once timeLevel passes timeBeforeSpawningReaper while RUNNING, Update
    /// instantiates the reaper at positionSpawn and sets ReaperHasSpawned so it happens once.
    /// </summary>
    [Serializable]
    public class LevelEventInfo
    {
        public Vector3 positionSpawn;
        public bool ReaperHasSpawned;
        public Reaper reaper;
        public float timeBeforeSpawningReaper = 10;
    }
    /// <summary>
    /// Description of a level. ID keys the saved data in GameData and ChallengeManager, and
    /// limitLevelCamera is what getLimitLevel returns.
    /// </summary>
    [Serializable]
    public class InfoLevel
    {
        public int ID;
		public string nameLevel;
        public Rect limitLevelCamera;
        /// <summary>
        /// When true, RealStart leaves camera follow disabled and GameStateChanged hides the ready
        /// prompt instead of entering READY.
        /// </summary>
        public bool hasCinematic = false;
        public int idPreviousLevel;
        public InfoLevel()
        {

        }

        public InfoLevel(int ID, string nameLevel, Rect limitLevelCamera)
        {
            this.ID = ID;
            this.nameLevel = nameLevel;
            this.limitLevelCamera = limitLevelCamera;
        }

        public InfoLevelSerialized Serialized()
        {
            return new InfoLevelSerialized(this);
        }

        /// <summary>
        /// Copies only ID, name and camera limits; hasCinematic and idPreviousLevel take their
        /// defaults (false and 0) in the copy.
        /// </summary>
        public InfoLevel clone()
        {
            return new InfoLevel(ID, nameLevel, limitLevelCamera);
        }
    }



    public Level.InfoLevel infoLevel;

    /// <summary>
    /// Count of non-red gems picked up since the last reset; red gems are tracked by id in
    /// redGemCollected instead.
    /// </summary>
    public int numberGemsCollected;

    /// <summary>
    /// Ids of red gems picked up in this run, each stored once. addOrRemoveRedGem replaces it with
    /// an empty list, and a win passes it to saveLevelWin.
    /// </summary>
    public List<int> redGemCollected;

    public LevelEventInfo levelEventInfo;    
   
	/// <summary>
	/// The level state
	/// </summary>
    public enum LevelState
    {
        /// <summary>
        /// As used here: READY while waiting for the player, START then RUNNING in RealStart, PAUSE
        /// with the prior state kept in previousStatePause, END_DEAD or END_WIN at the end, and
        /// CINEMATIC from pauseTutorial.
        /// </summary>
        LOADING, READY, START, RUNNING, PAUSE, END_DEAD, END_WIN, CINEMATIC
    };

	//The state of the level
    public LevelState state;

    /// <summary>
    /// Static seconds of RUNNING play, summed in Update from the scaled deltaTime. It stops
    /// advancing while Time.timeScale is 0, and init and reset set it back to zero.
    /// </summary>
    public static float timeLevel;
	//The scale at which the level is going. 
	//used to pause the game.
	protected float timeScale;

	//The score
    public int score;

	//The player
    public Player player;

	//List of hooks of this level
    public List<Hook> hooks;
	// | Things to destroy. Such as :
    public List<Hook> hooksToBeRemoved;
	
	
    /// <summary>
    /// Everything reset() restores, filled by setPlayer, setKey, addKeyDoor, addGems and addHook.
    /// Entries are appended without a duplicate check.
    /// </summary>
    public List<IReset> toReset = new List<IReset>();

    /// <summary>
    /// Maps ids given through add_ID to scene objects. A later add with the same id replaces the
    /// earlier object, and getObjectWithID returns null for an unknown id.
    /// </summary>
    public IDictionary<int, GameObject> objectID = new Dictionary<int, GameObject>();

	//List of gems
	public List<Gem> gems;

    public Key popupKey;

    /// <summary>
    /// The level's exit door, found among the children by addKeyDoor or setKey. Key.executeOn
    /// fetches it through getEndDoor when its own door is unset.
    /// </summary>
    public Door doorEnd;

	//A semaphore to know if the combo timer should be active or expire
    protected int semaphoreCombo = 0;

	//The static instance of Level to be used on the hole game
    protected static Level instance;

    /// <summary>
    /// Cached UI controller, fetched again by getUI and reset whenever it is still null.
    /// </summary>
    private UI_GameController display;

    /// <summary>
    /// Guards init, so a second call without forceInit only zeroes timeLevel.
    /// </summary>
    protected bool isInit;
	
	/// <summary>
	/// Triggered when the player is removed e.q dead or win
	/// </summary>
	/// <param name="level">Level.</param>
    public delegate void OnPlayerRemovedEvent(Level level);

    /// <summary>
    /// Occurs when the level state changes.
    /// </summary>
    public event OnStateChangedEvent OnStateChanged;


    public delegate void OnStateChangedEvent(Level level,LevelState newState, LevelState oldState);
    /// <summary>
    /// Occurs when on level removed.
    /// </summary>
    public event OnPlayerRemovedEvent OnPlayerRemoved;

    
    /// <summary>
    /// Records the old state before overwriting it, so OnStateChanged subscribers receive both. The
    /// event fires even when the state does not change, for example setState(RUNNING) while already
    /// RUNNING.
    /// </summary>
    public void setState(LevelState newState)
    {
        Debug.LogError("TEST : LEVEL STATE" +newState);
        LevelState precedentState = state;
        this.state = newState;

        if (OnStateChanged != null)
        {
            OnStateChanged(this,newState, precedentState);
        }
    }

    /// <summary>
    /// Sets the player.
    /// </summary>
    /// <param name="player">Player.</param>
    public void setPlayer(Player player)
    {
        Debug.LogError("Setting PLAYER!"+player);
		// Only a different player gets wired. Start and init both call this with Player.instance,
		// and the second call neither subscribes the listeners again nor adds the player to
		// toReset twice.
		if(player != this.player ){
            Debug.LogError("Setting PLAYER!" + player + " OK");
            this.player = player;
            this.player.addListenerGem(onCollectedCoinsListener);
            this.player.OnDead += onDeadListener;

            this.player.OnRemoved += OnPlayerRemovedListener;
            this.player = player;
            Debug.Log("this.player:" + this.player);
            this.toReset.Add(this.player);
        }
	}

    /// <summary>
    /// Re-raises the player's removal as this level's OnPlayerRemoved, passing the level instead of
    /// the player.
    /// </summary>
    private void OnPlayerRemovedListener(Player player)
    {
        if(OnPlayerRemoved!= null){
            OnPlayerRemoved(this);
        }
    }

    /// <summary>
    /// Raises the dead listener event.
    /// </summary>
    /// <param name="player">Player.</param>
    /// <param name="killer">Killer.</param>
    public void onDeadListener(Player player,IObject killer)
    {
        Debug.Log("[Level]On DEAD");
    setState(LevelState.END_DEAD);
        
    }


    /// <summary>
    /// Raises the collected coins listener event.
    /// </summary>
    /// <param name="player">Player.</param>
    /// <param name="gem">Gem.</param>
    public void onCollectedCoinsListener(Player player,Gem gem)
    {

        // Example: two normal gems and the same red gem taken twice leave numberGemsCollected at 2
        // and redGemCollected holding that red id once.
        if (!gem.isRed)
        {
            numberGemsCollected += 1;
        }
        else
        {
            if (!redGemCollected.Contains(gem.id) )
            {
                redGemCollected.Add(gem.id);
            }
        }
       
        // The UI is notified of every gem, red or not, whenever a controller is available.
        if (getUI() != null)
            getUI().gemsCollected(this, gem);

    }

    /// <summary>
    /// Only informs the UI; Key.executeOn opens the door itself.
    /// </summary>
    internal void collectKey()
    {
        if(getUI() != null)
            getUI().keyCollected();

    }

    /// <summary>
    /// Shows the key only when it exists and is currently hidden, so a second call has no further
    /// effect.
    /// </summary>
    void  showKey()
    {
        if (popupKey != null && popupKey.isHidden())
        {
            popupKey.show();
        }

    }

    /// <summary>
    /// Restart this level.
    /// </summary>
    public void restart(bool overideStartLevel = false)
    {
        // Resets everything, enters READY and freezes time. Outside a tutorial, or once
        // BossManager.storyDone is set, it shows the ready prompt and RealStart later resumes
        // time. An unfinished tutorial restarts with time running at 1.
        Debug.Log("[Level]Calling reset.. ");
        reset();
        setState(LevelState.READY);
        Time.timeScale = 0;
        if (!isTutorial || BossManager.storyDone)
            StartLevel();
        else
            Time.timeScale = 1;


    }

    /// <summary>
    /// State to restore on unpause, captured by pauseLevel.
    /// </summary>
    public LevelState previousStatePause;

	/// <summary>
	/// Pauses the level.
	/// </summary>
	
    public void pauseLevel()
    {
        // The state must be captured before it is overwritten. A second pauseLevel while already
        // paused stores PAUSE itself, and unpauseLevel would then resume time but leave the state
        // at PAUSE.
        previousStatePause = getState();
        setState(LevelState.PAUSE);
        Debug.Log("Pausing level");
        Time.timeScale = 0;
    }

    public Boolean isPaused()
    {
        return state == LevelState.PAUSE;
    }

    /// <summary>
    /// Unpauses the level.
    /// </summary>
    public void unpauseLevel()
    {
        setState(previousStatePause);

        // READY is the waiting state that RealStart leaves, so unpausing into it keeps time frozen
        // and, outside tutorials, shows the ready prompt again. Example: pausing from RUNNING
        // restores RUNNING and sets timeScale to 1.
        if(!previousStatePause.Equals(LevelState.READY))
        {
            Time.timeScale = 1;
        }
        else if (previousStatePause.Equals(LevelState.READY)&& !Level.getInstance().isTutorial)
        {
            UI_GameController.getInstance().ShowReady();
        }

    }




/// <summary>
    /// /!\ is Called when the level is starting. 
    ///  /!\
    /// </summary>
    public void init(bool forceInit = false)
    {
        // Zeroed on every call, even when the guard below returns early.
        timeLevel = 0;
        if (isInit && !forceInit)
            return;

        isInit = true;
        // Sets the static instance before scanning, so getInstance returns this level from here
        // on.
        instance = this;
        checkLevel();
        addHooks();
        addGems();
        // Must follow addGems, which builds the redGems dictionary this walks.
        addOrRemoveRedGem();
        //addKeyDoor MUST be AFTER ADDHOOKS!
        addKeyDoor();
        setPlayer(Player.instance);
    }

    /// <summary>
    /// True only with at least two red gems; a level with one red gem or none is not a race.
    /// </summary>
    public bool isRace()
    {
        return redGems.Count >1;
    }


    /// <summary>
    /// Adds the or remove red gem.
    /// </summary>
    private void addOrRemoveRedGem()
    {
        
        // Rebuilds redGemCollected, then shows or hides each red gem according to what the save
        // says the player already owns. Any exception is only logged, and because the list is
        // replaced first it is empty even then. Example: with red gems 1 and 2 and a save holding
        // only 1, gem 1 goes through hideRedGem and gem 2 through showRedGem.
        try
        {

            int id = this.infoLevel.ID;
            redGemCollected = new List<int>();
            LevelDescription l = GameData.Instance.getLevelInfo(id);
            foreach (Gem g in redGems.Values)
            {
                if (l.playerHasRedGem(g.id))
                {
                    hideRedGem(g.id);
                }
                else
                {
                    showRedGem(g.id);
                }

            }
        }
        catch (Exception e)
        {
            Debug.LogError("[TODO]Level ERROR red gem");
        }
    }

    /// <summary>
    /// Indexes by gem id, not by position. An id missing from redGems throws, and the catch in
    /// addOrRemoveRedGem absorbs it.
    /// </summary>
    private void showRedGem(int indice)
    {
        redGems[indice].reset();
    }
    private void hideRedGem(int indice)
    {
        redGems[indice].remove();
    }


    /// <summary>
    /// Re-applies the pause when the state is already PAUSE, which also overwrites
    /// previousStatePause with PAUSE.
    /// </summary>
    private void updateState()
    {
        if (state.Equals(LevelState.PAUSE))
        {
            pauseLevel();
        }
    }

    /// <summary>
    /// Takes a key from outside instead of searching for one. The key is registered for reset,
    /// linked to the first child Door and starts hidden. doorEnd is set to that door even when only
    /// the key exists.
    /// </summary>
    internal void setKey(Key key)
    {
        popupKey = key;
        if(popupKey != null)
            toReset.Add(popupKey);
        Door d = gameObject.GetComponentInChildren<Door>();
        if (popupKey != null || d != null)
        {
            if (d != null)
                toReset.Add(d);
            if (popupKey != null)
                popupKey.door = d;
            doorEnd = d;
            if (popupKey != null)
                popupKey.hide(); 
        }
    }


    /// <summary>
    /// Searches for the first child Key only when setKey has not already supplied one, and unlike
    /// setKey it leaves that key visible. The first child Door becomes doorEnd and the key's door.
    /// </summary>
    private void addKeyDoor()
    {
        Debug.Log("popupKey null? " + (popupKey == null));
        if (popupKey == null)
        {
            popupKey = gameObject.GetComponentInChildren<Key>();
            if(popupKey != null)
                toReset.Add(popupKey);
            Component[] keys =  gameObject.GetComponentsInChildren<Key>();
            Debug.Log("popupKey still null? " + (popupKey == null));
            Debug.Log("popupKey number of key: " + keys.Length);
        }
        Door d = gameObject.GetComponentInChildren<Door>();
        if (popupKey != null || d != null)
        {
            if (d != null)
                toReset.Add(d);
            if (popupKey != null)
                popupKey.door = d;
            doorEnd = d;
        }
    }
    /// <summary>
    /// Adds the hooks on the level.
    /// </summary>
    private void addHooks()
    {

        // Rebuilt from scratch, so a forced re-init does not double the hooks list.
        hooks = new List<Hook>();
        // GetComponentsInChildren includes the level object itself and, by default, skips inactive
        // children.
        Component[] arrayHook = gameObject.GetComponentsInChildren<Hook>();
        Debug.LogError("ADDING HOOKS:"+arrayHook.Length);
        foreach (Hook h in arrayHook)
        {
            addHook(h);
        }
    }

    public Dictionary<int,Gem> redGems = new Dictionary<int,Gem>();

    public Gem redGem;

    /// <summary>
    /// Adds the gems on the level.
    /// </summary>
    private void addGems()
    {
        // Red gems go only into redGems and never into toReset, because addOrRemoveRedGem sets
        // their visibility from saved data on each reset. Normal gems go into gems, and into
        // toReset when they implement IReset.
        redGems = new Dictionary<int,Gem>();
        gems = new List<Gem>();
        Component[] arrayGems = gameObject.GetComponentsInChildren<Gem>();
        foreach(Gem g in arrayGems)
        {
            if (g.isRed)
            {
                // Dictionary.Add throws on a second red gem with the same id, which aborts the
                // rest of init.
                redGems.Add(g.id,g);
            }
            else { 
                gems.Add(g);
                if(g as IReset != null)
                    toReset.Add(g);
            }
        }
    }

	/// <summary>
	/// Checks the level.
	/// </summary>
    private void checkLevel()
    {
        Debug.LogWarning("[LEVEL]CheckLevel EMPTY");
    }

    /// <summary>
    /// Common MonobBehaviour function called by the engine
    /// </summary>

    
    private void Start()
    {
        Debug.LogError("TEST : LEVEL START");
        // Start sets the instance and wires the player before init runs. The later setPlayer call
        // from init is then skipped because the player is unchanged.
        instance = this;

   
        Debug.Log("-------------------------------------------------------");
        setPlayer(Player.instance);
        try
        {
            // A main camera without CameraFollow throws here; the catch logs it and Start carries
            // on.
            Camera.main.GetComponent<CameraFollow>().setLevel(this);
        }catch(Exception t)
        {
            Debug.LogError("[LEVEL] ERROR : no cameraFollow here...");
        }
        
		display = UI_GameController.getInstance ();

        if (TEST)
        {
        }
    }
	

    

    /// <summary>
    /// Lazily fetches and caches the controller. Callers still check the result for null.
    /// </summary>
    public UI_GameController getUI()
    {
        if (display == null)
        {
            display = UI_GameController.getInstance();
        }
        return display;
    }


  
    // Update is called once per frame
    void Update()
    {
        // The clock and the reaper timer advance only while RUNNING, so READY, PAUSE, CINEMATIC
        // and the end states freeze them.
        if (state.Equals(LevelState.RUNNING))
        {
            timeLevel += Time.deltaTime;
		
            if (levelEventInfo == null)
                Debug.LogError("[LEVEL]ERROR LEVEL INFO IS NULL!");
            // Example: with timeBeforeSpawningReaper at 10, the reaper is spawned on the first
            // RUNNING frame where timeLevel exceeds 10, and the flag prevents further spawns.
            if ( (!levelEventInfo.ReaperHasSpawned) &&
                (levelEventInfo.timeBeforeSpawningReaper < timeLevel)
                )
            {
                levelEventInfo.ReaperHasSpawned = true;
                spawnReaper();
            }
        }
    }

    private void spawnReaper()
    {
        Instantiate(levelEventInfo.reaper, levelEventInfo.positionSpawn, Quaternion.identity);
    }

    /// <summary>
    /// Detaches the gem listener and the Game subscription, clears the static instance and destroys
    /// the level object. OnDestroy then runs clean for the remaining unsubscriptions and lists.
    /// </summary>
    public void UnloadLevel()
    {
        Debug.Log("[Level] UNLOAD LEVEL:" + name);
        try
        {
            if (player != null)
            {
                player.removeListenerGem(onCollectedCoinsListener);
                Debug.LogError("---------------------------------------------------");
            }

            Debug.LogError("UNLOAD LEVEL!");
        }
        catch (Exception e)
        {
            Debug.LogError("[Level]ERRO UNLOAD LEVEL:" + e);
        }
        Game.instance.OnStateChanged -= GameStateChanged;
        instance = null;
        Destroy(gameObject); 
        DestroyImmediate(gameObject);
        Destroy(this);
        Debug.Log("[Level]Destroy done");
    }

    /// <summary>
    /// Only shows the ready prompt; the level begins running when RealStart is called.
    /// </summary>
    public void StartLevel()
    {
        UI_GameController.getInstance().ShowReady();
    }
    /// <summary>
    /// Goes through START to RUNNING in one call, so OnStateChanged listeners see both transitions.
    /// It also resumes time, releases the waiting player, and enables camera follow unless the
    /// level has a cinematic.
    /// </summary>
    public void RealStart()
    {
        UI_GameController.getInstance().HideReady();
        Debug.LogError("TEST : LEVEL StartLevel function:" + state);
        setState(LevelState.START);
        Debug.Log("Player:" + Player.instance + "    Level"+this.name);
        Time.timeScale = 1;
        player.unwait();
        if (!infoLevel.hasCinematic)
        {
            unlockCamera();
        }
        setState(LevelState.RUNNING);
    }

    public void WinLevel()
    {
        // Results are saved before END_WIN is raised. Once the state leaves RUNNING, Update stops
        // advancing timeLevel, so the time given to the UI is final.
        saveDataLevel();

        setState(LevelState.END_WIN);
        if (display != null) {
            display.setTime(timeLevel);
        }
        StartCoroutine(soundWin(Player.instance));
    }
    public IEnumerator soundWin(Player player)
    {
        // WaitForSeconds counts scaled time, so the five-second wait before switchMusic stretches
        // while timeScale is 0.
        MusicManager.getInstance().playClipFade(player.audioSound.winLevel, false);
        yield return new WaitForSeconds(5);
        MusicManager.getInstance().switchMusic();

    }

    /// <summary>
    /// Challenge runs go to ChallengeManager without red gems. Normal runs save the time, gem count
    /// and red gems to GameData, then ask the next level's description to update its state. Saving
    /// and the achievement check each have their own catch, so a failed save still lets
    /// achievements be checked.
    /// </summary>
    private void saveDataLevel()
    {
        try
        {
            int ID = this.infoLevel.ID;
            if (Game.instance.currentIsChallenge)
            {
                ChallengeManager.Instance.saveChallenge(ID, timeLevel, numberGemsCollected);
            }
            else
            {

                GameData.Instance.saveLevelWin(ID, timeLevel, numberGemsCollected,redGemCollected);
                LevelAll next = GameData.Instance.getNextLevelWithId(ID);
                next.levelDescription.updateState(next);

            }
        }
        catch (Exception e) { 
            Debug.LogError("[Level]error saving the level:" + e);
        }
        try
        {
            AchievementsManager.Instance.CheckAchievements();
        }
        catch (Exception e)
        {
            Debug.LogError("Problem with achievements:" + e);
        }
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <returns>The instance.</returns>
	public static Level getInstance()
    {
        // Falls back to a scene search when no level has registered, and may still return null.
        if (instance == null)
        {
            instance = (Level)FindObjectOfType(typeof(Level));
        }
        return instance;
    }

    /// <summary>
    /// Gets the hooks.
    /// </summary>
    /// <returns>The hooks.</returns>
	public List<Hook> getHooks()
    {
        return hooks;
    }

    /// <summary>
    /// Gems the combo coroutine.
    /// </summary>
    /// <returns>The combo coroutine.</returns>
    /// <param name="time">Time.</param>
    IEnumerator gemComboCoroutine(float time)
    {
        // Counts overlapping combo windows: the first window turns combo on, each lasts time
        // seconds, and combo turns off only when the last one ends. Example: windows of 2 s
        // started at t=0 and t=1 keep combo on from 0 to 3.
        if (semaphoreCombo == 0)
        {
            //go coin combo
            activateComboCoins(true);
        }
        semaphoreCombo++;
        yield return new WaitForSeconds(time);
        semaphoreCombo--;

        if (semaphoreCombo == 0)
        {
            activateComboCoins(false);
        }
    }

    /// <summary>
    /// Activates the combo coins.
    /// </summary>
    /// <param name="combo">If set to <c>true</c> combo.</param>
    private void activateComboCoins(bool combo)
    {
        // Only normal gems are in gems, so red gems never change combo.
        foreach (Gem c in gems)
            c.setCombo(combo);

    }


    /// <summary>
    /// Sets the gems combo.
    /// </summary>
    /// <param name="combo">If set to <c>true</c> combo.</param>

    public void setGemsCombo(bool combo)
    {
        // Only true starts a 2-second combo window; false does nothing, because the coroutine
        // handles expiry.
        if (combo)
        {
            StartCoroutine(gemComboCoroutine(2f));
        }

    }

    public Door getEndDoor()
    {
        return doorEnd;
    }

    /// <summary>
    /// Remove the specified Gem.
    /// </summary>
    /// <returns>The remove.</returns>
    /// <param name="gem">Gem.</param>
    public void remove(Gem gem)
    {
        // Stops the gem from receiving combo updates; a gem that is not in the list is ignored.
        gems.Remove(gem);

    }

    /// <summary>
    /// Sends hook to the garbage collector.
    /// </summary>
    /// <param name="hook">Hook.</param>
    internal void removeHooks(Hook hook)
    {
        hooksToBeRemoved.Add(hook);
    }

    internal float getTimeLevel()
    {
        return timeLevel;
    }

    internal Rect getLimitLevel()
    {
        return infoLevel.limitLevelCamera;
    }

    /// <summary>
    /// Resets the level.
    /// </summary>
    public void reset()
    {
        //ADS
        try
        {
            // Ad banner failures are swallowed, so they never stop the reset.
            GoogleAdsManager.instance.CreateBanner(true);
        }
        catch (Exception e) { }
        Debug.Log("[LEvel]RESET:" + Time.deltaTime);
        Debug.Log("[LEvel]RESET count:" + toReset.Count);
        timeLevel = 0;
        numberGemsCollected = 0;
        Debug.LogError("[LEVEL]TODO");
        // The state is set to RUNNING before the objects reset; restart then replaces it with
        // READY.
        setState(LevelState.RUNNING);
        // Each object resets inside its own try, so a failure is logged and the remaining objects
        // still reset.
        foreach (IReset current in toReset)
        {
            try
            {
                Debug.Log("reset:" + current);
                current.reset();
            }
            catch (Exception e) {
                Debug.LogError("COULDN'T RESET : "+e+" ->  "+current);
            }
        }
        Debug.LogError("CAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
        try
        {
            Debug.LogError("player.getPosition()" + player.getPosition());
            // Stops any camera tween and, outside tutorials, snaps the camera to the player. A
            // missing player or camera component is only logged.
            iTween.Stop(Camera.main.gameObject);
            if(!isTutorial)
                Camera.main.GetComponent<CameraFollow>().setPositionCamera(player.getPosition());
        }
        catch (Exception e)
        {
            Debug.LogError("Camera set position " + e);
        }
        // Runs after the generic resets and empties redGemCollected, so red gems picked up in this
        // run but not saved are shown again.
        addOrRemoveRedGem();
        if (display == null)
        {
            display = UI_GameController.getInstance();
        }
        if (display != null) { 
		    display.gemsCollected (this,null);
        }
    }



    /// <summary>
    /// Freezes the player and enters CINEMATIC, where Update stops the clock. The time scale is
    /// left unchanged.
    /// </summary>
    internal void pauseTutorial()
    {
        player.wait();
        setState(LevelState.CINEMATIC);
    }

    /// <summary>
    /// Adds the hook to the level
    /// </summary>
    /// <param name="hook">Hook.</param>
    internal void addHook(Hook hook)
    {
        
        hooks.Add(hook);
        if (hook is IReset)
        {
            toReset.Add(hook as IReset);
        }
        // Besides the hook itself, an IMover on the same object is also registered for reset when
        // it implements IReset.
        IMover mover = hook.GetComponent<IMover>();
        if (mover != null && mover is IReset)
        {
            toReset.Add(mover as IReset);
        }
    }

    /// <summary>
    /// Disables camera follow
    /// </summary>
    public void lockCamera()
    {
        // A missing main camera or CameraFollow is ignored silently.
        try
        {
            Camera.main.GetComponent<CameraFollow>().enabled = false;
        }
        catch (Exception e) {
        
        }
    }

    /// <summary>
    /// Enable camera follow
    /// </summary>
    public void unlockCamera()
    {
        try
        {
            var com = Camera.main.GetComponent<CameraFollow>();
            com.enabled = true;
            // Activates the camera's game object as well as the component.
            com.gameObject.SetActive(true);
        }
        catch (Exception e)
        {
            Debug.LogError("Fail camera unlock:" + e);
        }

    }



    internal void lockCamera(Vector2 cameraPosition)
    {
         try
        {
            // Moves the camera to the given point, passing its current z to toVector3, then
            // disables following so the camera stays there.
            Camera.main.transform.position = cameraPosition.toVector3(Camera.main.transform.position.z);
            Camera.main.GetComponent<CameraFollow>().enabled = false;

        }
        catch (Exception e)
        {

        }
    }

    internal LevelState getState()
    {
        return state;
    }

    internal void setGame(Game game)
    {
        // Unsubscribing first means repeated setGame calls leave exactly one subscription.
        game.OnStateChanged -= GameStateChanged;
        game.OnStateChanged += GameStateChanged;
    }

    private void GameStateChanged(Game game, Game.GameState newState, Game.GameState oldState)
    {
        // Only LOADING_DONE is handled, and both branches call init. Without a cinematic the level
        // also enters READY and shows the ready prompt; a cinematic level hides the prompt and
        // keeps its current state.
        if (newState.Equals(Game.GameState.LOADING_DONE))
        {
            Debug.LogError("Level game loading done...");
            if (infoLevel.hasCinematic)
            {
                init();
                UI_GameController.getInstance().HideReady();
            }
            else
            {
                init();
                setState(LevelState.READY);
                StartLevel();
                
            }
        }
    }

    public void OnDestroy()
    {
        clean();
    }

    internal void clean()
    {
        // Each unsubscription has its own try, so a null player or Game.instance does not stop the
        // rest. After that the lists are emptied and the child objects are destroyed at the end of
        // the frame.
        try
        {
            player.OnDead -= onDeadListener;
        }
        catch (Exception e) { }
        try
        {
            player.OnRemoved -= OnPlayerRemovedListener;
        }
        catch (Exception e) { }
        try
        {
            Game.instance.OnStateChanged -= GameStateChanged;

        }
        catch (Exception e) { }
        hooks.Clear();
        gems.Clear();
        toReset.Clear();
        popupKey = null;
        doorEnd = null;
        redGems.Clear();
        player = null;
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        try
        {
            objectID.Clear();
        }
        catch (Exception e) { }
    }

    internal void add_ID(int id, GameObject go)
    {
        try
        {
            Debug.LogError("ADDING ID OBJECT:" + id + "    go:" + go);
            // Indexer assignment overwrites an existing id instead of throwing.
            objectID[id] = go;
        }
        catch (Exception e) { }
    }

    public GameObject getObjectWithID(int IDTarget)
    {
        try
        {
            // A missing id throws KeyNotFoundException, which becomes a null return.
            return objectID[IDTarget];
        }
        catch (Exception e)
        {
            return null;
        }
    }
}
