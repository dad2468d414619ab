// Story intro, tutorials, boss level and ending from the start, driven by its
// commands as a user types them, then the rules they rest on: the elder's replay, the tutorial steps
// by dialogue id, the boss's damage and death, the weak spots' eye states and the arms' loop.
using System.Collections.Generic;
using Assets.Script.Dialogue;
using Assets.Script.Tutorial;
using GameStart;
using UnityEngine;
using Xunit;
using Record = Assets.Script.Tutorial.Record;

/// <summary>
/// Drives the story scenes, the first tutorial and the boss level through Program.Command lines,
/// then checks the text on the dialogue panel, the level state and scene objects as time passes.
/// Helpers boot a scene or load a level by id and advance game time with "wait" commands. Lines
/// samples the panel every quarter second until the scene changes. Later tests call component
/// methods directly (dialogueEnded, executeOn, takeDamage, playRecord, reset) to fix the rules
/// under those flows. The boss tests reach a running fight through BossFight, which clears the
/// opening dialogue and presses Ready.
/// </summary>
public class StoryTests : World
{
    /// <summary>
    /// Commands run in order with their output thrown away, so one call can chain clicks and waits.
    /// </summary>
    static void Do(params string[] lines)
    {
        foreach (string line in lines) Program.Command(line, System.IO.TextWriter.Null);
    }

    /// <summary>
    /// Returns null when no object has that name, which the == null checks throughout rely on.
    /// </summary>
    static GameObject Obj(string name) => Program.Find(name, false);

    /// <summary>
    /// Null while the dialogue_text object is absent, so null here means no line is on screen.
    /// </summary>
    static string Shown() => Obj("dialogue_text") == null ? null : Obj("dialogue_text").GetComponent<tk2dTextMesh>().CommittedText;

    static string Value(string key) => LocalizationManager.getInstance().getValue(key);

    /// <summary>
    /// Keeps the keys' order, so a list comparison also checks the order in which the lines were
    /// said.
    /// </summary>
    static List<string> Values(params string[] keys) => new List<string>(System.Array.ConvertAll(keys, Value));

    static Level.LevelState State => Level.getInstance().getState();

    // Each new line the story panel shows until the scene changes; check sees them on every step.
    static List<string> Lines(string scene, System.Action<List<string>> check)
    {
        var lines = new List<string>();
        // At most 160 samples of 0.25 s, which is 40 seconds of game time, bound the loop if the
        // scene never changes.
        for (int i = 0; i < 160 && Application.loadedLevelName == scene; i++)
        {
            string shown = Shown();
            // A line is added only when it differs from the last one kept, so text that stays up
            // over several samples counts once; null or empty text between lines is skipped.
            if (!string.IsNullOrEmpty(shown) && (lines.Count == 0 || lines[lines.Count - 1] != shown)) lines.Add(shown);
            // check runs on every sample, even when no new line came, so a callback keyed on
            // seen.Count sees the scene for as long as that line stays up.
            check(lines);
            Do("wait 0.25");
        }
        return lines;
    }

    // As the map's Go does it (the boss level is locked in a first run).
    static void PlayLevel(int id)
    {
        Program.Boot("Map");
        Game.instance.loadLevel(id);
        Do("wait 3");
    }

    /// <summary>
    /// Clicks through the opening line, waits four seconds for the door, presses Ready and returns
    /// the scene's Boss, so the fight is running when the caller takes over.
    /// </summary>
    static Boss BossFight()
    {
        PlayLevel(Game.ID_LEVEL_BOSS);
        Do("click dialogue_panel", "wait 4", "click button_ready");
        return Object.FindObjectOfType<Boss>();
    }

    /// <summary>
    /// A bare DialogueData with only its id set, enough for tests that call dialogueEnded directly.
    /// </summary>
    static DialogueData Dialogue(int id)
    {
        DialogueData data = ScriptableObject.CreateInstance<DialogueData>();
        data.id = id;
        return data;
    }

    [Fact]
    public void StoryIntroSaysSixLinesRunsThePuppetSwitchesTheMusicTintsThenOpensTheMap()
    {
        Program.Boot("Story");
        Story_v2 story = Object.FindObjectOfType<Story_v2>();
        story.dialogues[5].clipAudio = null; // a line without a voice clip is still said, then the map opens
        string musicAtLine3 = null, musicAtLine6 = null;
        Color tint = Color.white;
        bool puppetTookTheCrystal = false;
        // The callback saves the music at the third line, and at the sixth it saves the music, the
        // background tint and the puppet state while that line is still up and before the map
        // loads.
        List<string> lines = Lines("Story", seen =>
        {
            if (seen.Count == 3) musicAtLine3 = MusicManager.getInstance().getNameCurrentClip();
            if (seen.Count != 6) return;
            musicAtLine6 = MusicManager.getInstance().getNameCurrentClip();
            tint = story.Tint_Background.tintObject.color;
            puppetTookTheCrystal = story.animationPuppet.crystal.parent == story.animationPuppet.puppetTransform
                && story.animationPuppet.effectBad.activeInHierarchy;
        });
        Assert.Equal(Values("intro_1_0", "intro_1_1", "intro_2_0", "intro_2_1", "intro_3_0", "intro_3_1"), lines);
        Assert.Equal("Long ago, the sky kingdom floated in peace.", lines[0]);
        // The music must turn to StoryDark between line three and line six, and by line six the
        // crystal must sit under the puppet with its bad effect active.
        Assert.True(musicAtLine3 != "StoryDark" && musicAtLine6 == "StoryDark" && puppetTookTheCrystal);
        // Red and blue of the tint must be within 0.02 of colorTo, so the tint has all but
        // finished by the sixth line.
        Assert.True(Mathf.Abs(tint.r - story.Tint_Background.colorTo.r) < 0.02f && Mathf.Abs(tint.b - story.Tint_Background.colorTo.b) < 0.02f);
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void EndingSaysFiveLinesRaisesTheThroneWithThePlayerThenOpensTheMap()
    {
        Program.Boot("StoryEnd");
        Story_End story = Object.FindObjectOfType<Story_End>();
        bool seatedHigh = false;
        List<string> lines = Lines("StoryEnd", seen =>
        {
            Transform throne = story.throne.go.transform;
            // seatedHigh is reassigned on every sample, so it ends true only if the last sample
            // taken in this scene has five lines, the throne above y -1.5 and the player parented
            // to it.
            seatedHigh = seen.Count == 5 && throne.position.y > -1.5f && story.animationPlayer.animationPlayer.transform.parent == throne;
        });
        Assert.Equal(Values("end_1_0", "end_1_1", "end_2_0", "end_2_1", "end_3_0"), lines);
        Assert.True(seatedHigh && Application.loadedLevelName == "Map");
    }

    [Fact]
    public void Tutorial1TalksSlidesTheHooksReplaysTheElderThenPlaysToTheGemGoalAndWins()
    {
        Program.Boot("Map");
        // Goes through the map's own level and Go buttons, unlike PlayLevel.
        Do("wait 1", "click level_1", "click button_go", "wait 3");
        var manager = Object.FindObjectOfType<TutorialManager_tuto01>();
        Elder elder = manager.elder;
        Assert.Equal((Value("tutorial_1_0"), Level.LevelState.CINEMATIC), (Shown(), State));
        Do("click dialogue_panel", "wait 1");
        Assert.Equal(Value("tutorial_1_1"), Shown());
        Do("click dialogue_panel", "wait 1");
        List<IObject> hooks = manager.step2Info.listHook;
        // Just after the second line the panel is gone and the first hook is between y 2.1 and
        // 6.9, still moving.
        Assert.True(Shown() == null && hooks[0].transform.position.y > 2.1f && hooks[0].transform.position.y < 6.9f);
        Do("wait 1.6");
        // 1.6 seconds later it rests at exactly (-3, 2, 0).
        Assert.Equal(new Vector3(-3, 2, 0), hooks[0].transform.position);
        bool hand = false, line = false, sound = false;
        // Waits up to 100 steps of 0.02 s for the replay to start, then samples every step while
        // it plays; the flags are or-ed, so each part has to show only once.
        for (int i = 0; i < 100 && !elder.isPlaying; i++) Do("wait 0.02");
        while (elder.isPlaying)
        {
            hand |= elder.animationInfo.handHooked.activeSelf;
            line |= elder.lineHook.gameObject.activeSelf;
            sound |= elder.audio.isPlaying;
            Do("wait 0.02");
        }
        Assert.True(hand && line && sound);
        Do("wait 4.5");
        // Once the replay is over, both hooks are hidden and the next line is up.
        Assert.False(hooks[0].gameObject.activeSelf || hooks[1].gameObject.activeSelf);
        Assert.Equal(Value("tutorial_1_2"), Shown());
        // Four more clicks run through the remaining lines, after which Ready is shown and Skip is
        // not.
        Do("click dialogue_panel", "wait 1", "click dialogue_panel", "wait 1", "click dialogue_panel", "wait 1", "click dialogue_panel", "wait 0.5");
        Assert.True(Obj("button_ready") != null && Obj("button_skip") == null);
        // The effect must be parented to the jump button.
        Assert.Same(Obj("button_jump").transform, manager.effectButton.transform.parent);
        Do("click button_ready", "wait 0.3", "click button_jump", "wait 3");
        // One jump must collect at least the gems step three needs, which brings the closing line
        // in CINEMATIC state.
        Assert.True(Level.getInstance().numberGemsCollected >= manager.step3Info.nbGemNeeded);
        Assert.Equal((Value("tutorial_1_6"), Level.LevelState.CINEMATIC), (Shown(), State));
        Do("click dialogue_panel", "wait 0.5");
        Assert.Equal(Level.LevelState.END_WIN, State);
    }

    [Fact]
    public void BossLevelTalksOpensTheDoorFightsExplodesWinsAndNextOpensTheEnding()
    {
        PlayLevel(Game.ID_LEVEL_BOSS);
        BossManager manager = Object.FindObjectOfType<BossManager>();
        Assert.Equal(Value("boss_0_0"), Shown());
        Do("click dialogue_panel", "wait 0.5");
        // Dismissing the first line starts the mini boss animation, and a second later the door
        // animation, with Ready still hidden.
        Assert.True(manager.miniBossAnimation.isPlaying);
        Do("wait 1");
        Assert.True(manager.doorAnimation.isPlaying && Obj("button_ready") == null);
        // 2.5 more seconds bring Ready; after one jump the loop waits up to 400 steps of 0.02 s,
        // eight seconds, for health to reach 0.
        Do("wait 2.5", "click button_ready", "wait 0.3", "click button_jump");
        Boss boss = manager.boss;
        for (int i = 0; i < 400 && boss.health > 0; i++) Do("wait 0.02");
        Assert.Equal((0, WeakSpot.StateEye.DEAD, WeakSpot.StateEye.DEAD), (boss.health, boss.weakSpot_left.state, boss.weakSpot_right.state));
        Do("wait 0.5");
        // Half a second after death the level is still RUNNING with the explosion effect present;
        // the win comes about four seconds after death.
        Assert.True(State == Level.LevelState.RUNNING && GameObject.Find("effect_boss_explosion(Clone)") != null);
        Do("wait 3.5");
        Assert.Equal(Level.LevelState.END_WIN, State);
        Do("click button_next", "wait 1");
        Assert.Equal("StoryEnd", Application.loadedLevelName);
    }

    [Fact]
    public void ElderReplaysBySampleTimeAndSoundsOncePerHookThenRewinds()
    {
        Program.Boot("Map");
        Record record = ScriptableObject.CreateInstance<Record>();
        // Eleven samples 0.1 s apart with x equal to the sample index, so the expected x at any
        // time is the index of the first sample not earlier than it.
        for (int i = 0; i <= 10; i++) record.infos.Add(new InfoPosition(i * 0.1f, new Vector2(i, 0)));
        // The hook turns on at 0.15 and 0.6 s and off at 0.45 and 0.9 s, giving two hook spans, at
        // (2, 3) and (8, 3).
        record.infoState.AddRange(new[] { new StatePlayerRecord(0, false), new StatePlayerRecord(0.15f, true, new Vector2(2, 3)),
            new StatePlayerRecord(0.45f, false), new StatePlayerRecord(0.6f, true, new Vector2(8, 3)), new StatePlayerRecord(0.9f, false) });
        Elder elder = null;
        EngineHost.Build(() => elder = SceneStory.Elder("Elder", null, -5, 1));
        // A named prefab, so its clones can be counted afterwards.
        elder.effectHook = EngineHost.Prefab(new GameObject("hook_mark"));
        int ends = 0, last = 0;
        elder.OnRecordEnd += r => ends++;
        Do("wait 0.1");
        elder.playRecord(record);
        // Steps one frame at a time until the replay stops, checking index, hook line and x every
        // frame.
        for (EngineHost.Step(); elder.isPlaying; EngineHost.Step())
        {
            // First sample whose time is at or after currentTime; at 0.25 s that is index 3, whose
            // x is 3.
            int expected = record.infos.FindIndex(s => s.time >= elder.currentTime);
            // The index must match and must never go back.
            Assert.True(expected == elder.currentIndicePos && expected >= last);
            // The hook line must be shown exactly while the current state is a hook state.
            Assert.Equal(record.infoState[elder.currentIndiceState].isHook, elder.lineHook.gameObject.activeSelf);
            // x must equal the index to three places; the assignment also keeps this index for the
            // next frame's check.
            Assert.Equal(last = expected, elder.transform.position.x, 3);
        }
        // Two hook spans must leave two marks: one per hook, not one per frame.
        Assert.Equal(2, System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == "hook_mark(Clone)").Length);
        Assert.Equal((1, "idle"), (ends, elder.boneAnimation.CurrentClipName));
        elder.reset();
        // reset must rewind both indices and put the elder back at (-5, 1, 0), where it was built.
        Assert.Equal((0, 0, new Vector3(-5, 1, 0)), (elder.currentIndicePos, elder.currentIndiceState, elder.transform.position));
    }

    [Fact]
    public void TutorialStepsFollowTheDialogueIdsSkipAndADeathReplaysFromDialogue0()
    {
        PlayLevel(1);
        var first = Object.FindObjectOfType<TutorialManager_tuto01>();
        // Ending dialogue 7 must keep the level CINEMATIC and add no hooks to step two's list.
        first.dialogueEnded(Dialogue(7));
        Assert.True(State == Level.LevelState.CINEMATIC && first.step2Info.listHook.Count == 0);
        Do("click button_skip", "wait 0.1");
        // After Skip the panel is gone and Ready shows while the step-three platform is still
        // hidden.
        Assert.True(Obj("button_ready") != null && Obj("dialogue_panel") == null && !first.step3Info.plateform.activeSelf);
        Do("click button_ready", "wait 4");
        // Four seconds after Ready the first line is back, with Skip offered and the platform now
        // active.
        Assert.Equal(Value("tutorial_1_0"), Shown());
        Assert.True(Obj("button_skip") != null && first.step3Info.plateform.activeSelf);
        first.dialogueEnded(Dialogue(1));
        Assert.NotNull(Obj("button_ready"));
        // After the boss's story, tutorial 2 still replays its dialogue on a death, without Ready.
        BossFight();
        Game.instance.loadLevel(2);
        Do("wait 3");
        var second = Object.FindObjectOfType<TutorialManager_tuto02>();
        CameraFollow follow = Camera.main.GetComponent<CameraFollow>();
        // Tutorial 2 starts with the camera held at (0, 1) and its follow script off.
        Assert.True((Vector2)Camera.main.transform.position == new Vector2(0, 1) && !follow.enabled);
        second.dialogueEnded(Dialogue(1));
        Assert.Equal(Level.LevelState.CINEMATIC, State);
        Do("click dialogue_panel", "wait 1", "click dialogue_panel", "wait 0.1");
        // Two clicks through that dialogue turn camera follow back on while the platform stays
        // hidden until Ready.
        Assert.True(follow.enabled && !second.step2Info.plateform.activeSelf);
        Do("click button_ready", "wait 4");
        // After Ready the platform is up, Ready is gone and time runs at normal speed.
        Assert.True(second.step2Info.plateform.activeSelf && Obj("button_ready") == null && Time.timeScale == 1);
        // Only the first three characters of the line must be on the panel.
        Assert.StartsWith(Value("tutorial_2_0").Substring(0, 3), Shown());
    }

    [Fact]
    public void WeakSpotsHurtTheBossReopenTheOtherEyeBreakAndKillThenADeathRestartsTheFightAndZeroHealthExplodesAndWins()
    {
        Boss boss = BossFight();
        Player player = Player.instance;
        WeakSpot eye = boss.weakSpot_left;
        // A hit eye throws the player to six units straight below it.
        Vector3 thrown = eye.transform.position + new Vector3(0, -6, 0);
        boss.weakSpot_right.CloseEye();
        // The first hit takes health from 4 to 3, closes the eye with its closed sprite and hides
        // the pupil, and the right eye must be OPEN again.
        eye.executeOn(player);
        Assert.Equal((3, WeakSpot.StateEye.CLOSE, WeakSpot.spriteEyeClose, false, WeakSpot.StateEye.OPEN),
            (boss.health, eye.state, eye.sprite.CurrentSprite.name, eye.pupil.gameObject.activeSelf, boss.weakSpot_right.state));
        Assert.Equal(thrown, player.transform.position);
        player.transform.position = Vector3.zero;
        // A closed eye does no damage but still throws the player to the same spot.
        eye.executeOn(player);
        Assert.Equal((3, WeakSpot.StateEye.CLOSE, thrown), (boss.health, eye.state, player.transform.position));
        eye.OpenEye();
        // Reopened, the eye dies on this second hit: health drops to 2 and the dead sprite shows.
        eye.executeOn(player);
        Assert.Equal((2, WeakSpot.StateEye.DEAD, WeakSpot.spriteEyeDead), (boss.health, eye.state, eye.sprite.CurrentSprite.name));
        // Touching a dead eye must end the level as END_DEAD.
        eye.executeOn(player);
        Assert.Equal(Level.LevelState.END_DEAD, State);
        Do("wait 4");
        Assert.True(State == Level.LevelState.READY && Obj("button_ready") != null && Shown() == null);
        // Four seconds later the fight waits at READY with no dialogue, health 4, the eye open
        // with health 2 and the door animation not playing.
        Assert.Equal((4, WeakSpot.StateEye.OPEN, 2), (boss.health, eye.state, eye.health));
        Assert.False(Object.FindObjectOfType<BossManager>().doorAnimation.isPlaying);
        Do("click button_ready");
        // Four takeDamage calls take health from 4 to 0.
        for (int i = 0; i < 4; i++) boss.takeDamage(eye, player);
        // Kept to show the arm no longer moves once the boss is dead.
        Vector3 arm = boss.armLeft.transform.localPosition;
        Do("wait 0.1");
        Assert.True(State == Level.LevelState.RUNNING && GameObject.Find("effect_boss_explosion(Clone)") != null);
        // Dead, the arms stay still and a hit during the explosions changes nothing.
        boss.takeDamage(boss.weakSpot_right, player);
        Do("wait 0.5");
        // Health must stay at 0 after the extra hit.
        Assert.Equal((arm, 0), (boss.armLeft.transform.localPosition, boss.health));
        Do("wait 3.5");
        Assert.Equal(Level.LevelState.END_WIN, State);
    }

    [Fact]
    public void ARestartDuringTheBossExplosionsStopsThemAndDoesNotWin()
    {
        Boss boss = BossFight();
        bool won = false;
        // won latches if the level ever enters END_WIN.
        Level.getInstance().OnStateChanged += (level, state, old) => won |= state == Level.LevelState.END_WIN;
        for (int i = 0; i < 4; i++) boss.takeDamage(boss.weakSpot_left, Player.instance);
        // The restart comes 0.2 s into the explosions, and the four-second wait covers the time a
        // win would have taken.
        Do("wait 0.2", "click button_pause", "click button_restart", "click button_ready", "wait 4");
        Assert.False(won);
    }

    [Fact]
    public void BossArmEndsItsCycleAndStopsOnceTheLevelLeavesRunning()
    {
        BossArm arm = BossFight().armLeft;
        Do("wait 0.6", "click button_jump", "wait 3");
        // Three seconds into the fight the arm has left its default position.
        Assert.NotEqual(arm.defaultPosition, arm.transform.localPosition);
        Level.getInstance().WinLevel();
        Do("wait 5");
        Vector3 rest = arm.transform.localPosition;
        // Once the level has left RUNNING, the arm finishes its cycle within 0.05 of its default
        // position.
        Assert.True(Vector3.Distance(arm.defaultPosition, rest) < 0.05f);
        arm.Attack();
        Do("wait 5");
        // A later Attack call must not move it.
        Assert.Equal(rest, arm.transform.localPosition);
    }
}
