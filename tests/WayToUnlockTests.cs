/*
 * Checks that levels gated by different unlock ways stay closed after a first progress update,
 * then all open after a second update and a red gem purchase. Every check reads open states
 * through one helper that refreshes each level first.
 */
using System.Linq;
using Assets.Script.LevelSaving;
using Xunit;

public class WayToUnlockTests : World
{
    // As the map's level buttons do: each level updates its state, then shows whether it is open.
    static bool[] Open(LevelAll[] levels)
    {
        foreach (LevelAll level in levels)
        {
            // Each level's state is refreshed before any isLocked call, so the results follow the
            // player's latest updates.
            level.levelDescription.updateState(level);
        }
        return levels.Select(level => !level.levelDescription.isLocked()).ToArray();
    }

    [Fact]
    public void EachWayUnlocksExactlyAtItsThreshold()
    {
        LevelAll[] levels =
        {
            TestGame.Level(1),
            TestGame.Level(2, WayToUnlock.RedGem, 2),
            TestGame.Level(3, WayToUnlock.BlueGem, 2),
            TestGame.Level(4, WayToUnlock.MedalTime, 2),
            TestGame.Level(5, WayToUnlock.GemTrophy, 2),
            TestGame.Level(6, WayToUnlock.UnlockWithPrevious),
        };
        TestGame.Data(levels);
        PlayerInformation player = PlayerInformation.Instance();

        player.updateWithLevel(1, 1, true, true, 1);
        Assert.Equal(new[] { true, false, false, false, false, false }, Open(levels));

        player.updateWithLevel(1, 0, true, true, 1);
        player.boughtRedGem(1);
        // After this, level six, which unlocks with its previous level, is open too.
        Assert.Equal(new[] { true, true, true, true, true, true }, Open(levels));
    }
}
