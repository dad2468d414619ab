// Shop, challenges and achievements from the start, driven by its commands, then the
// rules they rest on: a character's ways to unlock, the shop's lock marks and lock reasons, the
// challenge index kept within the list, each achievement condition and the purchase staying unpaid.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Script.LevelSaving;
using Assets.Script.Shop;
using GameStart;
using UnityEngine;
using Xunit;

public class ShopChallengeTests : World
{
    // The game's paid and shared marks live in statics for the process, as in Unity: each test starts unpaid.
    public override void Dispose()
    {
        foreach (string field in new[] { "playerHasPaidTheGame", "HaveShareFB" })
        {
            // Each field is looked up by name through reflection, so if either is renamed GetField
            // returns null and the reset throws.
            typeof(ShopManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }
        base.Dispose();
    }

    static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Command(line, TextWriter.Null);
        }
    }

    static GameObject Obj(string name) => Program.Find(name, false);

    static string Text(string name) => Obj(name).GetComponent<tk2dTextMesh>().CommittedText;

    static string Sprite(GameObject go) => go.GetComponent<tk2dSprite>().CurrentSprite.name;

    // The lock mark of a shop icon, or null when it is hidden.
    static string Lock(string character)
    {
        // Every shop icon is expected to have a child named lock.
        GameObject mark = Obj("icon_" + character).transform.FindChild("lock").gameObject;
        return mark.activeSelf ? Sprite(mark) : null;
    }

    static Vector3 At(string name) => Obj(name).transform.position;

    /// <summary>
    /// This singleton records the achievements reported and the UI screens shown, and the tests
    /// read those records back.
    /// </summary>
    static GooglePlayManager Services => SA_Singleton<GooglePlayManager>.instance;

    // Ready, then the jump button held through one turn of the first hook, and the end panel.
    static void Win()
    {
        // The wait of 7 s leaves time for the end panel to appear before the next command.
        Do("click button_ready", "wait 0.3", "click button_jump", "wait 7");
    }

    [Fact]
    public void ShopIconsSelectShareEquipBuyQuitAndTheCharacterInPlay()
    {
        PlayerPrefs.SetInt("player_gems", 3);
        Program.Boot("Shop");
        Do("wait 1");
        ShopManager.PositionIcon grid = ShopManager.instance.positionIcon;
        Assert.Equal(8, ShopManager.instance.characterIcons.Count);
        // Icons are placed by their index in the grid: the player at index 0 and the elder at
        // index 5.
        Assert.Equal(grid.getPositionIconFor(0), At("icon_player"));
        Assert.Equal(grid.getPositionIconFor(5), At("icon_elder"));
        var grid4x2 = new ShopManager.PositionIcon { spaceBetween = new Vector2(2, 2), nbIconByLine = 4, nbIconByColumns = 2 };
        // In a grid four icons wide, index 5 is column 5 % 4 = 1 and row 5 / 4 = 1, so with a
        // spacing of 2 it sits at (2, -2).
        Assert.Equal(new Vector3(2, -2, 0), grid4x2.getPositionIconFor(5));
        // Each locked character shows its own mark, while the player character shows none.
        Assert.Equal(new[] { null, "CS_trial_lock_gem", "CS_trial_lock_facebook", "CS_paid_lock_gem" },
            new[] { Lock("player"), Lock("ranger"), Lock("elder"), Lock("demon") });
        Assert.Equal(At("icon_player").x + 0.6f, At("exclamation_mark").x, 3);
        Assert.Equal("The Player, a jumper of the sky.", Text("text_description"));

        // Clicking the ranger moves the selection frame onto it and shows its name, lock reason
        // and the number 5. It gets one full star, and no equip button appears while it is locked.
        Do("click icon_ranger", "wait 1");
        Assert.Equal((Vector2)At("icon_ranger"), (Vector2)At("selection_frame"));
        Assert.Equal(("Ranger", "Red gems needed:", "5"), (Text("text_name"), Text("text_lock_reason"), Text("preview_lock_text")));
        Assert.Equal(new[] { "CS_star_full", "CS_star_empty" }, new[] { Sprite(Obj("star_0")), Sprite(Obj("star_1")) });
        Assert.Null(Obj("button_equip"));

        // The Facebook share records a login and then a post, which unlocks the elder. Equipping
        // it sets character id 5, moves the tick and swaps the preview's material.
        Do("click icon_elder", "click button_facebook_share", "click icon_elder", "click button_equip", "wait 1");
        Assert.Equal(new[] { "Login", "Post" }, SPFacebook.instance.calls.Select(c => c.Split(' ')[0]));
        Assert.Null(Lock("elder"));
        Assert.Equal(5, GameData.Instance.idCurrentCharacter);
        Assert.Equal((Vector2)At("icon_elder"), (Vector2)At("tick"));
        Assert.Equal("character_elder", ShopManager.instance.preview.GetComponent<SmoothMoves.BoneAnimation>().mSwappedMaterials[0].name);

        // Buy only sends a request for the game's product and does not mark it paid. Quit goes to
        // the Map, which shows the shop notification.
        Do("click button_buy_game", "click button_quit", "wait 2");
        Assert.Equal(new[] { ShopManager.gameShopID }, BillingManager.requested);
        Assert.False(ShopManager.PlayerHasPaidTheGame());
        Assert.Equal("Map", Application.loadedLevelName);
        Assert.NotNull(Obj("notification_shop"));

        Do("click level_4", "wait 0.5", "click button_go", "wait 2");
        // The equipped elder carries into play with its own material and a forceUnhook of 0.6.
        Assert.Equal("character_elder", Player.instance.GetComponent<SmoothMoves.BoneAnimation>().mSwappedMaterials[0].name);
        Assert.Equal(0.6f, Player.instance.forceUnhook);
    }

    /// <summary>
    /// Reads the current player's all-time global score on the first challenge's leaderboard.
    /// </summary>
    static GPScore Board() => Services.GetLeaderBoard("leaderboard_challenge_1").GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);

    [Fact]
    public void ChallengeBrowsePlayWinSaveSendLeaderboardGoogleAndQuit()
    {
        Program.Boot("Challenge");
        Do("wait 1");
        // Before any run the first challenge shows dashes for its time, an empty position and no
        // Google button.
        Assert.Equal(("1/2", "Forest 1", "--:--:--", ""),
            (Text("text_challenge_number"), Text("text_challenge_name"), Text("text_your_time"), Text("text_position")));
        Assert.Equal("challenge_preview_1", Sprite(Obj("challenge_preview")));
        Assert.Null(Obj("button_google"));

        // After Next and Play, the second challenge is shown and one second later the scene is
        // still Challenge.
        Do("click button_next", "click button_play", "wait 1");
        Assert.Equal(("2/2", "Desert 2", "challenge_preview_2"), (Text("text_challenge_number"), Text("text_challenge_name"), Sprite(Obj("challenge_preview"))));
        Assert.Equal("Challenge", Application.loadedLevelName);

        Do("click button_previous", "click button_play", "wait 3");
        Assert.Equal("Game", Application.loadedLevelName);
        Win();
        // Challenge id 1000 is the first challenge, and its level keeps its own best.
        LevelDescription.LevelDataPlayer best = ChallengeManager.Instance.getChallengeByID(1000).level.levelDescription.getDataPlayer();
        Assert.True(best.finished);
        GPScore sent = Board();
        // The score is sent as the best time in milliseconds, cut to a long, and ranks first.
        Assert.Equal(((long)(best.player_time * 1000), 1), (sent.score, sent.rank));
        Assert.Equal("Forest challenge 1", Text("end_level_name"));

        Do("click button_end_map", "wait 2");
        Assert.Equal("Challenge", Application.loadedLevelName);
        // The panel shows the best time as the float's own string, with position 1.
        Assert.Equal(("" + best.player_time, "1"), (Text("text_your_time"), Text("text_position")));

        // Winning level 3 fulfils the tutorial achievement, which the next check reports last.
        GameData.Instance.saveLevelWin(3, 999f, 0, new List<int>());
        Do("click button_leaderboard", "click button_achievements", "click button_google_connect", "click button_google");
        Assert.Equal("ach_tutorial_done", Services.reportedAchievements.Last());
        Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.state);
        // The four clicks leave three screens recorded in order, and the last two leave Google
        // Play disconnected.
        Assert.Equal(new[] { "leaderboard leaderboard_challenge_1", "achievements", "leaderboards" }, Services.shownUI);
        Assert.Equal("Not connected", Text("text_google_info"));

        // Disconnected, a slower time is neither kept nor sent.
        float time = best.player_time;
        // A run 5 s slower than the best leaves both the stored best and the sent score as they
        // were.
        ChallengeManager.Instance.saveChallenge(1000, time + 5, 6);
        Assert.Equal(time, ChallengeManager.Instance.getChallengeByID(1000).level.levelDescription.getDataPlayer().player_time);
        Assert.Equal((long)(time * 1000), Board().score);

        Do("click button_quit", "wait 2");
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void AchievementsConnectAtStartAreWonAfterAWinSentAndTheMapButtonOpensThem()
    {
        // Ten gems and one red gem are set so the first win meets both of those achievement
        // thresholds.
        PlayerPrefs.SetInt("player_gems", 10);
        PlayerPrefs.SetInt("player_redGems", 1);
        Program.Boot("Challenge");
        Do("wait 1");
        Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
        Assert.Empty(Services.reportedAchievements);

        Do("click button_play", "wait 3");
        Win();
        // Both achievements are stored as won and as sent to Google, while the time medal
        // achievement is not won by this run.
        Assert.Equal(new[] { "ach_gems_10", "ach_red_gem_1" }, Services.reportedAchievements);
        Assert.True(StoredInformation.GetBool("ach_ach_gems_10") && StoredInformation.GetBool("achGoogled_ach_gems_10"));
        Assert.False(StoredInformation.GetBool("ach_ach_time_medal_1"));

        // After the connect click and the return to the Map, the achievement button opens only the
        // achievements screen.
        Do("click button_end_map", "wait 2", "click button_google_connect", "click button_quit", "wait 2", "click button_achievement");
        Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
        Assert.Equal(new[] { "achievements" }, Services.shownUI);
    }

    [Fact]
    public void CanUnlockFollowsEachWayAndPaymentBlocksPaidCharacters()
    {
        TestGame.Data(TestGame.Level(1));
        WayToUnlock[] ways = { WayToUnlock.AlwaysUnlock, WayToUnlock.BlueGem, WayToUnlock.RedGem, WayToUnlock.MedalTime, WayToUnlock.GemTrophy, WayToUnlock.Facebook };
        CharacterInformation[] free = ways.Select(w => Chara(w, false)).ToArray();
        CharacterInformation[] paid = ways.Select(w => Chara(w, true)).ToArray();
        // With one level of fresh data, only AlwaysUnlock holds. Paid characters are no different
        // when canUnlock gets true.
        Assert.Equal(new[] { true, false, false, false, false, false }, free.Select(c => c.canUnlock(false)));
        Assert.Equal(new[] { true, false, false, false, false, false }, paid.Select(c => c.canUnlock(true)));

        // After this update and a Facebook share, every way with a threshold of 1 holds for free
        // characters. Paid ones then unlock only when canUnlock gets true.
        PlayerInformation.Instance().updateWithLevel(1, 1, true, true, 1);
        ShopManager.ShareFB();
        Assert.All(free, c => Assert.True(c.canUnlock(false)));
        Assert.All(paid, c => Assert.False(c.canUnlock(false)));
        Assert.All(paid, c => Assert.True(c.canUnlock(true)));
    }

    /// <summary>
    /// Builds a bare character whose only settings are its way, a threshold of 1 and whether it
    /// must be paid for.
    /// </summary>
    static CharacterInformation Chara(WayToUnlock way, bool pay)
    {
        CharacterInformation c = ScriptableObject.CreateInstance<CharacterInformation>();
        (c.wayToUnlock, c.numberToUnlock, c.needToPay) = (way, 1, pay);
        return c;
    }

    [Fact]
    public void LockMarksAndReasonsFollowPaymentAndThePurchaseStaysUnpaidUntilBought()
    {
        PlayerPrefs.SetInt("player_redGems", 1);
        Program.Boot("Shop");
        Do("wait 1", "click button_buy_game");
        Assert.False(ShopManager.PlayerHasPaidTheGame());
        // Before payment the demon shows the paid gem lock, the spikey the trial lock and the
        // reaper the trial gem lock.
        Assert.Equal(new[] { null, "CS_paid_lock_gem", "CS_trial_lock", "CS_trial_lock_gem" },
            new[] { Lock("heart"), Lock("demon"), Lock("spikey"), Lock("reaper") });
        // Clicks each icon in turn and reads its lock reason; the elder's is empty.
        string[] reasons = new[] { "ranger", "elder", "spikey", "demon" }.Select(c => { Do("click icon_" + c); return Text("text_lock_reason"); }).ToArray();
        Assert.Equal(new[] { "Red gems needed:", "", "Unlock the game to get it", "Unlock the game and get red gems:" }, reasons);
        Assert.Equal("CS_buylock", Sprite(Obj("preview_lock")));

        // Only the game's own product id marks the game paid. Paying then turns the demon into a
        // red gem lock and unlocks the spikey.
        ShopManager.Buy("another_product");
        Assert.False(ShopManager.PlayerHasPaidTheGame());
        ShopManager.Buy(ShopManager.gameShopID);
        Assert.True(ShopManager.PlayerHasPaidTheGame());
        Assert.Equal(new[] { "CS_trial_lock_gem", null }, new[] { Lock("demon"), Lock("spikey") });
        Do("click icon_demon");
        Assert.Equal(("Red gems needed:", "CS_storelock"), (Text("text_lock_reason"), Sprite(Obj("preview_lock"))));
    }

    [Fact]
    public void ChallengeIndexStaysWithinTheList()
    {
        Program.Boot("Challenge");
        // Previous on the first challenge keeps index 0, and three Nexts stop at the last of the
        // two, index 1.
        Do("wait 1", "click button_previous");
        Assert.Equal("1/2", Text("text_challenge_number"));
        Do("click button_next", "click button_next", "click button_next");
        Assert.Equal("2/2", Text("text_challenge_number"));
        Assert.Equal(1, ChallengeManager.Instance.current_challenge);
    }

    [Fact]
    public void EachAchievementConditionIsWonWhenItHoldsAndSentOnlyWhileConnected()
    {
        Program.Boot("Map");
        Do("wait 1");
        GameData data = GameData.Instance;
        AchievementsManager achievements = AchievementsManager.Instance;
        // A fresh Map boot meets no condition, so nothing is reported.
        achievements.CheckAchievements();
        Assert.Empty(Services.reportedAchievements);

        data.saveLevelWin(3, 999f, 0, new List<int>());
        achievements.CheckAchievements();
        Assert.Equal(new[] { "ach_tutorial_done" }, Services.reportedAchievements);

        PlayerInformation.Instance().updateWithLevel(0, 0, false, false, 3);
        LevelAll forest = data.WorldsAndLevels.getLevelWithId(4);
        // Forest 1's open state is recomputed after the update, and the next check then reports
        // ach_forest_open.
        forest.levelDescription.updateState(forest);
        achievements.CheckAchievements();
        Assert.Equal("ach_forest_open", Services.reportedAchievements.Last());

        SA_Singleton<GooglePlayConnection>.instance.disconnect();
        // While disconnected, all four count achievements are stored as won but not as sent, and
        // the report list stays at two.
        PlayerInformation.Instance().updateWithLevel(0, 1, true, true, 7);
        achievements.CheckAchievements();
        string[] numbers = { "ach_gems_10", "ach_red_gem_1", "ach_time_medal_1", "ach_gem_trophy_1" };
        Assert.All(numbers, id => Assert.True(StoredInformation.GetBool("ach_" + id) && !StoredInformation.GetBool("achGoogled_" + id)));
        Assert.Equal(2, Services.reportedAchievements.Count);

        SA_Singleton<GooglePlayConnection>.instance.connect();
        // Once connected again, the next check reports the boss win first and then all four
        // pending achievements, in the order asserted.
        data.saveLevelWin(Game.ID_LEVEL_BOSS, 999f, 0, new List<int>());
        achievements.CheckAchievements();
        Assert.Equal(new[] { "ach_tutorial_done", "ach_forest_open", "ach_boss_beaten" }.Concat(numbers), Services.reportedAchievements);
        Assert.All(numbers, id => Assert.True(StoredInformation.GetBool("achGoogled_" + id)));
    }
}
