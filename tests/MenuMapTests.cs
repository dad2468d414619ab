// Splash and title, title buttons, map and map toolbar from the start, driven by
// its commands as a user types them; a second run is a reset world booted on the same PlayerPrefs file.
using System.Collections.Generic;
using System.IO;
using Assets.Script.LevelSaving;
using GameStart;
using UnityEngine;
using Xunit;

public class MenuMapTests : World
{
    /// <summary>
    /// Runs each line through Program.Command and returns all the text the commands wrote.
    /// </summary>
    static string Do(params string[] lines)
    {
        var output = new StringWriter();
        foreach (string line in lines)
        {
            Program.Command(line, output);
        }
        return output.ToString();
    }

    static GameObject Obj(string name)
    {
        return Program.Find(name, false);
    }

    static string Sprite(GameObject go)
    {
        return go.GetComponent<tk2dSprite>().CurrentSprite.name;
    }

    static string Sprite(string name)
    {
        return Sprite(Obj(name));
    }

    /// <summary>
    /// CommittedText is what the mesh shows, so text that was set but not committed does not count.
    /// </summary>
    static string Text(GameObject go)
    {
        return go.GetComponent<tk2dTextMesh>().CommittedText;
    }

    /// <summary>
    /// Finds a child of a named object and returns null when that child is inactive in the
    /// hierarchy, so asserts can check what is visible.
    /// </summary>
    static GameObject Part(string button, string part)
    {
        Transform t = Obj(button).transform.FindChild(part);
        return t.gameObject.activeInHierarchy ? t.gameObject : null;
    }

    /// <summary>
    /// Resets the engine and boots again on the PlayerPrefs file set up by World, so saved settings
    /// carry over.
    /// </summary>
    static void SecondRun(string scene = null)
    {
        EngineHost.Reset();
        Program.Boot(scene);
    }

    [Fact]
    public void SplashLoadsTheTitleWhichSlidesInItsButtonsAndPlaysTheLogo()
    {
        // Booting with no scene starts at Splash.
        Program.Boot();
        Assert.Equal("Splash", Application.loadedLevelName);
        // 0.1 s later Splash has loaded Menu, but the buttons and logo are not there yet and the
        // camera is above y 0.5.
        Do("wait 0.1");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Null(Obj("button_start"));
        Assert.Null(Obj("logo"));
        Assert.True(Camera.main.transform.position.y > 0.5f);

        // At 1.4 s the logo plays logo_appear and the start button is rising from below y -9.
        Do("wait 1.3");
        Assert.Equal("logo_appear", Obj("logo").GetComponent<SmoothMoves.BoneAnimation>().CurrentClipName);
        Assert.True(Obj("button_start").transform.position.y > -9);
        // By 3.4 s the buttons rest at y -0.5 and -2, the logo idles and the camera has come down
        // to (0, 0, -10).
        Do("wait 2");
        Assert.Equal(new Vector3(0, -0.5f, 0), Obj("button_start").transform.position);
        Assert.Equal(new Vector3(0, -2, 0), Obj("button_exit").transform.position);
        Assert.Equal("logo_idle", Obj("logo").GetComponent<SmoothMoves.BoneAnimation>().CurrentClipName);
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
    }

    [Fact]
    public void StartOpensTheStoryOnceAndSwitchesStayInTheNextRun()
    {
        Program.Boot();
        Do("wait 3");
        // Before any click, music shows UI_mapmusic_mute and sound shows UI_map_soundbutton; one
        // click on each swaps both sprites and turns music off.
        Assert.Equal("UI_mapmusic_mute", Sprite("button_music"));
        Assert.Equal("UI_map_soundbutton", Sprite("button_sound"));
        Do("click button_music", "click button_sound");
        Assert.Equal("UI_mapmusic", Sprite("button_music"));
        Assert.Equal("UI_map_soundbuttonmute", Sprite("button_sound"));
        Assert.False(MusicManager.getInstance().getMusicIsOn());
        // The first start goes to Story.
        Do("click button_start", "wait 0.1");
        Assert.Equal("Story", Application.loadedLevelName);

        // In the second run the switches keep their state and start goes to Map, so Story is shown
        // only once.
        SecondRun();
        Do("wait 3");
        Assert.Equal("UI_mapmusic", Sprite("button_music"));
        Assert.Equal("UI_map_soundbuttonmute", Sprite("button_sound"));
        Assert.False(MusicManager.getInstance().getSoundIsOn());
        Do("click button_music");
        Assert.True(MusicManager.getInstance().getMusicIsOn());
        Do("click button_start", "wait 0.1");
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void ExitEndsTheProgram()
    {
        Program.Boot();
        Do("wait 3");
        // Program.Command returns false for the exit click, and the engine host records a quit
        // request.
        Assert.False(Program.Command("click button_exit", new StringWriter()));
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void MapIntroLevelPanelGoAndClose()
    {
        Program.Boot("Map");
        Do("wait 2");
        // The intro is kept to check later that it was destroyed; Unity's == compares a destroyed
        // object equal to null.
        GameObject intro = Obj("map_intro(Clone)");
        Assert.NotNull(Part("map_intro(Clone)", "intro_1"));
        // Each click on the intro moves it one page, and the click on the last page removes it.
        Do("click map_intro(Clone)");
        Assert.Null(Part("map_intro(Clone)", "intro_1"));
        Assert.NotNull(Part("map_intro(Clone)", "intro_2"));
        Do("click map_intro(Clone)", "wait 0.1");
        Assert.True(intro == null);

        // On a fresh save, level 1 is open and unfinished, level 2 is locked and needs 1 gem,
        // levels 8 and 9 are locked bonus levels, and the total is 0 gems.
        Assert.Equal("levelicon_incomplete", Sprite("level_1"));
        Assert.Equal("0-1", Text(Part("level_1", "name")));
        Assert.Equal("levelicon_locked", Sprite("level_2"));
        Assert.Equal("1", Text(Part("level_2", "need")));
        Assert.Equal("levelicon_timebonus_locked", Sprite("level_8"));
        Assert.Equal("levelicon_trophybonus_locked", Sprite("level_9"));
        Assert.Equal("0", Text(Part("info_toolbar", "text_gems")));

        // A locked level shows the gems it needs and no go button, and clicking level 1 leaves
        // that message up.
        Do("click level_2", "wait 1");
        string screen = Program.Show();
        Assert.Contains("\"You need 1 gems to unlock this level. You have 0\"", screen);
        Assert.Null(Obj("button_go"));
        Do("click level_1", "wait 1");
        Assert.Contains("\"You need 1", Program.Show());

        // Clicking the background closes the panel. Level 1 then opens its own panel with its
        // name, "--/3" and button_go.
        Do("click map_background", "wait 1");
        Assert.DoesNotContain("panel_bottom", Program.Show());
        Do("click level_1", "wait 1");
        screen = Program.Show();
        Assert.Contains("text_level_name", screen);
        Assert.Contains("\"Tutorial 1\"", screen);
        Assert.Contains("\"--/3\"", screen);
        Assert.Contains("button_go", screen);
        Do("click button_go", "wait 0.5");
        Assert.Equal("Game", Application.loadedLevelName);
    }

    [Fact]
    public void MapShowsEachLevelsStateTotalsAndShopNotificationAfterWins()
    {
        Program.Boot("Map");
        Do("wait 1");
        // Two wins are saved directly: level 1 in 10 with 3 gems and red gem 0, and level 2 in 50
        // with 1 gem.
        GameData.Instance.saveLevelWin(1, 10f, 3, new List<int> { 0 });
        GameData.Instance.saveLevelWin(2, 50f, 1, new List<int>());
        Game.instance.goMap(2);
        Do("wait 3");

        Assert.Null(Obj("map_intro(Clone)"));
        string[] totals = { "text_gems", "text_red_gems", "text_time_medals", "text_gem_trophies" };
        // The totals are 3 + 1 = 4 gems, one red gem, and one time medal and one gem trophy, both
        // from level 1.
        Assert.Equal(new[] { "4", "1", "1", "1" }, System.Array.ConvertAll(totals, t => Text(Part("info_toolbar", t))));
        Assert.Equal("levelicon_complete", Sprite("level_1"));
        // Level 1 shows its medals, red gem and wing; level 2 shows none of them.
        foreach (string part in new[] { "medal_time", "medal_gem", "red_gem", "wing" })
        {
            Assert.NotNull(Part("level_1", part));
            Assert.Null(Part("level_2", part));
        }
        Assert.Equal("levelicon_complete", Sprite("level_2"));
        foreach (int id in new[] { 3, 4, 7, 8, 9 })
        {
            Assert.Equal("levelicon_incomplete", Sprite("level_" + id));
        }
        // Level 5 needs 6 gems, so it stays locked with 4.
        Assert.Equal("levelicon_locked", Sprite("level_5"));
        Assert.Equal("6", Text(Part("level_5", "need")));
        Assert.Equal("levelicon_locked", Sprite("level_6"));
        Assert.Equal("UI_bossicon", Sprite("level_119"));
        Assert.True(Obj("notification_shop").GetComponent<Animation>().isPlaying);

        Do("click level_1", "wait 1");
        string screen = Program.Show();
        // Level 1's panel shows its time 10 as "0:10:00" and its gems as "3/3", with the time
        // medal and red gem icons.
        Assert.Contains("\"0:10:00\"", screen);
        Assert.Contains("\"3/3\"", screen);
        Assert.Contains("icon_medal_time", screen);
        Assert.Contains("icon_red_gem", screen);
        Do("click button_close", "wait 1", "click level_5", "wait 1");
        Assert.Contains("\"You need 6 gems to unlock this level. You have 4\"", Program.Show());
    }

    [Fact]
    public void MapDragScrollsWithInertiaAndKeepsTheViewInsideTheMap()
    {
        Program.Boot("Map");
        Do("wait 1");
        Transform camera = Camera.main.transform;
        UI_MapScroll scroll = Object.FindObjectOfType<UI_MapScroll>();
        float y0 = camera.position.y;
        // A drag of -200 on y raises the camera, and the camera keeps rising for a while after the
        // drag.
        Do("drag level_1 0 -200");
        float y1 = camera.position.y;
        Assert.True(y1 > y0);
        Do("wait 1");
        Assert.True(camera.position.y > y1);

        // After a huge drag either way, the camera limit rect, centred on the camera, must lie
        // inside SceneMap.Bounds and touch its top or bottom edge.
        foreach (string drag in new[] { "drag level_1 -3000 -3000", "drag level_1 3000 3000" })
        {
            Do(drag, "wait 2");
            Rect view = scroll.rectCameraLimit;
            view.center = camera.position;
            Assert.True(view.yMin >= SceneMap.Bounds.yMin - 0.01f && view.yMax <= SceneMap.Bounds.yMax + 0.01f);
            Assert.True(view.xMin >= SceneMap.Bounds.xMin - 0.01f && view.xMax <= SceneMap.Bounds.xMax + 0.01f);
            Assert.True(Mathf.Abs(view.yMin - SceneMap.Bounds.yMin) < 0.01f || Mathf.Abs(view.yMax - SceneMap.Bounds.yMax) < 0.01f);
        }
    }

    [Fact]
    public void ToolbarOpensChallengesShopAchievementsOptionsAndExitsToTitle()
    {
        Program.Boot("Map");
        // Challenge and Shop are scenes of their own, and button_quit in each returns to the map.
        Do("wait 1", "click button_challenge", "wait 0.1");
        Assert.Equal("Challenge", Application.loadedLevelName);
        Do("click button_quit", "wait 1", "click button_shop", "wait 0.1");
        Assert.Equal("Shop", Application.loadedLevelName);
        Do("click button_quit", "wait 1", "click button_achievement");
        // Achievements open through GooglePlayManager, which records them in shownUI.
        Assert.NotEmpty(GooglePlayManager.instance.shownUI);

        Assert.DoesNotContain("button_option_sound", Program.Show());
        // button_option opens and closes the options panel.
        Do("click button_option", "wait 1");
        Assert.Contains("button_option_sound", Program.Show());
        Do("click button_option_sound", "click button_option_music");
        Assert.Equal("UI_map_soundbuttonmute", Sprite("button_option_sound"));
        Assert.Equal("UI_mapmusic", Sprite("button_option_music"));
        Assert.False(MusicManager.getInstance().getSoundIsOn());
        // Turning music off is saved under music_on as 0, while the default read here is 1.
        Assert.Equal(0, PlayerPrefs.GetInt("music_on", 1));
        Do("click button_option", "wait 1");
        Assert.DoesNotContain("button_option_sound", Program.Show());

        // Exiting from the options goes back to Menu, where the title's sound button shows the
        // mute set on the map.
        Do("click button_option", "click button_option_exit", "wait 3");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal("UI_map_soundbuttonmute", Sprite("button_sound"));
    }
}
