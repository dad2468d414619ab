/*
 * Checks that the first-time flags a level reports are each set only by the win that first earns
 * them.
 */
using System.Collections.Generic;
using Assets.Script.LevelSaving;
using Xunit;

public class GameDataTests : World
{
    // Read as the end-of-level panel reads them (resetting).
    static (bool time, bool gem, bool red) Flags(LevelDescription level)
    {
        return (level.getFirstTimeMedal(), level.getFirstGemMedal(), level.getFirstHasRedGem());
    }

    [Fact]
    public void EachFirstTimeFlagIsRaisedOnlyByTheWinThatEarnsIt()
    {
        GameData data = TestGame.Data(TestGame.Level(4, timeMedal: 30, gemsMedal: 5));
        LevelDescription level = data.getLevelInfo(4);

        // 40 misses the time medal of 30, while 5 gems meet the medal of 5 and red gem 0 is new.
        data.saveLevelWin(4, 40f, 5, new List<int> { 0 });
        Assert.Equal((false, true, true), Flags(level));

        // 25 earns the time medal; the gem medal is already held and there is no red gem.
        data.saveLevelWin(4, 25f, 6, new List<int>());
        Assert.Equal((true, false, false), Flags(level));
    }
}
