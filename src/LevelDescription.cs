/*
 * Pairs a level's fixed description (id, world, medal thresholds, unlock rule) with the player's
 * progress in the nested LevelDataPlayer. That record is loaded lazily from storage under the key
 * "level_<ID>" and written back only by saveDataPlayer or setDataPlayer. The query methods treat a
 * record that was never loaded as locked, unfinished and without medals. getDataPlayer and the
 * setFinished_* methods load it on demand. The setFinished_* methods store whether a medal was
 * newly crossed in one-shot flags, which the getFirst* methods return and by default clear.
 * Changes that go through LevelDataPlayer.setScoreLevelFinish raise OnChanged via notify.
 */
using UnityEngine;
using Assets.Script.LevelSaving;
using System.Collections.Generic;

[System.Serializable]
public class LevelDescription
{

    public int ID;
    public WorldType world;

    public float timeMedal;

    public string name;

    public int nbGemsMedal = 0;

    public WayToUnlock wayToUnlock;
    public int nbParamToUnlock;

    protected LevelDataPlayer dataPlayer;

    protected bool firstTimeMedal;
    protected bool firstGemMedal;
    protected bool firstHasRedGem;


    /// <summary>
    /// The progress record stays null here. Until something loads it, isLocked returns true and
    /// isFinish returns false.
    /// </summary>
    public LevelDescription(int ID )
    {

        this.ID = ID;
        this.name = string.Empty;
        this.nbGemsMedal = 0;
        this.timeMedal = 0;
    
        dataPlayer = null;
    }
    public event System.Action<LevelDescription> OnChanged;


    public string getName()
    {
        try
        {
            // Every "race" in the name is replaced with its localized text, and the localized
            // world name goes in front. For example, "race 2" becomes the world text, a space, the
            // localized race word, then " 2". If any exception is thrown, the raw world and name
            // are used instead.
            string transformRace = name.Replace("race", LocalizationManager.getInstance().getValue("race"));

            return LocalizationManager.getInstance().getValue(world.ToString()) + " " + transformRace;
        }
        catch (System.Exception ex)
        {

            return world + " " + name;
        }
    }
    /// <summary>
    /// Returns the cached record without loading it, so the result may be null.
    /// </summary>
    public LevelDataPlayer getDataPlayerNull()
    {
        return dataPlayer;
    }
    public LevelDataPlayer getDataPlayer()
    {
        // The first call reads the stored record, with a fresh LevelDataPlayer as the default.
        // Later calls return the cached one.
        if (dataPlayer == null)
        {

            StoredInformationTyped<LevelDataPlayer> data = new StoredInformationTyped<LevelDataPlayer>();
            dataPlayer = data.getData(getKey(), new LevelDataPlayer(), true);
            // levelInfo is NonSerialized and is lost on load. It must be set again here because
            // notify goes through it.
            dataPlayer.levelInfo = this;
            return dataPlayer;

        }
        else
        {
            return dataPlayer;
        }

    }


    public bool playerHasMedalTime()
    {
        // player_time starts at 999999, and the finished check keeps unplayed records from
        // counting. For example, with timeMedal 30, a time of exactly 30 earns the medal.
        return (dataPlayer != null && dataPlayer.finished && dataPlayer.player_time <= timeMedal);
    }
    public bool playerHasMedalGem()
    {
       
        // The comparison is >=, so when nbGemsMedal is 0 any finished run earns the medal.
        return ( dataPlayer !=null && dataPlayer.finished && ( dataPlayer.player_gems >= nbGemsMedal));
    }
    public bool playerHasRedGem(int idRedGem )
    {

        return (dataPlayer != null && dataPlayer.finished && dataPlayer.player_redGemsCollected.Contains(idRedGem));

    
    }
    public bool playerHasRedGem()
    {

        return (dataPlayer != null && dataPlayer.finished && dataPlayer.player_redGemsCollected.Count > 0);


    }



    /// <summary>
    /// A record that was never loaded counts as locked, even if the stored data says unlocked.
    /// </summary>
    internal bool isLocked()
    {
        if (dataPlayer == null)
        {
            return true;
        }
        else
        {
            return !dataPlayer.unlocked;
        }
    }
    internal bool isJustUnlocked()
    {
        if (dataPlayer == null)
        {
            return true;
        }
        else
        {
            return dataPlayer.justUnlocked;
        }
    }


    /// <summary>
    /// Loads the record if needed and changes it only in memory; saveDataPlayer must be called to
    /// persist it.
    /// </summary>
    internal void unlock()
    {
        getDataPlayer().unlock();
       
    }

    public bool isFinish()
    {
        if (dataPlayer == null)
        {
            return false;
        }
        else
        {
            return dataPlayer.finished;
        }

    }
    public string getKey()
    {
        // For example, ID 7 gives "level_7". Level_InfoData builds keys in the same format.
        string key = "level_"+ID;

        return key;
    }

    public void saveDataPlayer()
    {
        StoredInformationTyped<LevelDataPlayer> data = new StoredInformationTyped<LevelDataPlayer>();
        data.setData(getKey(), dataPlayer);
    }

    /// <summary>
    /// Drops the cached record. The next getDataPlayer reloads it from storage, so unsaved changes
    /// are lost.
    /// </summary>
    internal void clean()
    {
        dataPlayer = null;
    }

    internal void updateState(LevelAll level)
    {
        // This can only unlock; it never locks a level again.
        if ( WayToUnlockExtend.isUnlock( wayToUnlock,level))
            {
                unlock();
            }

        
    }


    /// <summary>
    /// The player's progress for one level, serialized to storage. player_time starts at 999999 so
    /// that any real time counts as better.
    /// </summary>
    [System.Serializable]
    public class LevelDataPlayer
    {

        public bool unlocked;
        public bool justUnlocked;
        public bool finished = false;
        public float player_time = 999999;
        public int player_score;
        public int player_gems;
        [System.NonSerialized] internal LevelDescription levelInfo;
        public List<int> player_redGemsCollected = new List<int>();


   

        /// <summary>
        /// Returns true only when the value actually changes.
        /// </summary>
        internal bool setLevelFinished(bool levelIsFinished)
        {
            if (finished != levelIsFinished)
            {
                finished = levelIsFinished;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The first finish records time and gems outright. Later finishes keep only the best
        /// values: a lower time and more gems.
        /// </summary>
        internal void setScoreLevelFinish(float time, int gems, List<int> redGemsCollected)
        {
            
            bool notify = false;
            Debug.LogError("Setting End");

            Debug.LogError("Setting End TIME player:" + player_time);
            if (!finished)
            {
                this.finished = true;
              
                notify = true;
                Debug.LogError("Setting End TIME:" + setNewTime(time,true));

                setNewGem(gems,true);
                // Each pass merges the whole list, and ids already present are skipped, so the
                // outcome is the union of collected ids.
                foreach (int a in redGemsCollected) {
                    setNewRedGemCollect(redGemsCollected, true);
                }



            }
            else
            {
                // notify is still false here, so setNewTime always runs.
                notify = notify || setNewTime(time, false);
                // The call is placed before || so that setNewGem still runs when notify is already
                // true.
                notify = setNewGem(gems, false) || notify;
                foreach (int a in redGemsCollected)
                {
                    // Any non-empty red-gem list triggers a notification, even when every id was
                    // already collected.
                    notify = true;
                    setNewRedGemCollect(redGemsCollected, true);
                }
            }
            if (notify)
            {
                this.notify();
            }
            Debug.LogError("Setting End TIME player:" + player_time);
           
        }

        private void notify()
        {
            // levelInfo must have been set by the loader, because it is not serialized.
            levelInfo.notify();
        }

        /// <summary>
        /// Adds only ids that are not yet present. It returns true for any non-empty list, even
        /// when nothing new was added.
        /// </summary>
        public bool setNewRedGemCollect( List<int> gemsCollected, bool isNewValue)
        {
        
            if (gemsCollected.Count>0)
            {
                foreach (int a in gemsCollected) {
                    if (!player_redGemsCollected.Contains(a))
                        player_redGemsCollected.Add(a);
                }
                
                return true;
            }
            else
            {
                return false;
            }
        }

          public bool setNewGem(int gems, bool isNewValue)
        {
            Debug.Log("set new gems("+gems+">"+player_gems);
            // For example, with player_gems at 5, a value of 3 is rejected unless isNewValue
            // forces an overwrite.
            if (gems > player_gems ||isNewValue)
            {
                player_gems = gems;
                return true;
            }
            else
            {
                return false;
            }
        }

        public void addRedGem(List<int> redGemsCollected)
        {

            // Merges the ids as a set union and returns nothing.
            foreach (int id in redGemsCollected)
            {
                if (!player_redGemsCollected.Contains(id))
                    player_redGemsCollected.Add(id);
            }
           
          

        }

        public bool setNewTime(float time, bool isNewValue)
        {
            // A lower time is better. For example, with 40 stored, 35 replaces it and returns
            // true, while 45 returns false.
            if (time < player_time || isNewValue)
            {
                player_time = time;
                return true;
            }
            else
            {
                return false;
            }
        }

        internal void unlock()
        {
            // justUnlocked is raised only on the first move out of the locked state, and later
            // unlock calls leave it as it is.
            if (!unlocked && !justUnlocked)
            {
                justUnlocked = true;
            }
            unlocked = true;
        }

        internal void setLevelJustUnlocked(bool justUnlocked)
        {
            this.justUnlocked = justUnlocked;
            
        }
    }



    internal void notify()
    {
        // Fires only when there is at least one subscriber.
        if (OnChanged != null)
        {
            OnChanged(this);
        }
    }


    /// <summary>
    /// Returns the one-shot flag. With reset true, a second call returns false; passing false lets
    /// the caller read it without clearing it.
    /// </summary>
    public bool getFirstGemMedal(bool  reset=true)
    {


            if (firstGemMedal)
            {
                if (reset)
                {
                    firstGemMedal = false;
                }
                return true;
            }
            return false;

    }
    public bool getFirstHasRedGem(bool reset=true)
    {
        if (firstHasRedGem)
        {
            if (reset)
            {
                firstHasRedGem= false;
            }
            return true;
        }
        return false;
    }
    public bool getFirstTimeMedal(bool reset = true)
    {
        if (firstTimeMedal)
        {
            if (reset)
            {
                firstTimeMedal = false;
            }
            return true;
        }
        return false;
    }

    internal string getDebugPlayerData()
    {
        // Calls getDataPlayer, so building this debug text also loads the record.
        return ID + "  finish:" + isFinish() + " / Locked:"
            + isLocked() + "  gems:" + getDataPlayer().player_gems + "   redGem:" + getDataPlayer().player_redGemsCollected.Count+"   playerTime:"+getDataPlayer().player_time;
    }

    internal void initLoad()
    {
       
            // Always reloads from storage and replaces any cached record, unlike getDataPlayer.
            StoredInformationTyped<LevelDataPlayer> data = new StoredInformationTyped<LevelDataPlayer>();
         dataPlayer=  data.getData(getKey(), new LevelDataPlayer(), true);
         dataPlayer.levelInfo = this;
      
    }

    internal void setDataPlayer(LevelDataPlayer dataPlayer)
    {
        Debug.Log("setDataPlayer  :" + (this.dataPlayer == null));
        // Adopts the given record, links it back to this level and saves it straight away.
        this.dataPlayer = dataPlayer;
        dataPlayer.levelInfo = this;
        saveDataPlayer();
    }

    internal void setJustUnlocked(bool justUnlocked)
    {
        getDataPlayer().setLevelJustUnlocked(justUnlocked);
    }

    internal bool setFinished_LevelFinish(bool levelIsFinished)
    {
        return getDataPlayer().setLevelFinished(levelIsFinished);
    }

    internal bool setFinished_NumberGem(int gems, bool isNewValue)
    {
        // The medal state is captured before the update, so firstGemMedal becomes true only when
        // the threshold is crossed. For example, with a threshold of 10, a finished record going
        // from 8 to 10 gems sets it. A rejected update leaves the flag as it was.
        bool hasGem = playerHasMedalGem();
        bool result= getDataPlayer().setNewGem(gems, isNewValue);
        if (result)
        {
            firstGemMedal = (!hasGem && playerHasMedalGem());
        }
        Debug.Log("set number gems?"+gems+"  notify? "+result);
        return result;

    }

    internal bool setFinished_RedGemTaken(List<int> redGemsCollected, bool isNewValue)
    {
    
        if (redGemsCollected.Count>0)
        {
            getDataPlayer().addRedGem(redGemsCollected);
            // Set for any non-empty list, even when those ids were already owned.
            firstHasRedGem = true;
            return true;
        }
        return false;

    }

    internal bool setFinished_TimeLevel(float time, bool isNewValue)
    {
     
        // This follows the same crossing rule as the gem medal. For example, with timeMedal 30,
        // improving from 35 to 28 sets firstTimeMedal.
        bool hasMedal = playerHasMedalTime();
        bool result=getDataPlayer().setNewTime(time, isNewValue);
        if (result){
            firstTimeMedal = (!hasMedal && playerHasMedalTime());
        }
        return result;

    }
    internal string getReasonLocked()
    {
        // The message joins the locked text, the required count, the part-two text for the unlock
        // rule, and the player's current count. Any rule other than GemTrophy or MedalTime uses
        // the gem wording.
        if (wayToUnlock.Equals(WayToUnlock.GemTrophy))
        {
            return LocalizationManager.Get(R.level_locked) + " " + nbParamToUnlock + " " + LocalizationManager.Get(R.level_locked_part2_trophy) + " " + PlayerInformation.Instance().getNumberGemTrophy();
        }
        else if (wayToUnlock.Equals(WayToUnlock.MedalTime))
        {
            return LocalizationManager.Get(R.level_locked) + " " + nbParamToUnlock + " " + LocalizationManager.Get(R.level_locked_part2_time) + " " + PlayerInformation.Instance().getNumberMedalTime();
        }
        else
        {
            return LocalizationManager.Get(R.level_locked) + " " + nbParamToUnlock + " " + LocalizationManager.Get(R.level_locked_part2) + " " + PlayerInformation.Instance().getNumberGems();
        }

    }
}
