/*
 * Lays out a main toolbar on the left screen edge and a hidden options toolbar, then wires their
 * buttons to game navigation, sound and music toggles and Google Play achievements. Start runs
 * init, which places both bars in their hidden spots and stores the shown ones, and then calls
 * show so the main bar slides in. The options bar toggles through the option button. Each bar's
 * isHidden flag picks the next direction, and both bars use the same easing and time.
 */
using System;
using UnityEngine;

public class UI_MapOption : MonoBehaviour
{
    public GameObject toolbar;
    public tk2dUIItem button_challenge;
    public tk2dUIItem button_achievement;
    public tk2dUIItem button_shop;
    public tk2dUIItem button_option;

    public GameObject toolbar_option;
    public tk2dUIItem button_option_sound;
    public tk2dUIItem button_option_music;
    public tk2dUIItem button_option_exit;

    public bool isHidden;
    public bool option_isHidden=true;
    protected Vector3 positionHide;
    protected Vector3 positionShow;
    protected Vector3 option_positionHide;
    protected Vector3 option_positionShow;

    public iTween.EaseType animation_easeType;
    public float animation_time;

    void Start()
    {
        init();
        show();
    }

    public void init()
    {
        float dist = Mathf.Abs(this.transform.position.z - Camera.main.transform.position.z);

        Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, dist));

        RectCamera rectCam = toolbar.GetComponent<RectCamera>();

        Vector3 positionTemp = toolbar.transform.position;
        // Centres the bar half its width in from the left edge so its left side meets the screen
        // edge.
        positionTemp.x = bottomLeft.x + (rectCam.rectangle.width * 0.5f);
        toolbar.transform.position = positionTemp;

        positionHide = toolbar.transform.localPosition;
        positionShow = positionHide;
        // The hidden spot is 90% of the width further left; for example, a width of 10 puts it 9
        // units left of the shown spot, leaving one unit on screen.
        positionHide.x -= (rectCam.rectangle.width * 0.9f);
        toolbar.transform.localPosition = positionHide;
        isHidden = true;

        option_positionShow = toolbar_option.transform.localPosition;
        option_positionHide = option_positionShow;
        // The options bar hides 11 local units above its shown spot, which is the position it had
        // in the scene.
        option_positionHide.y += 11;
        toolbar_option.transform.localPosition = option_positionHide;
        option_isHidden = true;

        // Each call to init adds these subscriptions again, so it should run once per object;
        // OnDestroy removes one of each.
        button_option.OnClick += buttonOptionClicked;
        button_shop.OnClick += buttonShopClicked;
        button_challenge.OnClick += buttonChallengeClicked;
        button_achievement.OnClick += buttonAchievementClicked;
        button_option_exit.OnClick += buttonExitClicked;
        button_option_sound.OnClick += buttonSoundClicked;
        button_option_music.OnClick += buttonMusicClicked;

        // Sprites are set from the manager's current state rather than assumed, so the buttons
        // start out matching whatever MusicManager reports.
        button_option_sound.GetComponent<tk2dSprite>().SetSprite(MusicManager.getInstance().getSoundIsOn() ? "UI_map_soundbutton" : "UI_map_soundbuttonmute");
        button_option_music.GetComponent<tk2dSprite>().SetSprite(MusicManager.getInstance().getMusicIsOn() ? "UI_mapmusic_mute" : "UI_mapmusic");
    }
    public void OnDestroy()
    {
        button_option.OnClick -= buttonOptionClicked;
        button_shop.OnClick -= buttonShopClicked;
        button_challenge.OnClick -= buttonChallengeClicked;
        button_achievement.OnClick -= buttonAchievementClicked;
        button_option_exit.OnClick -= buttonExitClicked;
        button_option_sound.OnClick -= buttonSoundClicked;
        button_option_music.OnClick -= buttonMusicClicked;
    }

    private void buttonMusicClicked()
    {
        // The state is read back after the toggle, so the sprite follows what the manager actually
        // holds.
        MusicManager.getInstance().ToggleMusic();
        button_option_music.GetComponent<tk2dSprite>().SetSprite(MusicManager.getInstance().getMusicIsOn() ? "UI_mapmusic_mute" : "UI_mapmusic");
    }

    private void buttonSoundClicked()
    {
        Debug.LogError("Sound clicked");
        MusicManager.getInstance().ToggleSound();
        button_option_sound.GetComponent<tk2dSprite>().SetSprite(MusicManager.getInstance().getSoundIsOn() ? "UI_map_soundbutton" : "UI_map_soundbuttonmute");
    }

    private void buttonExitClicked()
    {
        Game.instance.goMenu(Game.instance.idLevelToShowOnMAp);
    }

    private void buttonAchievementClicked()
    {
        // When not yet connected, a connection attempt is started; the achievements screen is
        // requested in either case.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            SA_StatusBar.text = "Disconnecting from Play Service...";
        }
        else
        {
            SA_StatusBar.text = "Connecting to Play Service...";
            SA_Singleton<GooglePlayConnection>.instance.connect();
        }
        SA_Singleton<GooglePlayManager>.instance.showAchievementsUI();

        try { }
        catch (System.Exception e) { }
    }

    private void buttonChallengeClicked()
    {
        Game.instance.goChallenge();
    }

    private void buttonShopClicked()
    {
        Game.instance.goShop();
    }

    private void buttonOptionClicked()
    {
        if (option_isHidden)
        {
            showOption();
        }else
        {
            hideOption();
        }
    }

    /// <summary>
    /// Forwards to the parameterless toggle below, letting it fit a handler that passes the clicked
    /// item.
    /// </summary>
    private void infoBarClicked(tk2dUIItem obj)
    {
        infoBarClicked();
    }


    public void hideOption()
    {
        option_isHidden = true;
        // Stopping first keeps a half-finished slide from fighting the new one when the option
        // button is tapped quickly.
        iTween.Stop(toolbar_option.gameObject);
        iTween.MoveTo(toolbar_option.gameObject, iTween.Hash("time", animation_time, "position", option_positionHide, "easetype", animation_easeType, "islocal", true));
    }

    public void showOption()
    {
        option_isHidden = false;
        iTween.Stop(toolbar_option.gameObject);
        iTween.MoveTo(toolbar_option.gameObject, iTween.Hash("time", animation_time, "position", option_positionShow, "easetype", animation_easeType, "islocal", true));
    }

    public void hide()
    {
        isHidden = true;
        iTween.Stop(toolbar.gameObject);
        iTween.MoveTo(toolbar.gameObject, iTween.Hash("time", animation_time, "position", positionHide, "easetype", animation_easeType, "islocal", true));
    }

    public void show()
    {
        isHidden = false;
        iTween.Stop(toolbar.gameObject);
        iTween.MoveTo(toolbar.gameObject, iTween.Hash("time", animation_time, "position", positionShow, "easetype", animation_easeType, "islocal", true));
    }

    private void infoBarClicked()
    {
        if (!isHidden)
        {
            hide();
        }
        else
        {
            show();
        }
    }
}
