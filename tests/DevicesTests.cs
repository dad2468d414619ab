// Level devices and hazards from the start: Forest 2 played with its commands (gear and
// drawbridge, lever), then the rules the devices rest on, each on the start's level that holds it.
using System.IO;
using GameStart;
using UnityEngine;
using Xunit;

public class DevicesTests : World
{
    /// <summary>
    /// Runs each line through the start's command interpreter and throws its output away.
    /// </summary>
    static void Do(params string[] lines)
    {
        foreach (string line in lines) Program.Command(line, TextWriter.Null);
    }

    /// <summary>
    /// Looks up a named object with Program.Find and returns its T component.
    /// </summary>
    static T Item<T>(string name) where T : Component => Program.Find(name, false).GetComponent<T>();

    /// <summary>
    /// Name of the sprite definition that the component's tk2dSprite shows at the moment.
    /// </summary>
    static string Sprite(Component c) => c.GetComponent<tk2dSprite>().CurrentSprite.name;

    static Player P => Player.instance;

    static Level L => Level.getInstance();

    // As the map's Go does it, up to the level's Ready.
    static void PlayLevel(int id)
    {
        Program.Boot("Map");
        Game.instance.loadLevel(id);
        // Three seconds bring the level to its Ready state with nothing pressed yet; tests that
        // need play click button_ready themselves.
        Do("wait 3");
    }

    // The level running with the player held still where the test puts it.
    static void Hold(int id)
    {
        PlayLevel(id);
        Do("click button_ready", "wait 0.1");
        // The ready click and 0.1 s of play start the level before the player is told to wait, so
        // positions set afterwards are where it stays.
        P.wait();
    }

    [Fact]
    public void ForestTwo_GearRaisesTheBridgeWhileSwungAndTheTappedLeverLightsItsHookForItsTime()
    {
        // Level id 5 is Forest 2, the level holding the gear, drawbridge, lever, bomb, one-way
        // hook and shooter used below.
        PlayLevel(5);
        Drawbridge bridge = Item<Drawbridge>("Drawbridge");
        HookActivate leverHook = Item<HookActivate>("hook_activate");
        Assert.Equal("hook_activate_off", Sprite(leverHook));

        // The tap at 0.3 s lights the lever hook, and its sprite switches from off to on.
        Do("click button_ready", "wait 0.3", "tap lever");
        Assert.True(leverHook.isActivated());
        Assert.Equal("hook_activate_on", Sprite(leverHook));

        // First hook, second hook, then the gear, turning the way that raises the bridge.
        Do("click button_jump", "wait 1.1", "click button_jump", "wait 0.45", "click button_jump");
        // The waits time the swings so that the second jump catches Hook_2 and the later pair
        // reaches HookGear.
        Assert.Equal("Hook_2", P.hook.name);
        Do("wait 1.3", "click button_jump", "wait 0.3", "click button_jump");
        Assert.Equal("HookGear", P.hook.name);
        Assert.True(P.isClockWise);
        Do("wait 1.5");
        // After 1.5 s on the gear the bridge is above y -1; its closed place is y -2, as the
        // clamping test shows.
        Assert.True(bridge.transform.position.y > -1f, "the bridge rises toward its end");
        Assert.NotEqual(0f, Item<Transform>("gear").eulerAngles.z);
        // Since the tap, waits of 1.1, 0.45, 1.3, 0.3 and 1.5 s add up to 4.65 s. That is past the
        // lever's time, which runs out between 3.8 and 4.1 s in the timer test below.
        Assert.False(leverHook.isActivated());

        float up = bridge.transform.position.y;
        // Jumping again leaves the gear, and half a second later the bridge has dropped more than
        // 0.3.
        Do("click button_jump", "wait 0.5");
        Assert.Null(P.hook);
        Assert.True(bridge.transform.position.y < up - 0.3f, "let go, the bridge goes back down");
    }

    [Fact]
    public void TapsClickTheHookTheBlockAndTheBlockSpamAfterItsCount()
    {
        // Level 8 holds a hook, a plain block and a block spam.
        Hold(8);
        P.transform.position = new Vector3(0, 0.5f, 0);
        Do("tap Hook");
        Assert.Equal("Hook", P.hook.name);

        Do("tap Block");
        // A plain block is removed on the first tap.
        Assert.Null(Program.Find("Block", false));
        BlockSpam spam = Item<BlockSpam>("BlockSpam");
        Do("tap BlockSpam", "tap BlockSpam", "tap BlockSpam");
        // After three taps nbHit reads -1 and the block spam still stands; only the fourth tap
        // removes it.
        Assert.Equal(-1, spam.nbHit);
        Assert.NotNull(Program.Find("BlockSpam", false));
        Do("tap BlockSpam");
        Assert.Null(Program.Find("BlockSpam", false));
    }

    [Fact]
    public void DrawbridgeValueIsClampedToZeroOneAndSetsItsPlaceBetweenStartAndEnd()
    {
        Hold(5);
        // Object ID 7 of level 5 is its drawbridge, which runs from (12, -2) at value 0 to (12, 2)
        // at value 1.
        Drawbridge bridge = L.getObjectWithID(7).GetComponent<Drawbridge>();
        // 1.7 is clamped to 1, which puts the bridge at its end position.
        bridge.setValue01(1.7f);
        Assert.Equal(1f, bridge.getValue());
        Assert.Equal(new Vector3(12, 2, -0.1f), bridge.transform.position);
        bridge.setValue01(-0.5f);
        Assert.Equal(0f, bridge.getValue());
        Assert.Equal(new Vector3(12, -2, -0.1f), bridge.transform.position);
        bridge.setValue01(0.25f);
        // 0.25 places it a quarter of the way: -2 + 0.25 × 4 = -1.
        Assert.Equal(-1f, bridge.transform.position.y, 3);
    }

    [Fact]
    public void GearMovesItsBridgeByTheTurningDirectionBothWaysOnlyWithGoBothWay()
    {
        Hold(5);
        HookGear gear = Item<HookGear>("HookGear");
        Drawbridge bridge = Item<Drawbridge>("Drawbridge");
        P.isClockWise = true;
        // activate links the gear to its bridge as target, and the turn follows P.isClockWise.
        gear.activate();
        Assert.Same(bridge, gear.target);
        Do("wait 0.5");
        float v = bridge.getValue();
        Assert.True(v > 0.15f, "clockwise raises");

        P.isClockWise = false;
        Do("wait 0.2");
        Assert.True(bridge.getValue() < v, "the other way lowers with goBothWay");
        // goBothWay is changed while the gear is turning, and the next 0.2 s already follows the
        // new rule.
        gear.goBothWay = false;
        v = bridge.getValue();
        Do("wait 0.2");
        Assert.True(bridge.getValue() > v, "without goBothWay both ways raise");

        // Once deactivated, the gear lets the bridge fall back without any input.
        gear.deactivate();
        v = bridge.getValue();
        Do("wait 0.5");
        Assert.True(bridge.getValue() < v, "let go, it goes down");
    }

    // A gear and a bridge placed as they are, not by the level's creators, and a gear whose ID no bridge has.
    [Fact]
    public void GearFindsAnUnlistedBridgeByItsIDAndWithoutABridgeIsAPlainHook()
    {
        Hold(5);
        // Instantiates a prefab from Prefabs.Items at (x, 2) and returns its T component.
        T Place<T>(string prefab, float x) where T : Component =>
            ((GameObject)Object.Instantiate(Prefabs.Items[prefab], new Vector3(x, 2, 0), Quaternion.identity)).GetComponent<T>();
        Drawbridge bridge = Place<Drawbridge>("Drawbridge", 0);
        // The bridge's ID 9 matches gear.setID(9), which is how the gear finds it; lone gets 8,
        // which no bridge has.
        bridge.ID = 9;
        bridge.endPosition = new Vector2(0, 4);
        HookGear gear = Place<HookGear>("HookGear", -9), lone = Place<HookGear>("HookGear", 1);
        gear.setID(9);
        lone.setID(8);
        Do("wait 0.1");
        P.isClockWise = true;
        gear.activate();
        Do("wait 0.3");
        Assert.Same(bridge, gear.target);
        Assert.True(bridge.getValue() > 0.1f && gear.gear.transform.eulerAngles.z != 0);

        // At (1, 0) the player is below lone at (1, 2). With no bridge to drive, lone hooks and
        // unhooks like a plain hook.
        P.transform.position = new Vector3(1, 0, 0);
        lone.selectHook(P);
        Assert.Same(lone, P.hook);
        P.unHook();
        Assert.Null(P.hook);
    }

    [Fact]
    public void ActivateTimerTurnsTheTimedHookOffAndLetsThePlayerGoAnUntimedOneStaysOn()
    {
        Hold(5);
        HookActivate lever = Item<HookActivate>("hook_activate");
        HookActivate button = Item<HookActivate>("hook_button");
        // activate(null) turns both on without a player; the lever is timed and the button is not.
        lever.activate(null);
        button.activate(null);
        // (6, 5) is where the player is put so that the lever can be hooked.
        P.transform.position = new Vector3(6, 5, 0);
        lever.selectHook(P);
        Assert.Same(lever, P.hook);

        // Still on at 3.8 s and off by 4.1 s, so the timer ends in between; turning off also drops
        // the player's hook.
        Do("wait 3.8");
        Assert.True(lever.isActivated());
        Assert.Same(lever, P.hook);
        Do("wait 0.3");
        Assert.False(lever.isActivated());
        Assert.Equal("hook_activate_off", Sprite(lever));
        Assert.Null(P.hook);
        Assert.True(button.isActivated());
    }

    [Fact]
    public void BombFuseExplodesAfterItsTimeKillsTheHookedPlayerLeavesTheHooksAndComesBackOnRestart()
    {
        Hold(5);
        HookBomb bomb = Item<HookBomb>("HookBomb");
        P.transform.position = new Vector3(20, 1, 0);
        // Hooking the bomb lights its fuse.
        bomb.selectHook(P);
        Assert.True(bomb.alreadyLit);

        // Still there at 2.9 s and gone by 3.1 s, so the fuse ends in between. The explosion
        // deactivates the bomb, takes it off L.hooks and ends the level with END_DEAD, because the
        // player was hooked to it.
        Do("wait 2.9");
        Assert.True(bomb.gameObject.activeSelf);
        Assert.Contains(bomb, L.hooks);
        Do("wait 0.2");
        Assert.False(bomb.gameObject.activeSelf);
        Assert.DoesNotContain(bomb, L.hooks);
        Assert.Equal(Level.LevelState.END_DEAD, L.getState());

        // Two seconds after the death the level is at READY again, with the bomb active, back in
        // L.hooks and unlit.
        Do("wait 2");
        Assert.Equal(Level.LevelState.READY, L.getState());
        Assert.True(bomb.gameObject.activeSelf);
        Assert.Contains(bomb, L.hooks);
        Assert.False(bomb.alreadyLit);
    }

    [Fact]
    public void OneWayHookSetsTheTurningDirectionAndTheShooterShootsAlongTheSwing()
    {
        Hold(5);
        // Above the hook going right: a plain hook turns the player one way, the one-way hook its own.
        Hook plain = Item<Hook>("Hook_2");
        P.transform.position = new Vector3(5, 3.5f, 0);
        P.myRigidBody.velocity = new Vector3(5, 0, 0);
        plain.selectHook(P);
        // Coming in going right above the plain hook gives counter-clockwise; the one-way hook,
        // approached the same way, sets clockwise.
        Assert.False(P.isClockWise);
        P.unHook();

        HookOneWay oneWay = Item<HookOneWay>("HookOneWay");
        P.transform.position = new Vector3(24, 4.5f, 0);
        P.myRigidBody.velocity = new Vector3(5, 0, 0);
        oneWay.selectHook(P);
        Assert.True(P.isClockWise);
        P.unHook();

        HookShooter shooter = Item<HookShooter>("HookShooter");
        P.transform.position = new Vector3(28, 1, 0);
        shooter.selectHook(P);
        P.isClockWise = true;
        // The shooter fires when the player lets go, and with clockwise the shot's velocity is
        // (16, 0).
        P.unHook();
        HookShooterProjectil shot = Object.FindObjectOfType<HookShooterProjectil>();
        Assert.Equal(new Vector2(16, 0), shot.velocity);
        Do("wait 0.25");
        // At 16 units a second, 0.25 s moves the shot 4 units along x.
        Assert.True(shot.transform.position.x > 31f);
    }

    [Fact]
    public void FireBallWaitsRisesThenFallsInItsCycle()
    {
        PlayLevel(7);
        MoverFireBall fire = Item<MoverFireBall>("FireBall");
        // wait 1, up 1.2 (from the level's creator), fall 1: from y -4 up by 4.
        float[] times = { 0.5f, 1.6f, 2.7f, 3.0f, 3.7f };
        MoverFireBall.StateFireBall[] states =
        {
            MoverFireBall.StateFireBall.WAITING, MoverFireBall.StateFireBall.UP, MoverFireBall.StateFireBall.DOWN,
            MoverFireBall.StateFireBall.DOWN, MoverFireBall.StateFireBall.WAITING
        };
        // One cycle lasts 1 + 1.2 + 1 = 3.2 s, so at 3.7 s the fireball is waiting at y -4 again.
        float[] ys = { -4f, -1f, -1f, -2.56f, -4f };
        for (int i = 0; i < times.Length; i++)
        {
            // The fireball follows Level.timeLevel, so each step sets the clock directly instead
            // of waiting for it.
            Level.timeLevel = times[i];
            EngineHost.Step();
            Assert.Equal(states[i], fire.state);
            Assert.Equal(ys[i], fire.transform.position.y, 2);
        }
    }

    [Fact]
    public void BatsFlyTheirPathWithTheMoversEase()
    {
        PlayLevel(8);
        MoverPathSimple bats = Item<MoverPathSimple>("BatPath");
        // The bats' iTween is given the mover's ease as its easeType.
        Assert.Equal(bats.ease, bats.obj.GetComponent<iTween>().easeType);
    }

    [Fact]
    public void BeeNestSleepsAttacksWithinItsRadiusGoesHomeBeyondTheOtherAndItsBeeKills()
    {
        Hold(8);
        BeeNest nest = Item<BeeNest>("BeeNest");
        // Where Hold leaves the player, the nest sleeps and has made no bees.
        Do("wait 0.1");
        Assert.Equal(BeeNest.StateBeeNest.SLEEPING, nest.stateBeeNest);
        Assert.Empty(nest.bees);

        // At (12, 1.5) the player is within the attack radius, so the nest turns to ASSAULT and
        // makes nbBee bees.
        P.transform.position = new Vector3(12, 1.5f, 0);
        Do("wait 0.1");
        Assert.Equal(BeeNest.StateBeeNest.ASSAULT, nest.stateBeeNest);
        Assert.Equal(nest.nbBee, nest.bees.Count);
        Transform bee = nest.bees[0].transform;
        float before = Vector3.Distance(bee.position, P.transform.position);
        Do("wait 0.3");
        Assert.True(Vector3.Distance(bee.position, P.transform.position) < before - 0.4f, "the bees chase the player");

        // At (12, -0.5) the nest keeps its ASSAULT; at (12, -3), farther off, it is past the other
        // radius and the nest calls the bees home.
        P.transform.position = new Vector3(12, -0.5f, 0);
        Do("wait 0.1");
        Assert.Equal(BeeNest.StateBeeNest.ASSAULT, nest.stateBeeNest);
        P.transform.position = new Vector3(12, -3f, 0);
        Do("wait 0.1");
        Assert.Equal(BeeNest.StateBeeNest.GO_HOME, nest.stateBeeNest);
        before = Vector3.Distance(bee.position, nest.transform.position);
        Do("wait 0.3");
        Assert.True(Vector3.Distance(bee.position, nest.transform.position) < before - 0.4f, "the bees go home");

        // A bee put on the player kills it within 0.1 s.
        bee.position = P.transform.position;
        Do("wait 0.1");
        Assert.Equal(Level.LevelState.END_DEAD, L.getState());
    }
}
