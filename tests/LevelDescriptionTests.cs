/*
 * Checks LevelDescription's player data. What saveDataPlayer writes is read back by a new
 * LevelDescription of the same id, even after the engine world is reset. A better replay keeps the
 * lower time and the higher gem count, and OnChanged is raised once per improving finish.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelDescriptionTests : World
{
    [Fact]
    public void SavedPlayerDataIsReadBackAfterPrefsReload()
    {
        var level = new LevelDescription(7);
        LevelDescription.LevelDataPlayer data = level.getDataPlayer();
        data.unlocked = true;
        data.player_time = 12.5f;
        data.player_gems = 4;
        data.player_redGemsCollected = new List<int> { 1 };
        level.saveDataPlayer();

        // The environment variable set by World still points at the same PlayerPrefs file, so the
        // read below sees only what was saved.
        EngineHost.Reset();

        LevelDescription.LevelDataPlayer back = new LevelDescription(7).getDataPlayer();
        Assert.True(back.unlocked);
        Assert.Equal(12.5f, back.player_time);
        Assert.Equal(4, back.player_gems);
        Assert.Equal(new List<int> { 1 }, back.player_redGemsCollected);
    }

    [Fact]
    public void AReplayWithABetterTimeAndMoreGemsKeepsBothTellsTheLevelAndSaves()
    {
        var level = new LevelDescription(7);
        int changed = 0;
        level.OnChanged += l => changed++;
        LevelDescription.LevelDataPlayer data = level.getDataPlayer();
        data.setScoreLevelFinish(20, 2, new List<int>());
        data.setScoreLevelFinish(10, 5, new List<int>());
        // Both finishes improve on what was held before, so OnChanged is counted twice.
        Assert.Equal((2, 10f, 5), (changed, data.player_time, data.player_gems));
        level.saveDataPlayer();
        Assert.Equal(5, new LevelDescription(7).getDataPlayer().player_gems);
    }
}
