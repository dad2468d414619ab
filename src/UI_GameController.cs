using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Assets.Script.LevelSaving;
using Assets.Script.Utils;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class UI_GameController : MonoBehaviour
{
    #region inspector

    #region gui
    public bool hideAtStart;

    public GameObject containerTopleft;
    public GameObject window;
    public GameObject effect_gem;
    public UI_Mask layer;
    public GameObject ready;

    public GUI_InGame UI_InGame;
    public GUI_InPause UI_InPause;
    public GUI_End UI_End;
    #endregion
    #endregion

    #region properties

    public class GUI_window
    {
        public GameObject window;

        public virtual void show()
        {
            window.SetActive(true);
        }

        internal virtual void hide()
        {

            window.SetActive(false);
        }
    }

    [System.Serializable]
    public class GUI_InGame : GUI_window
    {
        public tk2dTextMesh textGems;
        public tk2dTextMesh textTime;
        public tk2dTextMesh textTimeLevel;
        public tk2dSprite redGem;
        public tk2dUIItem button_pause;
        public tk2dUIItem button_jump;
        public GameObject button_jump_container;

        public override void show()
        {
            try
            {
                int id = Level.getInstance().infoLevel.ID;
                textTimeLevel.text = Tools.floatToTime(GameData.Instance.getLevelInfo(id).timeMedal);
                textTimeLevel.Commit();
            }
            catch (Exception e)
            {
            }
            
            base.show();
        }
    }

    [System.Serializable]
    public class GUI_InPause : GUI_window
    {
        public GameObject parent;
        public tk2dUIItem button_resume;
        public tk2dUIItem button_restart;
        public tk2dUIItem button_menu;
        public tk2dUIItem button_sound;
        public tk2dUIItem button_music;

        protected Vector3 hidePosition;
        protected Vector3 showPosition;

        public override void show()
        {
            base.show();
            window.SetActive(true);
            window.transform.localPosition = hidePosition;
            iTween.MoveTo(window, iTween.Hash(new object[] { "time", 0.3f, 
                                                                 "position", showPosition, 
                                                                 "easeType", "easeInOutQuad", 
                                                                 "ignoretimescale", true,
                                                                 "islocal", true}));
            button_music.GetComponent<tk2dSprite>().SetSprite(MusicManager.getInstance().getMusicIsOn()?"UI_mapmusic_mute":"UI_mapmusic");
            button_sound.GetComponent<tk2dSprite>().SetSprite(MusicManager.getInstance().getSoundIsOn() ? "UI_map_soundbutton" : "UI_map_soundbuttonmute");
        }

        internal override void hide()
        {
            iTween.Stop(window);
            iTween.MoveTo(window, iTween.Hash(new object[] { "time", 0.4f, 
                                                                 "position", hidePosition, 
                                                                 "easeType", "easeInOutQuad",
                                                            "ignoretimescale", true,
                                                                 "islocal", true, 
                                                                 "oncompletetarget", parent, 
                                                                 "oncomplete", "HidePause" }));
        }

        public void init()
        {
            showPosition = window.transform.localPosition;
            hidePosition = showPosition + new Vector3(0, 7, 0);
            
        }
    }

    [System.Serializable]
    public class GUI_End : GUI_window
    {
        public UI_GameController parent;

        public GameObject background_top;
        public GameObject background_center;
        public GameObject background_bottom;

        public tk2dTextMesh textGems;
        public tk2dTextMesh textTime;
        public tk2dTextMesh text_TimeNeeded;
        public tk2dSprite iconMedalTime;
        public tk2dSprite iconMedalGem;
        public tk2dSprite iconHasRedGem;
        public tk2dSprite iconHasRedGem2;
        public tk2dSprite iconHasRedGem3;
        public tk2dTextMesh textNameLevel;
        public tk2dUIItem button_restart;
        public tk2dUIItem button_menu;
        public tk2dUIItem button_next;

        public GameObject button_rightContainer;

        public GameObject effectMedalPopup;
        public GameObject effectRedGemPopup;

        public int numberGem { get; set; }
        public bool showMedalTime {get; set;}
        public bool showMedalGems {get; set;}
        public bool showRedGem {get; set;}
        public bool showMedalTimeFirstTime {get; set;}
        public bool showMedalGemsFirstTime {get; set;}
        public bool showRedGemFirstTime {get; set;}

        public bool hadSecondGem = false;
        public bool hasThirdGem = false;
        public bool isRace = false;

        public int numberGemNeeded { get; set; }
        public float time { get; set; }//in sec
        public float timeMedal { get; set; }
        public string nameLevel { get; set; }
        protected Vector3[] positionGemPath;

        public AudioClip sound_clipTrophyPopup;

        private bool localRedGemPosInit = false;
        private Vector3 localRedGemPos;

        [System.Serializable]
        public class AnimationGem
        {
            public Transform positionBegin;
            public Transform positionEnd;
            public iTween.EaseType tweenType;
            public GameObject prefabGem;            
        }

        public AnimationGem animationGem;
        public AudioSource sourceForGemCounting;

        public List<GameObject> toDelete = new List<GameObject>();

        public void setOtherInformation(bool isRace, bool hadSecondGem, bool hadThirdGem)
        {
            this.isRace = isRace;
            this.hasThirdGem = hadThirdGem;
            this.hadSecondGem = hadSecondGem; 
        }

        public void setInformation(string nameLevel, int numberGem, int numberGemNeeded, float time, float timeMedal, bool showMedalTime, bool showMedalGems, bool showRedGem,
            bool showMedalTimeFirstTime, bool showMedalGemsFirstTime, bool showRedGemFirstTime)
        {
            this.numberGem = numberGem;
            this.numberGemNeeded = numberGemNeeded;
            this.time = time;
            this.timeMedal = timeMedal;
            this.nameLevel = nameLevel;
            this.showMedalTime = showMedalTime;
            this.showMedalGems = showMedalGems;
            this.showRedGem = showRedGem;
            this.showMedalTimeFirstTime = showMedalTimeFirstTime;
            this.showMedalGemsFirstTime = showMedalGemsFirstTime;
            this.showRedGemFirstTime = showRedGemFirstTime;


        }

        public void StopShow()
        {
            List<GameObject> lst = new List<GameObject>();
            lst.Add(background_bottom);
            lst.Add(background_top);
            lst.Add(background_center);
            lst.Add(iconHasRedGem.gameObject);
            lst.Add(parent.gameObject);
            lst.Add(iconHasRedGem.gameObject);
            lst.Add(iconHasRedGem2.gameObject);
            lst.Add(iconHasRedGem3.gameObject);
            lst.Add(iconMedalTime.gameObject);
            lst.Add(iconMedalGem.gameObject);

            int size = lst.Count;

            for (int i = 0; i < size; i++)
            {
                try
                {
                    if (lst[i] != null)
                    {
                        iTween.Stop(lst[i]);
                    }
                }
                catch (Exception e)
                {
                }
            }

            size = toDelete.Count;

            for (int i = 0; i < size; i++)
            {
                try
                {
                    if (toDelete[i] != null)
                    {
                        Destroy(toDelete[i]);
                    }
                }
                catch (Exception e)
                {
                }
            }
            toDelete.Clear();
        }

        public IEnumerator coroutineShow()
        {

            Vector3 bottomPosition = background_bottom.transform.localPosition;
            iTween.MoveFrom(background_bottom, iTween.Hash(new object[] { "time", 0.8f, "position", bottomPosition + new Vector3(0, -10), "isLocal", true, "easetype", iTween.EaseType.easeOutCubic }));

            Vector3 topPosition = background_top.transform.localPosition;
            iTween.MoveFrom(background_top, iTween.Hash(new object[] { "time", 0.8f, "position", topPosition + new Vector3(0, 6), "isLocal", true, "easetype", iTween.EaseType.easeOutCubic }));

            Vector3 goalScale = background_center.transform.localScale;
            background_center.transform.localScale = new Vector3();
            iTween.ScaleTo(background_center, iTween.Hash(new object[] { "time", 0.8f, "scale", goalScale, "easetype", iTween.EaseType.easeOutCubic }));

            if (numberGemNeeded < 1)
            {
                textGems.text = string.Empty;
                textGems.Commit();
            }
            else
            {
                textGems.text = "0/" + numberGemNeeded;
            }

            textTime.text = Tools.floatToTime(time);
            if (timeMedal == 0f)
            {
                text_TimeNeeded.gameObject.SetActive(false);
            }
            else
            {
                text_TimeNeeded.gameObject.SetActive(true);
                text_TimeNeeded.text = Tools.floatToTime(timeMedal);
            }

            text_TimeNeeded.gameObject.SetActive(!isRace && timeMedal != 0f);
            text_TimeNeeded.Commit();
            textTime.Commit();

            textNameLevel.text = this.nameLevel;
            textNameLevel.Commit();

            yield return new WaitForSeconds(1f);

            if (showRedGem)
            {

                iconHasRedGem.gameObject.SetActive(true);

                if (!localRedGemPosInit)
                {
                    localRedGemPosInit = true;
                    localRedGemPos = iconHasRedGem.gameObject.transform.localPosition;
                }

                iconHasRedGem.gameObject.transform.localPosition = localRedGemPos;

                iTween.MoveFrom(iconHasRedGem.gameObject, iTween.Hash(new object[] { "time", 0.7f, "position", iconHasRedGem.transform.localPosition + new Vector3(0, 10, -3), "easetype", iTween.EaseType.easeOutCubic, "islocal", true }));


                yield return new WaitForSeconds(0.4f);
            }
            else
            {
                yield return new WaitForSeconds(0.1f);
                iconHasRedGem.gameObject.SetActive(false);
            }

            Vector3[] pos = iTweenPath.GetPath("end");
            Vector3 position = pos[pos.Length - 1];
            Vector3 posStart = animationGem.positionBegin.position;
            Vector3 posEnd = animationGem.positionEnd.localPosition;

            for (int i = 0; i < pos.Length; i++)
            {
                pos[i] -= position;
            }

            positionGemPath = pos;

            Hashtable ht = iTween.Hash(
                    "from", 0,
                    "to", numberGem,
                    "time", 1.3F,
                    "onupdate", "updateGemNumber"
                );

            if (!Level.getInstance().state.Equals(Level.LevelState.RUNNING))
            {
                GameObject.FindObjectOfType<CameraFollow>().enabled = false;
            }

            iTween.ValueTo(parent.gameObject, ht);
            updateGemNumberPreviousValue = 0;
            updateGemNumberHitValue = false;


            yield return new WaitForSeconds(0.4f);

            popupEffect(iconHasRedGem.gameObject, showRedGem, showRedGemFirstTime, new Vector3(0.4f, 0.4f, 1f), effectRedGemPopup);

            yield return new WaitForSeconds(2.5f);

            if (isRace)
            {
                popupEffect(iconHasRedGem2.gameObject, hadSecondGem, true, new Vector3(0.4f, 0.4f, 1f), effectRedGemPopup);
            }
            else
            {
                if (numberGemNeeded > 0)
                {
                    popupEffect(iconMedalGem.gameObject, showMedalGems, showMedalGemsFirstTime, new Vector3(1f, 1f, 1f));
                }
            }


            yield return new WaitForSeconds(0.6f);

            if (isRace)
            {
                popupEffect(iconHasRedGem3.gameObject, hasThirdGem, true, new Vector3(0.4f, 0.4f, 1f), effectRedGemPopup);
            }
            else
            {
                popupEffect(iconMedalTime.gameObject, showMedalTime, showMedalTimeFirstTime, new Vector3(1f, 1f, 1f));
            }
        }

        private void popupEffect(GameObject go, bool show, bool showFirstTime, Vector3 scale, GameObject prefab = null)
        {
            go.SetActive(show);

            if (show)
            {
                go.transform.localScale = Vector3.zero;
                iTween.ScaleTo(go, iTween.Hash(new object[] { "scale", scale, "time", 0.8f, "easetype", iTween.EaseType.easeOutElastic }));


                if (showFirstTime)
                {
                    GameObject effect = null;
                    if (prefab == null)
                        effect = Instantiate(effectMedalPopup, go.transform.position, Quaternion.identity) as GameObject;
                    else
                        effect = Instantiate(prefab, go.transform.position, Quaternion.identity) as GameObject;

                    this.toDelete.Add(effect);

                    effect.transform.parent = window.transform;
                    if (parent.audio != null && sound_clipTrophyPopup != null)
                    {
                        parent.audio.PlayOneShot(sound_clipTrophyPopup);
                    }
                }
            }
        }

        public override void show()
        {
            base.show();

            iconHasRedGem.gameObject.SetActive(false);
            iconHasRedGem2.gameObject.SetActive(false);
            iconHasRedGem3.gameObject.SetActive(false);
            iconMedalTime.gameObject.SetActive(false);
            iconMedalGem.gameObject.SetActive(false);

            textGems.text = string.Empty;
            textGems.Commit();

            bool nextLevelAvailable = true;
            try
            {
                LevelAll levelNext = GameData.Instance.getNextLevelWithId(Game.getInstance().idCurrentLevel);

                nextLevelAvailable = (levelNext != null);

                if (nextLevelAvailable)
                {
                    nextLevelAvailable = !levelNext.levelDescription.isLocked();
                }
            }
            catch (Exception e)
            {
                nextLevelAvailable = false;
            }

            if (!nextLevelAvailable)
            {
                nextLevelAvailable = Game.getInstance().idCurrentLevel == Game.ID_LEVEL_BOSS;
            }
            button_next.gameObject.SetActive(nextLevelAvailable);

            parent.StopAllCoroutines();
            try
            {
                StopShow();
            }catch(Exception e)
            {
            }

            Debug.Log("parent active?" + parent.gameObject.activeInHierarchy);
            parent.StartCoroutine(coroutineShow());



        }

        internal void setTitle(string nameLevel)
        {
            if (textNameLevel != null)
            {
                textNameLevel.text = nameLevel;
                textNameLevel.Commit();
            }
        }

        public class EndPanel_infoGemUpdate
        {
            public UI_GameController parent;
            public int newValueText;
            public GameObject gemToDestroy;

            public EndPanel_infoGemUpdate(int valueGem, GameObject gem, UI_GameController parent)
            {
                this.gemToDestroy = gem;
                this.newValueText = valueGem;
                this.parent = parent;
            }
        }

        private int updateGemNumberPreviousValue = 0;
        private bool updateGemNumberHitValue = false;
        internal void updateGemNumber(float valueGem)
        {
            if (updateGemNumberPreviousValue != (int)valueGem)
            {

                if (!updateGemNumberHitValue && valueGem >= numberGemNeeded)
                {
                    updateGemNumberHitValue = true;
                    textGems.useGradient = true;
                    textGems.color = text_TimeNeeded.color;
                    textGems.color2 = text_TimeNeeded.color2;
                }

                updateGemNumberPreviousValue = (int)valueGem;

                GameObject gemToMove = Instantiate(animationGem.prefabGem, animationGem.positionBegin.position, Quaternion.identity) as GameObject;
                this.toDelete.Add(gemToMove);
                gemToMove.transform.parent = window.transform.parent.GetComponent<UI_GameController>().UI_End.animationGem.positionEnd.transform;


                gemToMove.transform.localPosition = positionGemPath[0];

                iTween.MoveTo(gemToMove, iTween.Hash("path", this.positionGemPath, "movetopath", false, "isLocal", true, "time", 0.7, "oncompletetarget", parent.gameObject, "oncomplete", "completeGemMoved", "oncompleteparams", new EndPanel_infoGemUpdate((int)valueGem, gemToMove, this.parent)));
            }
        }
        public void completeGemMoved(EndPanel_infoGemUpdate info)
        {
            GameObject efx_gem = Instantiate(parent.effect_gem, info.gemToDestroy.transform.position + new Vector3(0, 0, -1), Quaternion.identity) as GameObject;
            this.toDelete.Add(efx_gem);

            Destroy(info.gemToDestroy);

            if (numberGemNeeded > 0)
            {
                textGems.text = info.newValueText + "/" + numberGemNeeded;
            }
            else
            {
                textGems.text = string.Empty;
            }
            textGems.Commit();

            sourceForGemCounting.Play();

        }
    }

    public enum ButtonState
    {
        CLICKED = 0,
        DOWN = 1,
        RELEASED = 2,
    }
    #endregion

    #region mono

    public bool initDone = false;
    protected int nbGemMedal = 0;

    public void HidePause()
    {
        try
        {
            UI_InPause.window.SetActive(false);
        }
        catch (Exception e)
        {

        }
    }

    public void InitReady()
    {
        if (ready != null)
            ready.GetComponent<tk2dUIItem>().OnClick += ClickedReady;
    }

    public void ClickedReady()
    {

        if (Level.getInstance().getState().Equals(Level.LevelState.READY) || Level.getInstance().getState().Equals(Level.LevelState.CINEMATIC))
        {
            Level.getInstance().RealStart();
        }
    }

    public void ReadyOnDestroy()
    {
        if (ready != null)
            ready.GetComponent<tk2dUIItem>().OnClick -= ClickedReady;
    }

    public void ShowReady()
    {
        if (ready != null)
        {
            ready.SetActive(true);
        }else{
            ClickedReady();
        }
    }


    public void HideReady()
    {
        if (ready != null)
        {
            ready.SetActive(false);
        }
    }

    private static UI_GameController instance;

    public static UI_GameController getInstance()
    {
        return instance;
    }

    public void completeGemMoved(GUI_End.EndPanel_infoGemUpdate info)
    {
        UI_End.completeGemMoved(info);
    }

    void Awake()
    {
        CameraExtender.setCorner(UnityEngine.Camera.main, containerTopleft, 1, 0);
        CameraExtender.setCorner(UnityEngine.Camera.main, UI_InGame.button_pause.gameObject, 0, 0);
        CameraExtender.setCorner(UnityEngine.Camera.main, UI_InGame.button_jump_container.gameObject, 0, 1);
        CameraExtender.setCorner(UnityEngine.Camera.main, UI_End.button_rightContainer, 0, 1);

        instance = this;
        if (hideAtStart)
        {
            hide();
        }

        try
        {
            Game.instance.OnStateChanged += gameStateChanged;
        }
        catch (Exception e)
        {
            Debug.LogWarning("Testing a level or it's a bug...;");

            if (Level.getInstance() != null)
            {
                setLevel(Level.getInstance());
            }
        }

        UI_End.button_restart.GetComponent<RectCamera>().SetCorner();
    }

    void Start()
    {
        if (Level.getInstance() != null)
        {
            setLevel(Level.getInstance());
        }
    }

    void gameStateChanged(Game game, Game.GameState newState, Game.GameState oldState)
    {
        if (newState.Equals(Game.GameState.LOADING_DONE) && Level.getInstance() != null)
        {
            setLevel(Level.getInstance());
        }
    }

    public string textTimeSaved = "time:";
    void levelStateChanged(Level level, Level.LevelState newState, Level.LevelState oldState)
    {
        textTimeSaved = LocalizationManager.getInstance().getValue(R.time) + ":";
        if (newState.Equals(Level.LevelState.PAUSE))
        {
            if (currentWindow != UI_InPause)
            {
                HideWindow(currentWindow);
            }
            HideReady();
            ShowWindow(UI_InPause);
        }
        else
            if (newState.Equals(Level.LevelState.RUNNING) || newState.Equals(Level.LevelState.READY))
            {
                if (oldState.Equals(Level.LevelState.PAUSE))
                {
                    if (newState.Equals(Level.LevelState.READY)
                        && !Level.getInstance().isTutorial)
                    {
                        ShowReady();
                    }
                    HideWindow(UI_InPause);
                }
            }
            else
                if (newState.Equals(Level.LevelState.END_WIN))
                {
                    HideWindow(UI_InPause);
                    HideWindow(UI_InGame);
                    StartCoroutine(showEndPanel());
                }
        decideToShowOrNot(newState, oldState);
    }

    public IEnumerator showEndPanel()
    {
        yield return new WaitForSeconds(0.5f);
        Debug.Log("Show End panel Routine...");
        showEndWindow(Level.getInstance());
    }
    private void decideToShowOrNot(Level.LevelState newState, Level.LevelState oldState)
    {

        addOrRemoveRedGem();

        bool hidden = (oldState.Equals(Level.LevelState.LOADING) && Level.getInstance().infoLevel.hasCinematic);
        hidden = hidden || (newState.Equals(Level.LevelState.CINEMATIC) && oldState.Equals(Level.LevelState.READY) );

        Debug.Log("hidden:" + hidden + "    new:" + newState + "       old:" + oldState);
        if (!hidden)
        {
            if (level.getState().Equals(Level.LevelState.READY)
                || level.getState().Equals(Level.LevelState.RUNNING)
                || level.getState().Equals(Level.LevelState.START))
            {
                show();
            }
            else
            {
                hide();
            }
        }
        else
        {
            hide();
        }
    }

    public void hide()
    {
        UI_InGame.hide();
    }

    public void show()
    {
        UI_InGame.show();
    }

    public Level level { get; set; }
    public GUI_window currentWindow { get; set; }

    public void setLevel(Level level)
    {
        if (this.level != level)
        {
            if (this.level != null)
            {
                this.level.OnStateChanged -= levelStateChanged;
            }
            this.level = level;
            if (this.level != null)
            {
                this.level.OnStateChanged -= levelStateChanged;
                this.level.OnStateChanged += levelStateChanged;
                decideToShowOrNot(this.level.getState(), Level.LevelState.LOADING);
                init();
            }

        }

    }

    public void OnDestroy()
    {
        try
        {
            ReadyOnDestroy();
            UI_InGame.button_pause.OnClick -= PauseGame;
            UI_InGame.button_jump.OnDown -= buttonPlayerDown;
            UI_InGame.button_jump.OnRelease -= buttonPlayerReleased;


            UI_InPause.button_menu.OnClick -= GoMap;
            UI_InPause.button_restart.OnClick -= Restart;
            UI_InPause.button_resume.OnClick -= PauseGame;
            UI_InPause.button_music.OnClick -= SwitchMusic;
            UI_InPause.button_sound.OnClick -= SwitchSound;

            UI_End.button_menu.OnClick -= GoMapNext;
            UI_End.button_restart.OnClick -= Restart;
            UI_End.button_next.OnClick -= NextLevel;

            if (Game.instance != null)
                Game.instance.OnStateChanged -= gameStateChanged;

            level.OnStateChanged -= levelStateChanged;
        }
        catch (Exception e)
        {
            Debug.LogError("[UI_GameController]On Destroy:" + e);
        }
    }

    void init()
    {
        InitReady();
        UI_InGame.button_pause.OnClick += PauseGame;
        UI_InGame.button_jump.OnDown += buttonPlayerDown;
        UI_InGame.button_jump.OnRelease += buttonPlayerReleased;

        UI_InPause.button_menu.OnClick += GoMap;
        UI_InPause.button_restart.OnClick += Restart;
        UI_InPause.button_resume.OnClick += PauseGame;
        UI_InPause.button_music.OnClick += SwitchMusic;
        UI_InPause.button_sound.OnClick += SwitchSound;

        UI_InPause.init();

        UI_End.button_menu.OnClick += GoMapNext;
        UI_End.button_next.OnClick += NextLevel;
        UI_End.button_restart.OnClick += Restart;

        if (Level.getInstance() != null)
        {
            UI_InGame.textGems.text = "0";
            UI_InGame.textGems.Commit();

            addOrRemoveRedGem();
        }

        // get medal info
        try
        {
            int idLevel = Game.getInstance().idCurrentLevel;
            LevelDescription infoLevel = GameData.Instance.getLevelInfo(idLevel);

            if (infoLevel.nbGemsMedal == 0)
                UI_InGame.textGems.gameObject.SetActive(false);
            else
            {
                UI_InGame.textGems.gameObject.SetActive(true);
                nbGemMedal = infoLevel.nbGemsMedal;
                if (infoLevel.nbGemsMedal > 0)
                {
                    UI_InGame.textGems.text = "0/" + infoLevel.nbGemsMedal;
                    UI_End.textGems.text = "0/" + infoLevel.nbGemsMedal;
                }
                else
                {
                    UI_InGame.textGems.text = string.Empty;
                    UI_End.textGems.text = string.Empty;
                }
                UI_End.textGems.Commit();
                UI_InGame.textGems.Commit();
            }
            if (infoLevel.timeMedal == 0f)
                UI_InGame.textTimeLevel.gameObject.SetActive(false);
            else
            {
                UI_InGame.textTimeLevel.gameObject.SetActive(true);
                UI_InGame.textTimeLevel.text = Tools.floatToTime(infoLevel.timeMedal);
            }


            UI_InGame.textTimeLevel.Commit();

        }
        catch (Exception e)
        {

        }

    }

    public void addOrRemoveRedGem()
    {
        try
        {
            LevelDescription ld = GameData.Instance.getLevelInfo(level.infoLevel.ID);
            bool hasRedGem = ld.playerHasRedGem();

            if (hasRedGem)
            {
                showRedGem();
            }
            else
            {
                hideRedGem();
            }

        }
        catch (Exception ex)
        {
            Debug.LogError("[TODO]Level ERROR red gem");
        }
    }

    private void showRedGem()
    {
        try
        {
            UI_InGame.redGem.color = new Color(1, 1, 1, 1);
        }
        catch (Exception e)
        {
        }
    }

    private void hideRedGem()
    {
        try
        {
            UI_InGame.redGem.color = new Color(1, 1, 1, .3f);
        }
        catch (Exception e)
        {
        }
    }

    public bool firstTouchButton = true;
    private void buttonPlayerReleased()
    {
        firstTouchButton = true;
        Player.instance.handleButton(ButtonState.RELEASED);
    }

    private void buttonPlayerDown()
    {
        if (firstTouchButton)
        {
            firstTouchButton = false;
            Player.instance.handleButton(ButtonState.CLICKED);
        }
        else
            Player.instance.handleButton(ButtonState.DOWN);

    }

    private void buttonPlayerClicked()
    {
        Player.instance.handleButton(ButtonState.CLICKED);
    }

    public void gemsCollected(Level level, Gem gems)
    {
        try
        {
            nbGemMedal = GameData.Instance.getLevelInfo(Game.getInstance().idCurrentLevel).nbGemsMedal;
        }
        catch (Exception e)
        {
            nbGemMedal = 0;
        }

        if (nbGemMedal != 0)
        {
            UI_InGame.textGems.text = level.numberGemsCollected + "/" + nbGemMedal;
        }
        else
        {
            UI_InGame.textGems.text = level.numberGemsCollected + string.Empty;
        }

        if (level.numberGemsCollected == 0)
        {
            addOrRemoveRedGem();
        }

        UI_InGame.textGems.Commit();

        if (gems == null)
        {
        }
        else
        {
            if (gems.isRed)
            {
                collectRedGem();
            }

        }
    }

    private void collectRedGem()
    {
        showRedGem();
    }

    private void SwitchMusic()
    {
        MusicManager.getInstance().ToggleMusic();
        UI_InPause.button_music.GetComponent<tk2dSprite>().SetSprite(MusicManager.getInstance().getMusicIsOn()?"UI_mapmusic_mute":"UI_mapmusic");
    }

    private void SwitchSound()
    {
        MusicManager.getInstance().ToggleSound();
        UI_InPause.button_sound.GetComponent<tk2dSprite>().SetSprite(MusicManager.getInstance().getSoundIsOn() ? "UI_map_soundbutton" : "UI_map_soundbuttonmute");
    }

    private void PauseGame()
    {
        Level l = Level.getInstance();
        Level.LevelState state = l.getState();
        if (state.Equals(Level.LevelState.RUNNING) || state.Equals(Level.LevelState.READY))
        {
            l.pauseLevel();
        }
        else if (state.Equals(Level.LevelState.PAUSE))
        {
            l.unpauseLevel();
        }
    }

    private void Restart()
    {
        Game.getInstance().restart(this.level);
        HideWindow(currentWindow);
    }

    private void NextLevel()
    {
        if (Game.getInstance().idCurrentLevel == Game.ID_LEVEL_BOSS)
        {
            Game.getInstance().goEnd();
            return;
        }
        try
        {
            LevelAll next = GameData.Instance.getNextLevelWithId(Game.getInstance().idCurrentLevel);
            Game.goNextLevel(next);
        }
        catch (Exception e)
        {
        }
    }

    private void GoMapNext()
    {
        if (Game.getInstance().idCurrentLevel == Game.ID_LEVEL_BOSS)
        {
            Game.getInstance().goEnd();
            return;
        }
        if (Game.instance.currentIsChallenge)
        {
            Game.getInstance().goChallenge();
        }
        else
        {


            int currentLevelId = Game.getInstance().idCurrentLevel;
            try
            {
                LevelAll next = GameData.Instance.getNextLevelWithId(currentLevelId);
                Game.getInstance().idLevelToShowOnMAp = next.id;
            }
            catch (Exception e)
            {
            }

            Game.getInstance().goMap(Game.getInstance().idLevelToShowOnMAp);
        }
    }

    private void GoMap()
    {
        if (Game.instance.currentIsChallenge)
        {
            Game.instance.goChallenge();
        }
        else
        {
            int currentLevelId = Game.getInstance().idCurrentLevel;
            Game.instance.goMap(currentLevelId);
        }

    }

    private void ShowWindow(GUI_window window)
    {
        if (currentWindow != null && currentWindow != window)
        {
            HideWindow(currentWindow);
        }

        currentWindow = window;
        currentWindow.show();

        if (layer != null)
        {
            layer.showLayer();
        }
    }

    private void HideWindow(GUI_window window)
    {
        if (layer != null)
        {
            layer.hideLayer();
        }

        if (currentWindow != null)
        {
            currentWindow.hide();
        }

        currentWindow = null;
    }



    public bool windowIsVisible = false;

    public void Update()
    {
        if (Level.getInstance()!=null && Level.getInstance().getState().Equals(Level.LevelState.RUNNING))
        {
            float p = (int)(level.getTimeLevel() * 100f)/100.0f;
            UI_InGame.textTime.text = textTimeSaved + p;
            UI_InGame.textTime.Commit();
        }

    }

    private float previousTimeDisplayed;
    internal void setTime(float p)
    {
        if (previousTimeDisplayed - p > .1 || previousTimeDisplayed - p < -.1)
        {
            previousTimeDisplayed = p;

            UI_InGame.textTime.text = Tools.floatToTime(p);
            UI_InGame.textTime.Commit();
        }
        
    }

    internal void updateGemNumber(float valueGem)
    {
        UI_End.updateGemNumber(valueGem);
    }

    internal void showEndWindow(Level level)
    {
        LevelDescription infoLvl = null;
        if (Game.instance.currentIsChallenge)
        {
          
            Challenge challenge = ChallengeManager.Instance.getChallengeByID(Game.instance.idCurrentLevel);
            
            infoLvl = challenge.level.levelDescription;
        }
        else
        {

            infoLvl = GameData.Instance.getLevelInfo(level.infoLevel.ID);
        }

        UI_End.setInformation(
            infoLvl.getName(),
            level.numberGemsCollected,
            infoLvl.nbGemsMedal, 
            level.getTimeLevel(),
            infoLvl.timeMedal,
            infoLvl.playerHasMedalTime(), 
            infoLvl.playerHasMedalGem(),
            infoLvl.playerHasRedGem(),
            infoLvl.getFirstTimeMedal(true),
            infoLvl.getFirstGemMedal(true),
            infoLvl.getFirstHasRedGem(true));

        UI_End.setOtherInformation(level.isRace(),infoLvl.playerHasRedGem(1), infoLvl.playerHasRedGem(2));
        if (level.isRace())
        {
            UI_End.showRedGem = infoLvl.playerHasRedGem(0);
        }
        UI_End.setTitle(level.infoLevel.nameLevel);
        this.ShowWindow(UI_End);
    }

    internal void keyCollected()
    {

    }

    #endregion
}
