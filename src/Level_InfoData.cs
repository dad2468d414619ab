/*
 * Pairs a level's fixed description with player progress stored under "level_<ID>", in a form
 * where the red gem is a single yes/no value and unlocking depends only on the player's total
 * gems. Progress is loaded lazily by getDataPlayer, loaded once by initLoad, or created empty by
 * initDefault. The class-level setScoreLevelFinish wraps the record's update and sets the one-shot
 * medal flags by comparing the state before and after. The getFirst* methods read those flags and
 * by default clear them.
 */
using System;
using UnityEngine;
using Assets.Script.LevelSaving;

[Serializable]
public class Level_InfoData
{

    public int ID;
    public WorldType world;

    public float timeMedal;

    public string name;

    public int nbGemsMedal = 0;

    public int nbGemsRed;

    public int nbGemToUnlock;

    protected LevelDataPlayer dataPlayer;

    protected bool firstTimeMedal;
    protected bool firstGemMedal;
    protected bool firstHasRedGem;


    public Level_InfoData(int ID )
    {

        this.ID = ID;
        this.name = string.Empty;
        this.nbGemsMedal = 0;
        this.timeMedal = 0;
    
        dataPlayer = null;
    }
    public event System.Action<Level_InfoData> OnChanged;

    /// <summary>
    /// On first use this reads the stored record with a fresh default. It then sets the
    /// non-serialized back-link that notify needs.
    /// </summary>
    public LevelDataPlayer getDataPlayer()
    {
        if (dataPlayer == null)
        {

            StoredInformationTyped<LevelDataPlayer> data = new StoredInformationTyped<LevelDataPlayer>();
            dataPlayer = data.getData(getKey(), new LevelDataPlayer(), true);
            dataPlayer.levelInfo = this;
            return dataPlayer;
          
        }
        else
        {
            return dataPlayer;
        }
       
    }

    /// <summary>
    /// Creates an empty record without reading or writing storage.
    /// </summary>
    internal void initDefault()
    {
        dataPlayer = new LevelDataPlayer();
        dataPlayer.levelInfo = this;
    }

    internal bool playerHasMedalTime()
    {
        // player_time starts at 999999, and the finished check stops unplayed records from
        // qualifying. For example, with timeMedal 30, a time of 30 qualifies.
        return (dataPlayer!=null && dataPlayer.finished && dataPlayer.player_time <= timeMedal);
    }
    internal bool playerHasMedalGem()
    {
        return ( dataPlayer !=null && dataPlayer.finished && (dataPlayer.player_gems >= nbGemsMedal));
    }
    internal bool playerHasRedGem()
    {
        // A red gem counts only on a finished record.
        return (dataPlayer != null && dataPlayer.finished && dataPlayer.player_redGemsCollected );
    }

    /// <summary>
    /// A record that was never loaded counts as locked.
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
    /// Unlike getDataPlayer, this does not load on demand. dataPlayer must already be set by
    /// initLoad, initDefault or getDataPlayer.
    /// </summary>
    internal void unlock()
    {
        dataPlayer.unlock();
    }

    internal bool isFinish(){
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
        // For example, ID 3 gives "level_3".
        return "level_"+ID;
    }

    public void saveDataPlayer()
    {
        StoredInformationTyped<LevelDataPlayer> data = new StoredInformationTyped<LevelDataPlayer>();
        // Writes whatever record is cached. Changes are not persisted until this is called.
        data.setData(getKey(), dataPlayer);
    }

    internal void clean()
    {
        // Drops the cached record, so the next load reads storage again and unsaved changes are
        // lost.
        dataPlayer = null;
    }

    internal void updateState()
    {
        // For example, with nbGemToUnlock at 20 and a player total of 20, the level unlocks. A
        // threshold of 0 always unlocks.
        if (nbGemToUnlock <= PlayerInformation.Instance().getNumberGems())
        {
            unlock();
        }
    }

    /// <summary>
    /// The player's progress for one level. player_time starts at 999999 so the first real time
    /// always counts as better.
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
        [NonSerialized] internal Level_InfoData levelInfo;
        public bool player_redGemsCollected;


   

        /// <summary>
        /// Returns true only when the finished state actually changes.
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

        internal void setScoreLevelFinish(float time, int gems, bool redGemsCollected)
        {
            
            bool notify = false;
            Debug.LogError("Setting End");

            Debug.LogError("Setting End TIME player:" + player_time);
            // The first finish forces the time, gems and red-gem value. Later finishes keep only
            // improvements.
            if (!finished)
            {
                this.finished = true;
              
                notify = true;
                Debug.LogError("Setting End TIME:" + setNewTime(time,true));

                setNewGem(gems,true);
                setNewRedGemCollect(redGemsCollected, true);



            }
            else
            {
                notify = notify || setNewTime(time, false);
                // The call comes before || so that it still runs when notify is already true.
                notify = setNewGem(gems, false) || notify;
                // Notifies only when a true red-gem value is passed in.
                notify = setNewRedGemCollect(redGemsCollected, false) || notify;
            }
            if (notify)
            {
                this.notify();
            }
            Debug.LogError("Setting End TIME player:" + player_time);
           
        }

        private void notify()
        {
            // levelInfo must already be set because it is not serialized.
            levelInfo.notify();
        }

        public bool setNewRedGemCollect( bool redGemsCollected, bool isNewValue)
        {
            // Only true is stored, so once set, this method never clears it.
            if (redGemsCollected)
            {
                this.player_redGemsCollected = redGemsCollected;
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
            // For example, with 5 stored, 3 is rejected unless isNewValue forces it.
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

        public bool setNewTime(float time, bool isNewValue)
        {
            // For example, with 40 stored, 35 is kept and 45 is rejected.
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
            // justUnlocked is raised only on the first move from locked to unlocked.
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
        // Fires only when someone has subscribed.
        if (OnChanged != null)
        {
            OnChanged(this);
        }
    }


    /// <summary>
    /// Returns the one-shot flag and, with reset true, clears it so a second call returns false.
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

    /// <summary>
    /// The medal states are captured before the update and compared after it. For example, with
    /// nbGemsMedal 10, going from an unfinished record to finishing with 12 gems sets
    /// firstGemMedal. A later finish with 15 gems clears it again because the medal was already
    /// held.
    /// </summary>
    internal void setScoreLevelFinish(float time, int gems, bool redGemsCollected)
    {
        bool hadMedalGem = playerHasMedalGem();
        bool hadMedalTime = playerHasMedalTime();
        bool hadRedGem = playerHasRedGem();
        getDataPlayer().setScoreLevelFinish(time, gems, redGemsCollected);

        firstGemMedal = (!hadMedalGem && playerHasMedalGem());
        firstTimeMedal = (!hadMedalTime && playerHasMedalTime());
        firstHasRedGem = (!hadRedGem && playerHasRedGem());
    }

    internal string getDebugPlayerData()
    {
        // Calls getDataPlayer, so the record is loaded as a side effect.
        return ID + "  finish:" + isFinish() + " / Locked:"
            + isLocked() + "  gems:" + getDataPlayer().player_gems + "   redGem:" + getDataPlayer().player_redGemsCollected+"   playerTime:"+getDataPlayer().player_time;
    }

    internal void initLoad()
    {
        // Loads only when nothing is cached, so a record from initDefault or setDataPlayer is
        // kept.
        if (dataPlayer == null)
        {
            StoredInformationTyped<LevelDataPlayer> data = new StoredInformationTyped<LevelDataPlayer>();
            dataPlayer=  data.getData(getKey(), new LevelDataPlayer(), true);
            dataPlayer.levelInfo = this;
        }
    }

    internal void setDataPlayer(LevelDataPlayer dataPlayer)
    {
        // Adopts the record, sets its back-link and saves it straight away.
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
        // This thin pass-through, like the other setFinished_* methods here, does not update the
        // first* flags; only setScoreLevelFinish does.
        bool result= getDataPlayer().setNewGem(gems, isNewValue);
        Debug.Log("set number gems?"+gems+"  notify? "+result);
        return result;

    }

    internal bool setFinished_RedGemTaken(bool redGemsCollected, bool isNewValue)
    {
        return  getDataPlayer().setNewRedGemCollect(redGemsCollected, isNewValue);

    }

    internal bool setFinished_TimeLevel(float time, bool isNewValue)
    {
        return getDataPlayer().setNewTime(time, isNewValue);

    }

    internal string getReasonLocked()
    {
        // The message reports the gem threshold and the player's current gem total.
        return "Oh...This level is locked  \n you need " + nbGemToUnlock + " gems to unlock it \n and you have " + PlayerInformation.Instance().getNumberGems() ;
    }
}
