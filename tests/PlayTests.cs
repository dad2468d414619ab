// Play a level, finish it, pause and music per world from the start, driven by its
// commands on the map's first plain level (Forest 1: the player under a hook whose turn passes the
// door, six gems and the key), then the rules they rest on.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Script.LevelSaving;
using Assets.Script.Utils;
using GameStart;
using UnityEngine;
using Xunit;

public class PlayTests : World
{
    /// <summary>
    /// Runs each command through Program.Command in order and throws its printed output away.
    /// </summary>
    static void Do(params string[] lines) => System.Array.ForEach(lines, line => Program.Command(line, TextWriter.Null));
    static GameObject Obj(string name) => Program.Find(name, false);
    static string Text(string name) => Obj(name).GetComponent<tk2dTextMesh>().CommittedText;
    static string Sprite(string name) => Obj(name).GetComponent<tk2dSprite>().CurrentSprite.name;
    static string Music() => MusicManager.getInstance().getNameCurrentClip();
    static Player P => Player.instance;
    static Level L => Level.getInstance();
    /// <summary>
    /// Counts the auto-destructing effects under the end panel; the first win with both medals
    /// expects two, and later wins that earn nothing new expect none.
    /// </summary>
    static int Popups() => Obj("end").GetComponentsInChildren<CFX_AutoDestructShuriken>().Length;

    // Three gems already won open Forest 1 on the map; Go plays it up to its Ready.
    static void Play(params string[] then)
    {
        PlayerPrefs.SetInt("player_gems", 3);
        Program.Boot("Map");
        // level_4 is Forest 1's map icon, and the extra commands run after the short wait that
        // follows Go, so a test that passes none is still on the loading screen.
        Do(new[] { "wait 1", "click level_4", "wait 0.5", "click button_go", "wait 0.03" }.Concat(then).ToArray());
    }

    // Ready, then the jump button held through one turn of the first hook: gems, key, open door.
    static void Win() => Do("click button_ready", "wait 0.3", "click button_jump", "wait 3");

    [Fact]
    public void TheSpaceKeyHooksAndLetsGoAsTheJumpButtonDoes()
    {
        // Space is pressed 0.3 s after Ready, just as the jump button would be, and the first hook
        // is expected to catch the player within 0.2 s.
        Play("wait 1", "click button_ready", "wait 0.3", "key space", "wait 0.2");
        Assert.Same(Obj("Hook").GetComponent<Hook>(), P.hook);
        Do("key space", "wait 0.1");
        Assert.Null(P.hook);
    }

    [Fact]
    public void LoadingReadyHookSwingLetGoGemsAndTheReaper()
    {
        Play();
        Assert.EndsWith("%", Text("loading_progress"));
        Assert.Matches("loading_tip .* text \"Tip", Program.Show());
        Do("wait 1");
        Assert.Null(Obj("loading_screen(Clone)"));
        Assert.Equal(Camera.main.transform, Obj("background_Forest(Clone)").transform.parent);
        // Six gems are placed but the counter reads out of 5, so that number is not the gem count.
        // The level's children, less its saved items, must come to zero.
        Assert.Equal((6, 0, "0/5"), (L.gems.Count, L.transform.childCount - GameData.Instance.getLevelSave(4).items.Count, Text("text_gems")));
        Assert.Equal(new Vector3(0, 0, 0), P.transform.position);
        Assert.NotNull(Obj("button_ready"));

        Do("click button_ready", "wait 0.3");
        Assert.Null(Obj("button_ready"));
        Assert.Equal("Time:0.3", Text("text_time"));
        // From the start position only the first hook shows its in-range sprite.
        Assert.Equal(("hook_inrange", "hook"), (Sprite("Hook"), Sprite("Hook_2")));
        // A down then up is one click, and it hooks the in-range hook; half a second later the
        // player hangs 2.4 to 2.7 away and has swung past x = -1.
        Do("down button_jump", "up button_jump", "wait 0.5");
        Hook hook = Obj("Hook").GetComponent<Hook>();
        Assert.Same(hook, P.hook);
        Assert.InRange(Vector2.Distance(P.getPosition(), hook.getPosition()), 2.4f, 2.7f);
        Assert.True(P.transform.position.x < -1, "swings round the hook");

        // The swing velocity is kept so it can be compared with the speed the player has once it
        // lets go.
        Vector2 swing = P.velocity;
        Do("down button_jump", "up button_jump");
        Assert.Null(P.hook);
        Vector3 flight = P.myRigidBody.velocity;
        Assert.True(P.velocity.magnitude >= swing.magnitude, "lets go with the swing's speed");
        Assert.True(Vector2.Distance(P.velocity, flight) < 0.5f, "flies with it");
        Do("wait 0.3");
        // After 0.3 s the rigidbody's vertical speed must have dropped by more than 2.
        Assert.True(P.myRigidBody.velocity.y < flight.y - 2, "gravity");
        Do("wait 0.5");
        Assert.Equal("1/5", Text("text_gems"));

        // Tapping the hook that is out of range spawns its out-of-range effect and does not hook
        // it.
        Do("tap Hook_2");
        Assert.NotNull(Obj("effect_hook_outofrange(Clone)"));

        // The level's time runs out: the reaper comes and follows.
        Level.timeLevel = L.levelEventInfo.timeBeforeSpawningReaper;
        Do("wait 0.1");
        Transform reaper = Obj("Reaper(Clone)").transform;
        Vector3 from = reaper.position;
        Do("wait 0.3");
        // In 0.3 s the reaper must close in on the player by more than 0.3.
        Assert.True(Vector2.Distance(reaper.position, P.transform.position) < Vector2.Distance(from, P.transform.position) - 0.3f);
    }

    [Fact]
    public void ALevelWithADoorAndNoKeyGetsReadyAndAPlayerWithoutATrailRuns()
    {
        PlayerPrefs.SetInt("player_gems", 3);
        Program.Boot("Map");
        var save = GameData.Instance.getLevelSave(4);
        // The key is removed from level 4's saved items between a decode and an encode, so the
        // edited list is what the level loads when Go is clicked.
        save.itemsFromBase64();
        save.items.RemoveAll(item => item.idPrefab == Prefabs.Id("Key"));
        save.itemsToBase64();
        Do("wait 1", "click level_4", "wait 0.5", "click button_go", "wait 1");
        Assert.True(Obj("button_ready") != null && L.doorEnd == Obj("Door").GetComponent<Door>());
        // Without a trail particle, Ready must still move the level to RUNNING.
        P.trailParticle = null;
        Do("click button_ready", "wait 0.1");
        Assert.Equal(Level.LevelState.RUNNING, L.state);
    }

    [Fact]
    public void TheWinSavesUnlocksShowsTheEndPanelAndNextPlaysOnOrEnds()
    {
        Play("wait 1");
        Win();
        // Win leaves the key collected, which is why Obj("Key") is null, and the end door open.
        Assert.Equal((Level.LevelState.END_WIN, null, true), (L.state, Obj("Key"), L.doorEnd.doorIsOpen));
        float time = Level.timeLevel;
        LevelDescription forest1 = GameData.Instance.getLevelInfo(4);
        // The saved best time is exactly the level timer at the end, and all six gems are
        // recorded.
        Assert.Equal((true, time, 6), (forest1.isFinish(), forest1.getDataPlayer().player_time, forest1.getDataPlayer().player_gems));
        PlayerInformation totals = PlayerInformation.Instance();
        // Nine gems is the three set in PlayerPrefs plus the six just won; the win also counts one
        // time medal and one gem trophy and unlocks level 5.
        Assert.Equal((9, 1, 1), (totals.getNumberGems(), totals.getNumberMedalTime(), totals.getNumberGemTrophy()));
        Assert.False(GameData.Instance.getLevelInfo(5).isLocked());
        Assert.Contains("ach_time_medal_1", GooglePlayManager.instance.reportedAchievements);

        Do("wait 1");
        // The end panel fills in its fields over time: the name and times after 1 s, and the gem
        // count rises from 2/5 to 6/5 over the next 2.3 s.
        Assert.Equal(("Forest 1", Tools.floatToTime(time), "0:20:00"), (Text("end_level_name"), Text("end_time"), Text("end_time_medal")));
        Do("wait 1.1");
        Assert.Equal("2/5", Text("end_gems"));
        Do("wait 1.2");
        Assert.Equal("6/5", Text("end_gems"));
        Do("wait 3");
        Assert.Equal((true, true, 2), (Obj("end_medal_gem") != null, Obj("end_medal_time") != null, Popups()));

        Do("click button_next", "wait 2");
        // Next loads level 5 in the Game scene and stops at its Ready button.
        Assert.Equal((5, "Game", true), (Game.instance.idCurrentLevel, Application.loadedLevelName, Obj("button_ready") != null));

        // The race: a red gem lights its icon, the end panel pops its three red gems.
        Game.instance.loadLevel(6);
        Do("wait 2", "click button_ready", "wait 0.3");
        tk2dSprite icon = UI_GameController.getInstance().UI_InGame.redGem;
        Assert.Equal(0.3f, icon.color.a);
        Do("click button_jump", "wait 1.5");
        Assert.Equal(1f, icon.color.a);
        Do("wait 8");
        Assert.All(new[] { "end_red_gem", "end_red_gem_2", "end_red_gem_3" }, name => Assert.NotNull(Obj(name)));
        // After the boss, Next tells the ending.
        Game.instance.loadLevel(Game.ID_LEVEL_BOSS);
        Do("wait 2");
        // winLevel is called directly so that Next runs from the boss level, and Next loads
        // StoryEnd rather than another level.
        P.winLevel();
        Do("wait 1", "click button_next", "wait 1");
        Assert.Equal("StoryEnd", Application.loadedLevelName);
    }

    [Fact]
    public void PauseStopsTheLevelAndResumesRestartsOrGoesToTheMap()
    {
        Play("wait 1", "click button_ready", "wait 0.3", "click button_pause", "wait 0.1");
        Vector3 at = P.transform.position;
        // Pausing sets timeScale to 0, but the panel still slides down to y 0 during the next
        // second of waiting while the player does not move.
        Assert.True(Obj("pause").transform.localPosition.y > 1 && Time.timeScale == 0, "slides in, time stops");
        Do("wait 1");
        Assert.Equal((0f, at), (Obj("pause").transform.localPosition.y, P.transform.position));

        Do("click button_pause_sound", "click button_pause_music");
        Assert.Equal(("UI_map_soundbuttonmute", "UI_mapmusic"), (Sprite("button_pause_sound"), Sprite("button_pause_music")));
        // After the two clicks both settings read off, and the buttons show the sprites asserted
        // above.
        Assert.False(MusicManager.getInstance().getMusicIsOn() || MusicManager.getInstance().getSoundIsOn());

        Do("click button_resume", "wait 0.5");
        // Resuming removes the panel, and within 0.5 s the player falls more than 1 unit, so time
        // runs again.
        Assert.True(Obj("pause") == null && P.transform.position.y < at.y - 1);
        Do("click button_pause", "wait 0.5", "click button_restart");
        // Restart puts the level back to READY, with the player at the origin and the Ready button
        // shown again.
        Assert.Equal((Level.LevelState.READY, new Vector3(0, 0, 0), true), (L.state, P.transform.position, Obj("button_ready") != null));
        Do("wait 0.5", "click button_pause", "wait 0.5", "click button_map", "wait 1");
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void WithoutAReadyButtonTheLevelStartsAndPausesAsEver()
    {
        Play();
        UI_GameController.getInstance().ready = null;
        Do("wait 1", "click button_pause");
        // With the Ready field cleared, one second is enough for the level to reach RUNNING, which
        // is the state the pause records as previous.
        Assert.Equal((Level.LevelState.PAUSE, Level.LevelState.RUNNING), (L.state, L.previousStatePause));
    }

    [Fact]
    public void EachWorldPlaysItsMusicAndTheWinJingleGoesBackToIt()
    {
        Play("wait 1");
        Assert.Equal("Forest", Music());
        Win();
        // The win jingle replaces the world music and gives way to it again within 5 s.
        Assert.Equal("win", Music());
        Do("wait 5");
        Assert.Equal("Forest", Music());
        foreach (int level in new[] { 7, Game.ID_LEVEL_BOSS })
        {
            Game.instance.loadLevel(level);
            Do("wait 2");
            // Level 7 is expected to play the Desert music and the boss level its own Boss music.
            Assert.Equal(level == 7 ? "Desert" : "Boss", Music());
        }
    }

    /// <summary>
    /// Moves the player and sets its velocity directly, then waits 0.02 s so the game reacts to the
    /// new position before any assert.
    /// </summary>
    static void Put(float x, float y, float vx = 0, float vy = 0)
    {
        P.transform.position = new Vector3(x, y, 0);
        P.myRigidBody.velocity = new Vector3(vx, vy, 0);
        Do("wait 0.02");
    }

    [Fact]
    public void Rules_TheNearestHookInRangeTapModeAndTheTurnKeepingTheFlightsWay()
    {
        Play("wait 1", "click button_ready");
        Hook hook = Obj("Hook").GetComponent<Hook>(), hook2 = Obj("Hook_2").GetComponent<Hook>();
        // Both out of range (4.3 away): held, the press hooks the nearer (2.59 against 2.95) once in range.
        Put(2.5f, -1.5f);
        Do("down button_jump");
        // Holding the button with no hook in range hooks nothing and turns on autoHook, and
        // neither hook shows the in-range sprite.
        Assert.Equal((null, true, "hook", "hook"), (P.hook, P.autoHook, Sprite("Hook"), Sprite("Hook_2")));
        Put(2.7f, 0.8f);
        Assert.Equal((hook2, "hook_inrange", "hook_inrange"), (P.hook, Sprite("Hook"), Sprite("Hook_2")));
        // Letting go of the held button keeps the hook it caught; only the next full click lets
        // go.
        Do("up button_jump");
        Assert.Same(hook2, P.hook);
        Do("down button_jump", "up button_jump");
        Assert.Null(P.hook);
        // Pressed and released out of range: nothing hooks later.
        Put(2.5f, -1.5f);
        Do("down button_jump", "up button_jump");
        Put(2.7f, 0.8f);
        Assert.Null(P.hook);
        // Both in range: the nearer one.
        Put(2.3f, 0.8f);
        Do("down button_jump", "up button_jump");
        Assert.Same(hook, P.hook);
        Do("down button_jump", "up button_jump");

        // Hooking the first hook from just below it while flying right must turn clockwise, and
        // flying left anticlockwise. After 0.2 s the player's x has the sign of vx and is more
        // than 0.5 from zero.
        foreach (float vx in new[] { 5f, -5f })
        {
            Put(0, -0.5f, vx, 0);
            Do("down button_jump", "up button_jump", "wait 0.2");
            Assert.Equal(vx > 0, P.isClockWise);
            Assert.True(P.transform.position.x * vx > 0.5f, "goes on the way it flew");
            Do("down button_jump", "up button_jump");
        }
    }

    [Fact]
    public void Rules_BelowTheLimitOrOnASpikeThePlayerDiesAndTheRestartResetsTheLevel()
    {
        Play("wait 1", "click button_ready", "wait 0.3", "click button_jump", "wait 2.3");
        // At 2.3 s into the held swing, all six gems and the key are collected and the door is
        // open, but the level has not ended yet.
        Assert.Equal((6, false, true), (L.numberGemsCollected, Obj("Key") != null, L.doorEnd.doorIsOpen));
        // Let go down-left: the camera follows and stops at the level's lower left corner.
        Do("click button_jump", "wait 1.2");
        Vector3 camera = Camera.main.transform.position;
        // The camera centre is checked against the corner (-12, -8) moved by 10.26 and 5.77,
        // within 0.02 summed over both axes.
        Assert.True(Mathf.Abs(camera.x - (-12 + 10.26f)) + Mathf.Abs(camera.y - (-8 + 5.77f)) < 0.02f);
        Assert.True(P.transform.position.x < -9 && P.transform.position.y > -8);
        Do("wait 0.2");
        // Going below the level's limit ends it as END_DEAD and plays the death clip.
        Assert.Equal((Level.LevelState.END_DEAD, "death"), (L.state, P.boneAnimation.CurrentClipName));
        Do("wait 1.1");
        // About 1.1 s after death the level resets by itself: READY, no gems counted and all six
        // gems back.
        Assert.Equal((Level.LevelState.READY, true, 0, "0/5", 6),
            (L.state, Obj("button_ready") != null, L.numberGemsCollected, Text("text_gems"), L.GetComponentsInChildren<Gem>().Length));
        Assert.Equal((true, false, null, new Vector3(0, 0, 0)), (Obj("Key") != null, L.doorEnd.doorIsOpen, P.hook, P.transform.position));

        Do("click button_ready", "wait 0.1");
        // One short step at (2.5, -2.9) is enough to die; the test's name puts a spike there.
        Put(2.5f, -2.9f);
        Assert.Equal(Level.LevelState.END_DEAD, L.state);
    }

    // Wins with two gems in 28 s (no medal), then all six in 3 s, then two again slowly.
    [Fact]
    public void Rules_WinsKeepTheBestsMedalsPopTheFirstTimeAndTheNextLevelOpensByItsRule()
    {
        Play("wait 1");
        LevelDescription forest1 = GameData.Instance.getLevelInfo(4), forest2 = GameData.Instance.getLevelInfo(5);
        var shown = new List<(float, int, bool, int)>();
        foreach (bool fast in new[] { false, true, false })
        {
            Do("click button_ready");
            if (!fast)
            {
                // The slow runs set the timer to 25 right after Ready, so they end near 28 s, and
                // they hide all gems but two.
                Level.timeLevel = 25;
                L.GetComponentsInChildren<Gem>().Skip(2).ToList().ForEach(g => g.gameObject.SetActive(false));
            }
            Do("wait 0.3", "click button_jump", "wait 10");
            var best = forest1.getDataPlayer();
            Assert.Equal(fast ? 6 : 2, L.numberGemsCollected);
            shown.Add((best.player_time, best.player_gems, forest2.isLocked(), Popups()));
            // The time medal mark is missing only after the first slow win; the third run is slow
            // as well but still shows it.
            Assert.Equal(!fast && shown.Count == 1, Obj("end_medal_time") == null);
            Do("click button_end_restart", "wait 0.1");
        }
        float t = shown[1].Item1;
        Assert.InRange(shown[0].Item1, 27.9f, 28.1f);
        // The second run replaces both bests, opens Forest 2 and pops two medals. The third keeps
        // the bests and pops none.
        Assert.Equal(new[] { (shown[0].Item1, 2, true, 0), (t, 6, false, 2), (t, 6, false, 0) }, shown);

        Do("click button_ready", "wait 0.3", "click button_jump", "wait 10", "click button_end_map", "wait 2");
        // Ending from the panel's map button returns to the Map, focused on level 5, with Forest 1
        // shown as complete.
        Assert.Equal(("Map", 5, "levelicon_complete"), (Application.loadedLevelName, Game.instance.idLevelToShowOnMAp, Sprite("level_4")));
        // The toolbar's nine is the three gems from PlayerPrefs plus Forest 1's best of six.
        Assert.Equal("9", Obj("info_toolbar").transform.FindChild("text_gems").GetComponent<tk2dTextMesh>().CommittedText);
    }
}
