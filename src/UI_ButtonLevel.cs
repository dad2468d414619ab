/*
 * Drives one level button on the level map. setData refreshes the level's state, then shows one of
 * two looks. A locked button shows the count needed to unlock and a lock sprite chosen by the
 * unlock rule. An unlocked button shows its world-prefixed name, reward icons and a complete or
 * incomplete sprite. For a level flagged as just unlocked, the flag is cleared and saved, then a
 * coroutine plays the lock-to-unlock animation with an effect prefab. Subclasses override the
 * icon, hide and sprite-name methods.
 */
using System;
using System.Collections;
using Assets.Script.LevelSaving;
using UnityEngine;

public class UI_ButtonLevel : MonoBehaviour
{
    /// <summary>
    /// Shared by every button. Only an unlock effect spawned while this is true plays sound, and
    /// playUnlockAnimation turns it off, then back on 1.5 seconds after spawning its effect.
    /// </summary>
    public static bool PLAY_SOUND = true;
    public tk2dUIItem ui_item;
    public tk2dTextMesh UI_textName;
    public tk2dTextMesh UI_textNumberGemNeeded;
    public GameObject unlockEffect_prefab;
    public GameObject unlockEffectMedalTime_prefab;
    public GameObject unlockEffectGemTrophy_prefab;

    public tk2dSprite UI_icon_medal_time;
    public tk2dSprite UI_icon_medal_gem;
    public tk2dSprite UI_icon_red_gem;

    protected tk2dSprite sprite;

    public static string SPRITE_LEVEL_ICON_COMPLETE = "levelicon_complete";
    public static string SPRITE_LEVEL_ICON_LOCKED = "levelicon_locked";
    public static string SPRITE_LEVEL_ICON_LOCKED_TIME_MEDAL = "levelicon_timebonus_locked";
    public static string SPRITE_LEVEL_ICON_LOCKED_GEM_TROPHY = "levelicon_trophybonus_locked";
    public static string SPRITE_LEVEL_ICON_INCOMPLETE = "levelicon_incomplete";

    /// <summary>
    /// Set by setData. setLock, playUnlockAnimation and setIsLast read it, so they must run after
    /// setData.
    /// </summary>
    public LevelDescription data { get; set; }

    public bool isFinalLevel = false;

    public float ID;
    public GameObject wing;
    public GameObject link;

    public void Awake()
    {
        ui_item = GetComponent<tk2dUIItem>();
    }

    internal void setData(int idLevel, LevelAll levelAll, int number, UI_ButtonLevel previous = null, GameObject pathPrefab = null)
    {
        // State is refreshed first so that isLocked and isJustUnlocked below see current progress.
        levelAll.levelDescription.updateState(levelAll);

        LevelDescription levelDescription = levelAll.levelDescription;
        // sprite and data must be assigned before setLock or setUnlock runs, since both use them.
        sprite = GetComponent<tk2dSprite>();
        data = levelDescription;

        if (levelDescription.isLocked())
        {
            hideEverythings();
            setLock();
        }
        else
        {
            hideNumberGemNeeded();
            showEverythings();
            showIcons(levelDescription);
            if (levelDescription.getDataPlayer() == null)
            {

            }
            else
            {
                int world = (int)levelDescription.world;
                string levelName = levelDescription.name;

                // Example: world 2 and name race3 give "2-", then the localized text for race,
                // then "3".
                levelName = levelName.Replace("race", LocalizationManager.getInstance().getValue("race"));
                UI_textName.text = world + "-" + levelName;
                UI_textName.Commit();
            }
            if (levelDescription.isJustUnlocked())
            {
                // The flag is cleared and saved before the animation starts, so this unlock
                // animates only once even if the map is left mid-animation.
                levelDescription.setJustUnlocked(false);
                levelDescription.saveDataPlayer();
                // notDone is the inverse of finished and selects the incomplete or complete
                // sprite.
                StartCoroutine(playUnlockAnimation(!levelDescription.getDataPlayer().finished));
            }
            else
            {
                setUnlock(!levelDescription.getDataPlayer().finished);
            }
        }
    }
    public virtual void showIcons(LevelDescription level)
    {
        bool hasMedalTime = level.playerHasMedalTime();
        bool hasRedGem = level.playerHasRedGem();
        bool hasMedalGem = level.playerHasMedalGem();
        UI_icon_medal_time.gameObject.SetActive(hasMedalTime);
        UI_icon_red_gem.gameObject.SetActive(hasRedGem);
        UI_icon_medal_gem.gameObject.SetActive(hasMedalGem);
        // The wing appears only when all three rewards are owned, and nothing in this class
        // deactivates it again.
        if (hasMedalTime && hasRedGem && hasMedalGem)
        {
            showWing();
        }
    }
    public virtual void hideHicons()
    {
        UI_icon_medal_time.gameObject.SetActive(false);
        UI_icon_medal_gem.gameObject.SetActive(false);
        UI_icon_red_gem.gameObject.SetActive(false);
    }
    IEnumerator playUnlockAnimation(bool notDone)
    {
        // Timeline: the locked look shows for 0.8 s, then the unlocked sprite is set with
        // enableRenderer(false) in effect. The effect spawns and the button waits 0.5 s at zero
        // scale, grows back over 0.7 s, and the effect is removed 1.5 s after that.
        setLock();
        yield return new WaitForSeconds(0.8f);
        gameObject.enableRenderer(false);
        hideNumberGemNeeded();
        setUnlock(notDone);

        GameObject effectUnlock = null;

        if (data.wayToUnlock.Equals(WayToUnlock.MedalTime))
        {
            effectUnlock = Instantiate(unlockEffectMedalTime_prefab
                , transform.position, Quaternion.identity) as GameObject;
        }
        else if (data.wayToUnlock.Equals(WayToUnlock.GemTrophy))
        {
            effectUnlock = Instantiate(unlockEffectGemTrophy_prefab
                , transform.position, Quaternion.identity) as GameObject;
        }
        else
        {
            effectUnlock = Instantiate(unlockEffect_prefab
                    , transform.position, Quaternion.identity) as GameObject;
        }
        
        effectUnlock.audio.enabled = PLAY_SOUND;
        PLAY_SOUND = false;

        // The original scale is kept so the tween can grow the button from zero back to it.
        Vector3 scale = gameObject.transform.localScale;
        gameObject.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.5f);
        gameObject.enableRenderer(true);

        iTween.ScaleTo(gameObject, iTween.Hash("scale", scale
                                                    , "time"
                                                    , 0.7f
                                                    , "easetype", iTween.EaseType.easeOutCubic));

        yield return new WaitForSeconds(1.5f);
        Destroy(effectUnlock);
        PLAY_SOUND = true;
    }
    void hideNumberGemNeeded()
    {
        UI_textNumberGemNeeded.gameObject.SetActive(false);
    }
    protected virtual void setUnlock(bool notDone = false)
    {
        UI_textName.gameObject.SetActive(true);
        UI_textNumberGemNeeded.gameObject.SetActive(false);
        // Subclasses change these sprites by overriding the two getters, not this method.
        if (notDone)
        {
            sprite.SetSprite(getSpriteLevelIconNotDone());
        }
        else
        {
            sprite.SetSprite(getSpriteLevelIconDone());
        }
    }
    public virtual void showWing()
    {
        wing.SetActive(true);
    }
    public virtual string getSpriteLevelIconNotDone()
    {
        return SPRITE_LEVEL_ICON_INCOMPLETE;
    }
    public virtual string getSpriteLevelIconDone()
    {
        return SPRITE_LEVEL_ICON_COMPLETE;
    }
    void setLock()
    {
        UI_textName.gameObject.SetActive(false);
        UI_textNumberGemNeeded.gameObject.SetActive(true);
        UI_textNumberGemNeeded.text = data.nbParamToUnlock + string.Empty;
        UI_textNumberGemNeeded.Commit();

        // The lock sprite follows wayToUnlock: time medal, gem trophy, or the generic lock for any
        // other value.
        if (data.wayToUnlock.Equals(WayToUnlock.MedalTime))
        {
            sprite.SetSprite(SPRITE_LEVEL_ICON_LOCKED_TIME_MEDAL);
        }
        else if (data.wayToUnlock.Equals(WayToUnlock.GemTrophy))
        {
            sprite.SetSprite(SPRITE_LEVEL_ICON_LOCKED_GEM_TROPHY);
        }
        else
        {
            sprite.SetSprite(SPRITE_LEVEL_ICON_LOCKED);
        }
    }

    /// <summary>
    /// Leaves UI_textNumberGemNeeded alone; setLock, which setData calls next, shows it.
    /// </summary>
    protected virtual void hideEverythings()
    {
        UI_textName.gameObject.SetActive(false);

        UI_icon_medal_time.gameObject.SetActive(false);
        UI_icon_red_gem.gameObject.SetActive(false);
        UI_icon_medal_gem.gameObject.SetActive(false);
    }
    void showEverythings()
    {
        UI_textName.gameObject.SetActive(true);
    }

    [Obsolete]
    internal void setIsLast(bool isLast = true)
    {
        this.isFinalLevel = isLast;
        if (!isLast)
        {
            return;
        }

        // Reached only for a final level. It needs data and sprite from setData and picks the
        // sprite by numeric id instead of by name.
        if (data.isLocked())
        {
            sprite.SetSprite(17);
        }
        else
        {
            sprite.SetSprite(6);
        }
    }
    /// <summary>
    /// Rebuilds a path link from currentButton to previous: clears the vertices, adds the two
    /// button positions in that order, regenerates the terrain and renames the link after
    /// currentButton. A null link does nothing, and any exception, such as a missing component or a
    /// null previous, is logged and swallowed.
    /// </summary>
    public static void setPathButton(UI_ButtonLevel currentButton, GameObject link,
        UI_ButtonLevel previous)
    {
        if (link == null)
            return;
        try
        {
            Ferr2D_Path path = link.GetComponent<Ferr2D_Path>();
            Ferr2DT_PathTerrain terrain = link.GetComponent<Ferr2DT_PathTerrain>();

            path.pathVerts.Clear();
            Debug.Log(currentButton.gameObject + "  " + previous.gameObject);
            path.pathVerts.Add(currentButton.gameObject.transform.position);
            path.pathVerts.Add(previous.gameObject.transform.position);
            terrain.RecreatePath();
            link.name = "link_" + currentButton.gameObject.name;
        }
        catch (Exception e)
        {
            Debug.Log("set path button failed: " + e);
        }
    }
}
