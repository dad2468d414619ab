// Localization, level editor, recorder, screenshot, level data tools and small components,
// from the start, then the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Script.DebugInGame;
using Assets.Script.Dialogue;
using Assets.Script.LevelSaving;
using Assets.Script.Tutorial;
using GameStart;
using UnityEngine;
using Xunit;
using H = RectCamera.SIDE_MAGNET_HORIZONTAL;
using Record = Assets.Script.Tutorial.Record;
using V = RectCamera.SIDE_MAGNET_VERTICAL;

/// <summary>
/// Exercises localization, the level editor, the flight recorder, the screenshot key, prefab ids
/// and level paths, and small scene components. It first works through Program.Command lines in
/// booted scenes, then calls the classes directly on hand-built data. LANG picks the system
/// language and GAME_DATA_PATH moves the data folder; Dispose restores the first and clears the
/// second before the World base is disposed. Scene tests advance time with "wait" commands, while
/// component tests step the engine frame by frame with EngineHost.Step or rebuild it with
/// EngineHost.Reset and EngineHost.Build. The recorder test also checks that tutorial 1's elder
/// replays what was just recorded.
/// </summary>
public class ToolsTests : World
{
    /// <summary>
    /// LANG as it was when the test was built, so Dispose can put it back after tests change it.
    /// </summary>
    readonly string lang = Environment.GetEnvironmentVariable("LANG");

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
        base.Dispose();
    }

    /// <summary>
    /// Runs each command in order with its output thrown away.
    /// </summary>
    static void Do(params string[] lines) => Array.ForEach(lines, line => Program.Command(line, TextWriter.Null));
    static GameObject Obj(string name) => Program.Find(name, false);
    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// Screen point in pixels, with z as depth from the camera; the editor tests compare these.
    /// </summary>
    static Vector3 OnScreen(GameObject go) => Camera.main.WorldToScreenPoint(go.transform.position);
    /// <summary>
    /// Vector comparison with a 0.01 tolerance that prints both vectors on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);

    // A level of the main path loaded in the game scene, its player waiting for Ready.
    static void PlayLevel(int id)
    {
        Program.Boot("Map");
        Game.getInstance().loadLevel(id);
        Do("wait 2");
    }

    [Fact]
    public void TextsFollowTheSystemLanguageAndTheCsvComesBackOutAsRead()
    {
        // Set before Boot, so the menu must come up with the French text.
        Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
        Program.Boot("Menu");
        Do("wait 3");
        LocalizationManager manager = LocalizationManager.getInstance();
        Assert.Equal("Jouer", Obj("button_start_text").GetComponent<tk2dTextMesh>().CommittedText);
        // createCSV must give back each line of the CSV file with one trailing comma added and
        // blank lines dropped.
        Assert.Equal(File.ReadAllLines(Content.CsvPath).Select(l => l + ","), manager.createCSV().Split('\n', StringSplitOptions.RemoveEmptyEntries));
        string r = manager.createFile();
        // createFile's text must hold every field of R as an int constant with its current value,
        // in exactly this form.
        Assert.All(typeof(R).GetFields(), f => Assert.Contains("public static int " + f.Name + " =" + f.GetValue(null) + "; \n", r));

        // Keys the game asks for from code, enum names, character data, item dialogues and both
        // story scenes; each must exist with non-empty text in languages 0 and 1.
        var keys = new List<string> { "race", "rate_text", "rate_text_yes", "rate_text_later", "rate_text_no" };
        keys.AddRange(Enum.GetNames(typeof(WorldType)));
        keys.AddRange(Content.Characters.characterInformation.SelectMany(c => new[] { "character_" + c.name, "character_" + c.name + "_desc" }));
        keys.AddRange(Prefabs.Items.Values.SelectMany(p => p.GetComponentsInChildren<DialogueSystem>()).SelectMany(d => d.dialogues).SelectMany(d => d.texts));
        // Each story scene is loaded only long enough to read its dialogue keys.
        Application.LoadLevel("Story");
        Do("wait 0.05");
        keys.AddRange(Find<Story_v2>().dialogues.Select(d => d.text));
        Application.LoadLevel("StoryEnd");
        Do("wait 0.05");
        keys.AddRange(Find<Story_End>().dialogues.Select(d => d.text));
        Assert.DoesNotContain(keys, k => !manager.data.ids.Contains(k) || manager.getValue(0, k) == "" || manager.getValue(1, k) == "");
    }

    [Fact]
    public void TheEditorOpensItsToolboxCreatesDragsPlaysAndStops()
    {
        Program.Boot("Editor");
        Do("wait 1.1");
        Assert.True(Find<DebugHelper>().infoPlayer.init);
        // The toolbox button toggles: the first click shows Create, the second removes it.
        Do("click button_toolbox");
        Assert.NotNull(Obj("button_create"));
        Do("click button_toolbox");
        Assert.Null(Obj("button_create"));
        Do("click button_toolbox", "click button_create");
        GameObject made = Obj("Hook(Clone)");
        Level level = made.transform.parent.GetComponent<Level>();
        // Create puts a Hook under the Level with a Drag component and closes the toolbox.
        Assert.Equal((true, true, null), (level != null, made.GetComponent<Drag>() != null, Obj("button_create")));
        // A new item appears at the screen centre, five units from the camera.
        Near(new Vector3(Screen.width / 2, Screen.height / 2, 5), OnScreen(made));
        Do("drag Hook(Clone) 100 50");
        // Dragging by 100, 50 pixels moves it exactly that far on screen.
        Near(new Vector3(Screen.width / 2 + 100, Screen.height / 2 + 50, 5), OnScreen(made));
        Do("click button_play", "wait 0.2");
        // Play runs time at 1, and the level then counts two hooks.
        Assert.Equal((1f, 2), (Time.timeScale, level.hooks.Count));
        Vector3 at = OnScreen(made);
        Do("drag Hook(Clone) 0 100");
        // While playing, a drag must not move the hook.
        Near(at, OnScreen(made));
        Do("click button_play");
        // A second click on play pauses with time stopped, and dragging works again.
        Assert.Equal((Level.LevelState.PAUSE, 0f), (level.state, Time.timeScale));
        Do("drag Hook(Clone) 0 100");
        Near(at + new Vector3(0, 100), OnScreen(made));
    }

    [Fact]
    public void XRecordsTheFlightIntoTheRecordTheTutorialElderReplays()
    {
        PlayLevel(4);
        Recorder recorder = Player.instance.GetComponent<Recorder>();
        Record record = recorder.record;
        // Counts taken before recording, so only entries added by this run are checked.
        int infos = record.infos.Count, states = record.infoState.Count;
        Do("click button_ready", "key x");
        Assert.True(recorder.isRecording);
        Do("wait 0.3", "click button_jump", "wait 0.5", "click button_jump", "wait 0.5", "key x");
        Assert.False(recorder.isRecording);
        // Times of the samples added between the two x presses.
        List<float> times = record.infos.Skip(infos).Select(i => i.time).ToList();
        Do("wait 0.5");
        // Nothing more may be added once recording has stopped.
        Assert.Equal(infos + times.Count, record.infos.Count);
        // About 1.3 s of recording must give between 60 and 90 samples.
        Assert.InRange(times.Count, 60, 90);
        // Sample i must be at i/60 s: one sample per 60 Hz frame, starting at 0.
        Assert.Equal(times.Select((t, i) => i / 60f), times, (a, b) => Math.Abs(a - b) < 0.001f);
        // Three new states: not hooked, hooked at (0, 2), then released.
        Assert.Equal(new[] { (false, Vector2.zero), (true, new Vector2(0, 2)), (false, Vector2.zero) }, record.infoState.Skip(states).Select(s => (s.isHook, s.positionHook)));
        Game.getInstance().loadLevel(1);
        Do("wait 2");
        Elder elder = Find<Elder>();
        // Tutorial 1's elder must hold this very Record object, not a copy.
        Assert.Same(record, elder.getRecord(0));
        elder.playRecord(elder.getRecord(0));
        Do("wait 0.5");
        // Half a second into the replay the elder stands on one of the recorded positions.
        Assert.Contains(elder.getPosition(), record.infos.Select(i => i.position));
    }

    [Fact]
    public void KSavesAPngOfTheWholeLevelUnderScreens()
    {
        // A unique temporary root for each run.
        string root = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(root, "Data"));
        PlayLevel(4);
        // Directory.Delete throws on a missing folder, so this also shows that loading the level
        // created screens; the k key then has to create it again.
        Directory.Delete(Path.Combine(root, "screens"));
        Do("key k", "wait 0.2");
        byte[] png = File.ReadAllBytes(Path.Combine(root, "screens", "s_level_4.png"));
        Directory.Delete(root, true);
        // The PNG file signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
        // In a PNG these eight bytes are the header chunk's width and height, so they fix the
        // image size.
        Assert.Equal(new byte[] { 0, 0, 5, 0, 0, 0, 2, 0xd0 }, png.Skip(16).Take(8));
        // After the shot the camera is orthographic, size 18, centred at (6, 4), and no Screenshot
        // component is left.
        Assert.Equal((true, 18f), (Camera.main.orthographic, Camera.main.orthographicSize));
        Assert.Equal(new Vector2(6, 4), (Vector2)Camera.main.transform.position);
        Assert.Null(Find<Screenshot>());
    }

    [Fact]
    public void AssetIdsTheCsvAndPathReorderingWorkOnTheStartsWorld()
    {
        Program.Boot("Map");
        int hook = Prefabs.Id("Hook"), count = Prefabs.Assets.assets.Count;
        // A known path's id is the same on every call and maps back to its path.
        Assert.Equal((hook, "Prefabs/Hook"), (Prefabs.Id("Hook"), Prefabs.Assets.getPathPrefab(hook)));
        // An unknown path gets count as its id on both calls.
        Assert.Equal((count, count), (Prefabs.Assets.getIdPrefab("Prefabs/New"), Prefabs.Assets.getIdPrefab("Prefabs/New")));
        PathLevel path = Content.World.pathsLevel[0];
        // Rows of the main path in the debug CSV; the last field, minus its semicolon, is the
        // level's save name.
        string[] csv = DebugGameData.getCSV(GameData.Instance).Split('\n').Where(l => l.StartsWith(" ; main;")).ToArray();
        Assert.Equal(path.levels.Select(l => l.levelSave.name), csv.Select(l => l.Split(" ; ").Last().TrimEnd(';')));
        List<int> ids = path.levels.Select(l => l.id).ToList();
        // Trace from ids a, b, c, d, e…: true moves a one later (b, a, c, d…), moving the last one
        // later changes nothing, false moves c one earlier (b, c, a, d…), removing d leaves b, c,
        // a, e…, and the unknown id -5 changes nothing.
        path.moveUpLevel(ids[0], true);
        path.moveUpLevel(ids.Last(), true);
        path.moveUpLevel(ids[2], false);
        path.removeLevel(ids[3]);
        path.removeLevel(-5);
        Assert.Equal(new[] { ids[1], ids[2], ids[0] }.Concat(ids.Skip(4)), path.levels.Select(l => l.id));
    }

    [Fact]
    public void SmallComponentsDoTheirPartOnTheTitleAndTheMap()
    {
        Program.Boot("Menu");
        Do("wait 3", "click button_rate");
        // Title and rate button must have been scaled away from one.
        Assert.NotEqual(Vector3.one, Obj("title").transform.localScale);
        Assert.NotEqual(Vector3.one, Obj("button_rate").transform.localScale);
        // Exactly one rate pop-up, titled with the button's text.
        Assert.Equal(LocalizationManager.Get(R.button_rate), AndroidRateUsPopUp.created.Single().title);
        Application.LoadLevel("Map");
        Do("wait 1");
        Vector3 cloud = Obj("cloud_0").transform.position;
        // An unlock effect spawned by hand, to check its spin and that it is gone later.
        GameObject effect = (GameObject)UnityEngine.Object.Instantiate(Prefabs.UnlockEffect);
        Do("wait 1");
        // The cloud drifts 0.3 units to the right in one second.
        Assert.Equal(0.3f, Obj("cloud_0").transform.position.x - cloud.x, 2);
        // In one second the effect turns to 120 degrees about z.
        Assert.Equal(120f, effect.transform.eulerAngles.z, 0);
        ParallaxItem hills = Obj("hills_0").GetComponent<ParallaxItem>();
        Assert.NotEqual(0f, Camera.main.transform.position.y);
        // The hills sit at their saved position plus 0.3 times the camera's height.
        Near(hills.positionOLD + new Vector3(0, Camera.main.transform.position.y * 0.3f), hills.transform.position);
        // After another 6.1 s the effect must be gone; remove ads makes one billing request, with
        // the game's shop id.
        Do("wait 6.1", "click button_remove_ads");
        Assert.True(effect == null);
        Assert.Equal(new[] { ShopManager.gameShopID }, BillingManager.requested);
    }

    [Fact]
    public void TheOutOfRangeMarkGoesWhenThePlayerTouchesIt()
    {
        PlayLevel(4);
        // Tapping Hook_2 must leave an out-of-range mark that lasts at least 0.1 s.
        Do("click button_ready", "tap Hook_2");
        GameObject mark = Obj("effect_hook_outofrange(Clone)");
        Do("wait 0.1");
        Assert.False(mark == null);
        mark.transform.position = Player.instance.transform.position;
        Do("wait 0.1");
        Assert.True(mark == null);
    }

    [Fact]
    public void LoadCsvStripsQuotesAndSizesEveryLanguageAndTheLanguageIsTheSystemsElseEnglish()
    {
        LocalizationManager manager = new GameObject("Localization").AddComponent<LocalizationManager>();
        manager.data = ScriptableObject.CreateInstance<LocalizationData>();
        manager.data.ids = new List<string>();
        manager.data.localizations = new[] { "English", "French" }.Select(_ => ScriptableObject.CreateInstance<LocalizationLanguage>()).ToList();
        manager.data.localizations.ForEach(l => l.Ids = new List<string>());
        // Rows are quoted: id, a note column, then one text per language, with commas kept inside
        // quotes; the "only" row lacks French, which becomes empty, and "none" gets empty text in
        // both.
        manager.loadCSV(new[] { "\"hello\",\" \",\"Hello, you\",\"Salut, toi\"", "\"only\",\"note\",\"Only\"", "\"none\",\" \",\"\",\"\"" });
        Assert.Equal(new[] { "hello", "only", "none" }, manager.data.ids);
        Assert.Equal(new[] { "Hello, you", "Only", "" }, manager.data.localizations[0].Ids);
        Assert.Equal(new[] { "Salut, toi", "", "" }, manager.data.localizations[1].Ids);
        Assert.Equal("Salut, toi", manager.getValue(1, "hello"));
        // Reloading createCSV's own output must leave the French texts as they were.
        manager.loadCSV(manager.createCSV().Split('\n', StringSplitOptions.RemoveEmptyEntries));
        Assert.Equal(new[] { "Salut, toi", "", "" }, manager.data.localizations[1].Ids);

        // Each case gives LANG, the debug flag and the expected language index: French picks 1,
        // German and C fall back to 0, and debug gives 0 even with French.
        foreach (var (env, debug, language) in new[] { ("fr_FR.UTF-8", false, 1), ("de_DE.UTF-8", false, 0), ("C", false, 0), ("fr_FR.UTF-8", true, 0) })
        {
            // Each case starts from a reset engine and builds a new manager.
            EngineHost.Reset();
            Environment.SetEnvironmentVariable("LANG", env);
            EngineHost.Build(() =>
            {
                manager = new GameObject("Localization").AddComponent<LocalizationManager>();
                manager.debug = debug;
                Content.Localization(manager);
            });
            Assert.Equal((language, language == 1 ? "Jouer" : "Start"), (manager.currentLanguage, LocalizationManager.Get(R.Start)));
        }
        // A system language the list lacks takes the list's first.
        EngineHost.Reset();
        Environment.SetEnvironmentVariable("LANG", "it_IT.UTF-8");
        EngineHost.Build(() =>
        {
            manager = new GameObject("Localization").AddComponent<LocalizationManager>();
            Content.Localization(manager).langues.RemoveAll(l => l.langue != SystemLanguage.French);
        });
        Assert.Equal((1, "Jouer"), (manager.currentLanguage, LocalizationManager.Get(R.Start)));
    }

    [Fact]
    public void DragManagerTakesTheDragUnderThePressMovesItWhileHeldAndDropsItOnRelease()
    {
        Program.Boot("Editor");
        DragManager manager = Find<DragManager>();
        GameObject hook = Obj("Hook"), gem = Obj("Gem");
        Vector3 at = OnScreen(hook), gemAt = gem.transform.position;
        // Sets the mouse and steps one frame, so DragManager sees the press or release.
        Action<Vector3, bool> mouse = (p, down) => { Input.SetMouse(p, down); EngineHost.Step(); };
        mouse(at, true);
        Assert.Same(hook.GetComponent<Drag>(), manager.currentDrag);
        mouse(at + new Vector3(40, -40), true);
        // While held, the hook follows the mouse exactly.
        Near(at + new Vector3(40, -40), OnScreen(hook));
        mouse(at, false);
        Assert.Null(manager.currentDrag);
        // A press on empty screen takes nothing.
        mouse(new Vector3(Screen.width * 0.75f, Screen.height * 0.25f), true);
        Assert.Null(manager.currentDrag);
        // Without a Drag component the gem is not taken and does not move.
        UnityEngine.Object.DestroyImmediate(gem.GetComponent<Drag>());
        mouse(OnScreen(gem), true);
        mouse(OnScreen(gem) + new Vector3(50, 0), true);
        Assert.Equal((null, gemAt), (manager.currentDrag, gem.transform.position));
    }

    [Fact]
    public void RecordAddsAStateOnlyWhenTheHookChanges()
    {
        Program.Boot("Map");
        Player player = ((GameObject)UnityEngine.Object.Instantiate(Prefabs.Items["Player"])).GetComponent<Player>();
        Hook hook = ((GameObject)UnityEngine.Object.Instantiate(Prefabs.Items["Hook"], new Vector3(3, 4, 0), Quaternion.identity)).GetComponent<Hook>();
        Record record = ScriptableObject.CreateInstance<Record>();
        record.recordInfoStart(0, player);
        foreach (float t in new[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f })
        {
            // Hooked only at 0.3 and 0.4 s.
            player.hook = t > 0.25f && t < 0.45f ? hook : null;
            record.recordInfo(t, player);
        }
        // Each call adds a position: one from the start plus five.
        Assert.Equal(6, record.infos.Count);
        // States only at changes: the start, hooking at 0.3 with the hook's position, release at
        // 0.5; 0.4 adds none.
        Assert.Equal(new[] { (0f, false, Vector2.zero), (0.3f, true, new Vector2(3, 4)), (0.5f, false, Vector2.zero) }, record.infoState.Select(s => (s.time, s.isHook, s.positionHook)));
        (record, player.hook) = (ScriptableObject.CreateInstance<Record>(), hook);
        record.recordInfoStart(0, player);
        // Starting while hooked opens with a single hook state.
        Assert.True(record.infoState.Single().isHook);
    }

    [Fact]
    public void ItemDataBringsEveryCreatorsSettingsBackThroughLevelLoader()
    {
        Program.Boot("Map");
        string[] names = { "Bumper", "Drawbridge", "HookPath", "HookGear", "FireBall" };
        // Item i at (i, -i), turned 10·i degrees, so loaded transforms can be matched back.
        GameObject[] made = names.Select((n, i) => (GameObject)UnityEngine.Object.Instantiate(Prefabs.Items[n], new Vector3(i, -i, 0), Quaternion.Euler(0, 0, 10 * i))).ToArray();
        Bumper bumper = made[0].GetComponent<Bumper>();
        Drawbridge bridge = made[1].GetComponent<Drawbridge>();
        bumper.bumperForce = 12;
        (bridge.startPosition, bridge.endPosition, bridge.ID, bridge.speedGoDown, bridge.bridgeGoDown) = (new Vector2(1, -1), new Vector2(1, 3), 9, 0.3f, false);
        MoverPath path = made[2].GetComponent<MoverPath>();
        (path.waypoints, path.speed) = (new List<Vector2> { new Vector2(2, -2), new Vector2(4, 0) }, 2.5f);
        HookGear gear = made[3].GetComponent<HookGear>();
        gear.setID(9);
        gear.valueInc = 0.02f;
        MoverFireBall fire = made[4].GetComponent<MoverFireBall>();
        (fire.diff, fire.time, fire.timeFall, fire.waitTime) = (new Vector2(0, 6), 1.5f, 0.7f, 0.2f);
        ICreateComponent[] creators = { bumper.getCreator(), bridge.getCreator(), new MoverPath.CreateMoverPathComponent(path), gear.getCreator(), fire.getCreator() };
        LevelSaveData save = ScriptableObject.CreateInstance<LevelSaveData>();
        // The item id is the list index, so creators[item.id] pairs each item with its own
        // creator.
        save.items = made.Select((go, i) => new ItemData(go.transform, Prefabs.Id(names[i]), i)).ToList();
        save.items.ForEach(item => item.addCreatorComponent(creators[item.id]));
        save.itemsToBase64();
        Array.ForEach(made, UnityEngine.Object.DestroyImmediate);
        LevelSaveData copy = ScriptableObject.CreateInstance<LevelSaveData>();
        // Only the base64 form reaches the copy, so every setting has to survive serialization.
        copy.itemsBase64 = save.itemsBase64;
        LevelLoader loader = new GameObject("loader").AddComponent<LevelLoader>();
        loader.autoDestroyWhenDone = true;
        Transform[] items = null;
        loader.OnLoadingDone += (l, level) => items = level.transform.Cast<Transform>().ToArray();
        loader.loadLevel(copy);
        Do("wait 0.2");
        int job = 0;
        AssetsManager.Instance.OnLoadingFinishJobId += id => job = id;
        // An empty asset job with id 7 must still finish and report its id.
        AssetsManager.Instance.loadAssetsAsync(new List<int>(), 7);
        Do("wait 0.2");
        // The loader has destroyed itself and every loaded item is still there.
        Assert.True(loader == null && job == 7 && items.All(t => t != null));
        // Rotations are rounded to whole degrees before comparing.
        Assert.Equal(save.items.Select(i => (i.x, i.y, i.az)), items.Select(t => (t.position.x, t.position.y, Mathf.Round(t.eulerAngles.z))));
        Assert.Equal(12f, items[0].GetComponent<Bumper>().bumperForce);
        bridge = items[1].GetComponent<Drawbridge>();
        Assert.Equal((new Vector2(1, -1), new Vector2(1, 3), 9, 0.3f, false), (bridge.startPosition, bridge.endPosition, bridge.ID, bridge.speedGoDown, bridge.bridgeGoDown));
        Assert.Equal((path.waypoints[1], 2.5f), (items[2].GetComponent<MoverPath>().waypoints[1], items[2].GetComponent<MoverPath>().speed));
        Assert.Equal((9, 0.02f), (items[3].GetComponent<HookGear>().getID(), items[3].GetComponent<HookGear>().valueInc));
        fire = items[4].GetComponent<MoverFireBall>();
        Assert.Equal((new Vector2(0, 6), 1.5f, 0.7f, 0.2f), (fire.diff, fire.time, fire.timeFall, fire.waitTime));
    }

    [Fact]
    public void SaverManagerLinksEveryLevelSwapsBothWaysAndSetsTheGemsToUnlock()
    {
        // Three levels, with medal gem counts of 5, 7 and the default.
        GameData data = TestGame.Data(TestGame.Level(1, gemsMedal: 5), TestGame.Level(2, gemsMedal: 7), TestGame.Level(3));
        SaverManager saver = ScriptableObject.CreateInstance<SaverManager>();
        saver.worldAndLevelManager = data.WorldsAndLevels;
        saver.init();
        Assert.Equal(new[] { 1, 2, 3 }, saver.links.Select(l => l.id));
        SaverManager.LevelAllScene one = saver.getLevelWithId(1), two = saver.getLevelWithId(2), three = saver.getLevelWithId(3);
        saver.swap(1, 2);
        // swap(1, 2) changes both links and both levels' ids.
        Assert.Equal((two, 1, one, 2), (saver.getLevelWithId(1), two.id, saver.getLevelWithId(2), one.id));
        saver.swap(2, 7);
        saver.swap(7, 7);
        // Swapping 2 to the unused id 7 moves level one there and leaves 2 empty; swap(7, 7)
        // changes nothing.
        Assert.Equal((one, 7), (saver.getLevelWithId(7), one.id));
        Assert.Null(saver.getLevelWithId(2));
        saver.save();
        // After save the links are ids 1, 3 and 7.
        Assert.Equal(new[] { (1, two), (3, three), (7, one) }, saver.links.Select(l => (l.id, l)).OrderBy(l => l.id));

        saver.setNumberOfGemUnlock(data.WorldsAndLevels.pathsLevel[0], 0.5f, 2);
        // With 0.5 and 2, the path's levels need 2, 4 and 7 to unlock.
        Assert.Equal(new[] { 2, 4, 7 }, data.WorldsAndLevels.pathsLevel[0].levels.Select(l => l.levelDescription.nbParamToUnlock));
    }

    [Fact]
    public void RectCameraPutsItsRectangleAgainstTheChosenSidesOfTheView()
    {
        GameObject camera = new GameObject("camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>().transform.position = new Vector3(3, 2, -10);
        // Half height and half width of the view ten units from the camera, for a 60-degree field
        // of view and the screen's aspect ratio.
        float h = 10 * Mathf.Tan(30 * Mathf.Deg2Rad), w = h * Screen.width / Screen.height;
        // A 2 by 1 rect against the left and top edges sits one unit in from the left and half a
        // unit down from the top; MIDDLE centres on the camera's axis, and NONE leaves the rect's
        // own 7 or -1.
        foreach (var (horizontal, vertical, corner) in new[] { (H.LEFT, V.TOP, new Vector3(3 - w + 1, 2 + h - 0.5f)),
            (H.RIGHT, V.BOTTOM, new Vector3(3 + w - 1, 2 - h + 0.5f)), (H.MIDDLE, V.NONE, new Vector3(3, -1)), (H.NONE, V.MIDDLE, new Vector3(7, 2)) })
        {
            RectCamera rect = new GameObject("rect").AddComponent<RectCamera>();
            rect.transform.position = new Vector3(7, -1, 0);
            (rect.rectangle, rect.horizontal, rect.vertical, rect.setCorner) = (new Rect(0, 0, 2, 1), horizontal, vertical, true);
            EngineHost.Step();
            Near(corner, rect.transform.position);
        }
    }

    [Fact]
    public void TheMapsMaskFadesInToHalfThenOutToNothingAndHides()
    {
        Program.Boot("Map");
        Do("wait 1", "click level_1");
        tk2dSprite mask = Obj("mask").GetComponent<tk2dSprite>();
        // Twenty frames, with alpha rounded to three places.
        Func<List<float>> frames = () => Enumerable.Range(0, 20).Select(_ => { EngineHost.Step(); return (float)Math.Round(mask.color.a, 3); }).ToList();
        List<float> fade = frames();
        // Fading in, alpha never drops and it ends at 0.5.
        Assert.Equal(fade.OrderBy(a => a), fade);
        Assert.Equal(0.5f, fade.Last());
        Do("click button_close");
        fade = frames();
        Assert.Equal(fade.OrderByDescending(a => a), fade);
        // After close, alpha never rises, ends at 0, and the mask is inactive.
        Assert.Equal((0f, false), (fade.Last(), mask.gameObject.activeSelf));
    }
}
