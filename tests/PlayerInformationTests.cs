/*
 * Checks that winning a level twice counts only its best run in the player's totals, and that
 * those totals survive an engine reset followed by rebuilding the game data.
 */
using System.Collections.Generic;
using Assets.Script.LevelSaving;
using UnityEngine;
using Xunit;

public class PlayerInformationTests : World
{
    static void AssertTotals(int gems, int redGems, int medals, int trophies)
    {
        PlayerInformation player = PlayerInformation.Instance();
        Assert.Equal((gems, redGems, medals, trophies),
            (player.getNumberGems(), player.getNumberRedGemsLeft(), player.getNumberMedalTime(), player.getNumberGemTrophy()));
    }

    [Fact]
    public void TwoWinsOfALevelCountItsBestOnceAndTheTotalsOutliveARestart()
    {
        GameData data = TestGame.Data(TestGame.Level(4, timeMedal: 30, gemsMedal: 5));
        data.saveLevelWin(4, 40f, 3, new List<int> { 0 });
        data.saveLevelWin(4, 25f, 5, new List<int> { 1 });
        AssertTotals(5, 2, 1, 1);

        // World deletes its PlayerPrefs file only in Dispose, so the totals checked after this
        // reset must come from what was saved.
        EngineHost.Reset();
        TestGame.Data(TestGame.Level(4, timeMedal: 30, gemsMedal: 5));
        AssertTotals(5, 2, 1, 1);
    }
}
