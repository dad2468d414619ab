/*
 * Same replay check on Level_InfoData, where the red gem is a flag: two better finishes keep time
 * 10, 5 gems and the red gem, with OnChanged raised twice.
 */
using Xunit;

public class Level_InfoDataTests : World
{
    [Fact]
    public void AReplayWithABetterTimeMoreGemsAndTheRedGemKeepsThemAndTellsTheLevel()
    {
        var level = new Level_InfoData(7);
        int changed = 0;
        level.OnChanged += l => changed++;
        level.setScoreLevelFinish(20, 2, false);
        level.setScoreLevelFinish(10, 5, true);
        Level_InfoData.LevelDataPlayer data = level.getDataPlayer();
        Assert.Equal((2, 10f, 5, true), (changed, data.player_time, data.player_gems, data.player_redGemsCollected));
    }
}
