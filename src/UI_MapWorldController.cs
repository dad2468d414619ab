/*
 * Runs the level-selection map: on Start it rewires the Go and Close buttons, binds each level of
 * every map path to its button, greys the path segments of locked levels, and scrolls to and marks
 * the level the game asked to show. Clicking a level button stores the level and button, fills the
 * bottom panel through Info_PanelBottom.setData, spawns a selection particle, dims the map behind
 * a mask and tweens the panel and Go button in. Closing reverses this. Go loads the stored level's
 * ID. The panel's hidden flag is shared state: while it is false, further level clicks are
 * ignored.
 */
using Assets.Script.LevelSaving;
using System;
using UnityEngine;

public class UI_MapWorldController : MonoBehaviour
{
    public UI_MapScroll map;
    public tk2dUIManager manager;
    public GameObject window;

    protected int numberLevel;
    /// <summary>
    /// Makes init run only once, so handlers and button bindings are never added twice.
    /// </summary>
    public bool alreadyInit = false;

    /// <summary>
    /// Set only by a level click; launchLevel does nothing while it is null.
    /// </summary>
    public UI_ButtonLevel currentButton;
    public GameObject effectLevelSelectedPrefab;
    public UI_Mask layer;

    public Info_PanelBottom info_panelBottom;
    public GameObject buttonGo;
    public GameObject buttonClose;

    public GameObject particuleButton;
    /// <summary>
    /// Lets showInfo and hideInfo skip their tweens when the panel is already in the requested
    /// state.
    /// </summary>
    public bool infoShowned { get; set; }
    public LevelDescription currentLevel { get; set; }
    /// <summary>
    /// The panel's show and hide positions are captured once, from wherever the panel sits on the
    /// first call.
    /// </summary>
    public bool positionPanelInit = false;
    public float timeBottomToShow;

    public GameObject notification_shop_characterUnlocked;

    /// <summary>
    /// Button of the level whose id matches Game's idLevelToShowOnMAp; it is set during
    /// initPathLevels and read right afterwards in init.
    /// </summary>
    public UI_ButtonLevel buttonToPane { get; set; }

    [Serializable]
    public class UI_GemCounter
    {
        public tk2dTextMesh text_numberGem;
        public tk2dTextMesh text_numberRedGem;

        /// <summary>
        /// Each text is committed after it is written, because tk2d text meshes rebuild only on
        /// Commit.
        /// </summary>
        internal void init(int nbGem, int nbRedGem)
        {
            text_numberGem.text = "" + nbGem;
            text_numberRedGem.text = "" + nbRedGem;

            text_numberGem.Commit();
            text_numberRedGem.Commit();
    
        }
    }
    [Serializable]
    public class Info_PanelBottom
    {
        public tk2dTextMesh textInfoLocked;

        public tk2dTextMesh textTime;
        public tk2dTextMesh textGems;
        public tk2dTextMesh textTimeMedal;
        public tk2dTextMesh textNameLevel;

        public GameObject gameObject;
        public GameObject icon_redGem;
        public GameObject icon_medalTime;
        public GameObject icon_medalGem;

        /// <summary>
        /// The show position is the panel's localPosition at the first initPanelPosition call, and
        /// the hide position is 15 units higher on y. For example, a panel at (0,-10,0) hides at
        /// (0,5,0).
        /// </summary>
        public Vector3 positionPanelShowBottom;
        public Vector3 positionPanelHideBottom;

        /// <summary>
        /// False from the start of the slide-in until an animated hide begins; buttonLevelClicked
        /// ignores clicks unless it is true.
        /// </summary>
        public bool hidden = true;

        public void show(GameObject icon, bool show)
        {
            icon.SetActive(show);
        }

        internal void setData(LevelDescription dataLevel, bool isRace)
        {
            if (dataLevel == null)
                Debug.LogError("Level controller DATALEVEL");

            // With no player record, placeholder texts are shown and the icons and the best-time
            // text are hidden.
            if (dataLevel.getDataPlayer() == null)
            {
                this.textNameLevel.text = "NO NAME LEVEL";
                this.textGems.text = "--/--";
                this.textTime.text = "--:--:--";
                this.textTimeMedal.text = "--:--:--";

                this.show(this.icon_redGem, false);
                this.show(this.icon_medalTime, false);
                this.show(this.icon_medalGem, false);
                this.show(this.textTime.gameObject, false);
            }
            else
            {
                this.textNameLevel.text = "" + dataLevel.getName();
                // A finished level shows the best gems over the gem-medal target, plus the best
                // time and the medal time, both formatted by floatToTime.
                if (dataLevel.getDataPlayer().finished)
                {
                    this.textGems.text = "" + dataLevel.getDataPlayer().player_gems + "/" + dataLevel.nbGemsMedal;
                    this.textTime.text = Assets.Script.Utils.Tools.floatToTime(dataLevel.getDataPlayer().player_time);
                    this.textTimeMedal.text = Assets.Script.Utils.Tools.floatToTime(dataLevel.timeMedal);

                    this.hideShowInformation(true);
                    this.show(this.textTimeMedal.gameObject, true);
                    this.show(this.textTime.gameObject, true);
                }else if(dataLevel.isLocked())
                {
                    // A locked, unfinished level swaps the stats texts for the lock reason.
                    this.hideShowInformation(false);
                    this.textInfoLocked.text = dataLevel.getReasonLocked();
                    this.textInfoLocked.Commit();
                    this.show(this.textTimeMedal.gameObject, false);
                    this.show(this.textTime.gameObject, false);
                }
                else
                {
                    this.hideShowInformation(true);
                    this.textGems.text = "--/" + dataLevel.nbGemsMedal;
                    this.textTime.text = "--:--:--";
                    this.textTimeMedal.text = Assets.Script.Utils.Tools.floatToTime(dataLevel.timeMedal);
                    this.show(this.textTimeMedal.gameObject, true);
                    this.show(this.textTime.gameObject, true);
                    this.textTimeMedal.gameObject.SetActive(!isRace);
                }
                // Whenever player data exists, the red gem icon follows the player's red gem
                // state, even on locked levels.
                this.show(this.icon_redGem, dataLevel.playerHasRedGem());
                // Race levels reuse both medal icons as red gem icons and show them for red gems 1
                // and 2 instead of the time and gem medals.
                if (isRace)
                {
                    this.icon_medalTime.GetComponent<tk2dSprite>().SetSprite("UI_redgem");
                    this.icon_medalGem.GetComponent<tk2dSprite>().SetSprite("UI_redgem");
                    this.show(this.icon_medalTime, dataLevel.playerHasRedGem(1));
                    this.show(this.icon_medalGem, dataLevel.playerHasRedGem(2));
                }
                else
                {
                    this.icon_medalTime.GetComponent<tk2dSprite>().SetSprite("UI_timemedalpedestal");
                    this.icon_medalGem.GetComponent<tk2dSprite>().SetSprite("UI_gemrophypedestal");
                    this.show(this.icon_medalTime, dataLevel.playerHasMedalTime());
                    this.show(this.icon_medalGem, dataLevel.playerHasMedalGem());
                }

            }
            // The texts are committed on every path so that tk2d rebuilds their meshes.
            this.textNameLevel.Commit();
            this.textGems.Commit();
            this.textTime.Commit();
            this.textTimeMedal.Commit();
        }

        /// <summary>
        /// True shows the gem and time texts and hides the lock reason, and false does the reverse.
        /// </summary>
        private void hideShowInformation(bool showInfoUnlocked)
        {
            this.textInfoLocked.gameObject.SetActive(!showInfoUnlocked);
            this.textGems.gameObject.SetActive(showInfoUnlocked);
            this.textTime.gameObject.SetActive(showInfoUnlocked);
            this.textTimeMedal.gameObject.SetActive(showInfoUnlocked);

        }
    }


    // Use this for initialization
    void Start()
    {
        // Resets the time scale to 1 so the map's tweens and particles run at normal speed.
        UI_ButtonLevel.PLAY_SOUND = true;
        Time.timeScale = 1;
        init();

        // Runs after init, so the shop notification appears over a map that is already built.
        CheckShowNotifications();
    }

  
    void OnDestroy()
    {
        // Detaching the handlers is wrapped, so a missing component only logs an error and does
        // not break destruction.
        try
        {
            buttonGo.GetComponent<tk2dUIItem>().OnClick -= launchLevel;
            buttonClose.GetComponent<tk2dUIItem>().OnClick -= hideWindow;
        }
        catch (Exception ex)
        {
            Debug.LogError("[Error]cleaning Map World Controller:" + ex);
        }
       
    }
    /// <summary>
    /// Order matters here: initContent sets buttonToPane before the block that uses it, and the
    /// final hideInfo(true) snaps the panel and Go button away without tweening before the map is
    /// shown.
    /// </summary>
    internal void init()
    {
        if (alreadyInit)
            return;

        alreadyInit = true;

        if (manager != null && manager.UICamera == null)
            manager.UICamera = Camera.main;

        map.show();

        // Removing the handler before adding it keeps exactly one subscription.
        buttonGo.GetComponent<tk2dUIItem>().OnClick -= launchLevel;
        buttonGo.GetComponent<tk2dUIItem>().OnClick += launchLevel;

        buttonClose.GetComponent<tk2dUIItem>().OnClick -= hideWindow;
        buttonClose.GetComponent<tk2dUIItem>().OnClick += hideWindow;

        CameraExtender.setCorner(Camera.main, buttonGo, 0.1f, 0.85f);

        initContent();

        // Scrolls the map to the requested level and attaches the selection particle to its button
        // so the particle moves with it.
        if (buttonToPane != null)
        {
            map.setPositionBegin(buttonToPane.transform.position.toVector2());
            if (particuleButton != null)
                Destroy(particuleButton);

            particuleButton = (GameObject)Instantiate(effectLevelSelectedPrefab, buttonToPane.transform.position, Quaternion.identity);
            particuleButton.transform.parent = buttonToPane.transform;
            particuleButton.GetComponent<ParticleSystem>().Play();
        }
        hideInfo(true);
        show();
    }

    private void launchLevel()
    {

        // Loads by currentLevel.ID. A click sets currentLevel together with currentButton, so this
        // check also covers it.
        if (currentButton != null)
        {
            int indexLevel = currentLevel.ID;

            Game.getInstance().loadLevel(indexLevel);
        }

    }

    private void mapClicked(tk2dUIItem obj)
    {
        hideInfo(false);
    }


    public void show()
    {

        gameObject.SetActive(true);
        map.gameObject.SetActive(true);


    }

    /// <summary>
    /// Colours the Ferr2D path linked to the button: grey if the level is locked, white otherwise.
    /// </summary>
    private void setPathButton(UI_ButtonLevel currentButton, UI_ButtonLevel previous, LevelAll level)
    {
        if (currentButton.link == null)
        {
            Debug.LogWarning("Set Path Button: No link");
            return;
        }

        Color colorPath = (level.levelDescription.isLocked() ? Color.grey : Color.white);

        var t = currentButton.link.GetComponent<Ferr2DT_PathTerrain>();
        t.vertexColor = colorPath;
        
        Material mat = t.TerrainMaterial;

        t.ForceMaterial(mat, true, true);
    }

    /// <summary>
    /// Uses two passes. The first binds the buttons and registers them by level id. The second
    /// colours the paths, which needs every button registered because a previous level may belong
    /// to another path.
    /// </summary>
    public void initPathLevels()
    {
        int idLevelSelected = Game.getInstance().idLevelToShowOnMAp;

        foreach (UI_MapScroll.PathButtons pathButtons in map.paths)
        {
            Debug.Log("Path:" + pathButtons.path.name);
            Debug.Log("Number of Levels:" + pathButtons.path.levels.Count);

            // The i-th level is bound to the i-th button. i advances only after setData succeeds,
            // so the logged index is the failing one.
            int i = 0;
            foreach (LevelAll level in pathButtons.path.levels)
            {
                try
                {
                    
                    UI_ButtonLevel buttonCurrent = pathButtons.buttons[i];
                    // Unlocking happens before setData so the button shows the unlocked state.
                    if (GameData.Instance.UNLOCK_ALL)
                        level.levelDescription.unlock();


                    UI_ButtonLevel previous = null;

                    buttonCurrent.setData(level.id, level, i, previous, map.path);
                    i++;

                    // If several paths contain the selected id, the last one bound wins.
                    if (level.id == idLevelSelected)
                    {
                        buttonToPane = buttonCurrent;
                    }

                    // buttonCurrent is declared inside the loop, so each closure captures its own
                    // button.
                    buttonCurrent.ui_item.OnClickUIItem += (tk2dUIItem sender) =>
                    {
                       
                        buttonLevelClicked(sender, buttonCurrent);
                    };

                    map.saveLevelButton(level.id, buttonCurrent);
                }
                catch (Exception e)
                {
                    Debug.LogError("FAIL:" + e + "    " + i);
                    // A failure, for example a path with 5 levels but 3 buttons failing at index
                    // 3, stops only this path. The remaining paths are still bound.
                    break;
                }
               
            }
        }

        foreach (UI_MapScroll.PathButtons pathButtons in map.paths)
        {

            foreach (LevelAll level in pathButtons.path.levels)
            {

                UI_ButtonLevel currButton = map.getLevelButton(level.id);
                UI_ButtonLevel prevButton = map.getLevelButton(level.idPreviousLevel);

                // Levels whose previous level has no registered button keep the path's existing
                // colour.
                if (currButton != null && prevButton != null)
                {
                    setPathButton(currButton, prevButton, level);
                }

            }
        }
    }

    private void buttonLevelClicked(tk2dUIItem obj, UI_ButtonLevel button)
    {
        // Ignores clicks while the panel is shown or sliding in.
        if (!info_panelBottom.hidden)
            return;


        LevelDescription data = button.data;


        currentLevel = data;
        currentButton = button;

        if (particuleButton != null)
            Destroy(particuleButton);

        // Race levels are recognised only by their button type.
        bool isRace = button is UI_ButtonLevelRace;

        info_panelBottom.setData(data, isRace);
        showInfo();



        particuleButton = (GameObject)Instantiate(effectLevelSelectedPrefab, currentButton.transform.position, Quaternion.identity);
        particuleButton.transform.parent = button.transform;
        particuleButton.GetComponent<ParticleSystem>().Play();


        // Locked levels get no Go button, so launchLevel cannot be reached for them from here.
        buttonGo.SetActive(!data.isLocked());

        map.setCameraPosition(button.transform.position, true);
        // Any failure in playing the click sound, such as a missing audio source, is swallowed and
        // does not abort the click.
        try
        {
            audio.Play();
        }
        catch (Exception)
        {

        }
    }

    private void initContent()
    {
        // Without GameData no buttons are bound, so buttonToPane stays unset.
        if (GameData.Instance == null)
        {
            Debug.LogError("[UI_MapLevelController]NO GAME DATA");
            return;
        }

        initPathLevels();
    }


    public void hideInfo(bool hideDirect = false)
    {
        // The map buttons and the mask are restored even when the early return below skips the
        // tweens. With hideDirect, the panel and Go button snap away regardless of infoShowned.
        map.enableButtons(true);

        layer.hideLayer();
        if (!infoShowned && !hideDirect)
            return;
        infoShowned = false;
        hidePanelBottom(hideDirect);
        hideButtonGo(hideDirect);
    }

    public void showInfo()
    {


        // The map buttons are disabled before the idempotence check, so a second showInfo still
        // blocks the map.
        map.enableButtons(false);
        layer.showLayer();
        if (infoShowned)
            return;

        infoShowned = true;
        showPanelBottom();
        showButtonGo();
    }

    public void initPanelPosition()
    {
        // The first call must happen while the panel is at its shown position. init ensures this,
        // because hideInfo(true) reaches here before the panel is moved.
        if (positionPanelInit)
            return;

        positionPanelInit = true;
        info_panelBottom.positionPanelShowBottom = info_panelBottom.gameObject.transform.localPosition;
        info_panelBottom.positionPanelHideBottom = info_panelBottom.gameObject.transform.localPosition + new Vector3(0, 15f);
    }

    public void hideButtonGo(bool direct = false)
    {
        // A direct hide collapses the Go button to zero scale at once, and an animated hide
        // bounces it down over one second.
        if (direct)
        {
            buttonGo.transform.localScale = new Vector3(0, 0, 0);
            return;
        }
        iTween.ScaleTo(buttonGo,
                        iTween.Hash("scale", new Vector3(0, 0, 0),
            "time", 1f,
                                        "easetype", iTween.EaseType.easeOutBounce));


    }
    public void showButtonGo()
    {
        iTween.ScaleTo(buttonGo,
                      iTween.Hash("scale", new Vector3(1f, 1f, 1f),
                                      "time", 1f,
                                                  "easetype", iTween.EaseType.easeOutBounce));
    }
    public void showPanelBottom()
    {
        initPanelPosition();
        // hidden is cleared before the tween starts, so clicks are blocked for the whole slide-in.
        info_panelBottom.hidden = false;
        iTween.MoveTo(info_panelBottom.gameObject,
                        iTween.Hash("time", timeBottomToShow,
                        "position", info_panelBottom.positionPanelShowBottom,
                                        "islocal", true,
                                        "easetype", iTween.EaseType.easeInOutQuad)
                                        );
    }

    public void hideWindow()
    {
        hideInfo(false);
    }

    public void hidePanelBottom(bool direct = false)
    {
        initPanelPosition();
        // A direct hide only moves the panel and leaves hidden unchanged. An animated hide sets
        // hidden to true as the 0.3-second slide begins.
        if (direct)
        {
            info_panelBottom.gameObject.transform.localPosition = info_panelBottom.positionPanelHideBottom;
        }
        else
        {
            info_panelBottom.hidden = true;
            iTween.MoveTo(info_panelBottom.gameObject,
                           iTween.Hash("time", 0.3,
                           "position", info_panelBottom.positionPanelHideBottom,
                                           "easeType", "easeInOutQuad",
                                           "islocal", true)

                                           );
        }

    }
    internal void hide()
    {
        gameObject.SetActive(false);
    }

    public void CheckShowNotifications()
    {
        try
        {
            // Any difference between the saved and current counts of unlocked characters shows the
            // notification. Exceptions are swallowed so Start can still finish.
            if (ShopManager.GetNumberOfUnlockedCharacterSaved()
            != ShopManager.GetNumberOfUnlockedCharacter())
            {
                ShowNotification();
            }
        }
        catch (Exception) { };
    }

    public void ShowNotification()
    {
        // The object is activated before its animation plays, since an inactive object does not
        // animate.
        notification_shop_characterUnlocked.SetActive(true);
        notification_shop_characterUnlocked.animation.Play();
    }
}
