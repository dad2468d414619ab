// Small game setups shared by the tests: levels on one path held by a GameData woken as the start wakes it.
using System.Collections.Generic;
using Assets.Script.LevelSaving;
using UnityEngine;

public static class TestGame
{
    /// <summary>
    /// Builds a LevelAll with the given id, with its unlock rule, unlock parameter, time medal and
    /// gem medal set on its description.
    /// </summary>
    public static LevelAll Level(int id, WayToUnlock way = WayToUnlock.AlwaysUnlock, int param = 0, float timeMedal = 30, int gemsMedal = 5)
    {
        LevelAll level = new LevelAll(id);
        level.levelDescription.wayToUnlock = way;
        level.levelDescription.nbParamToUnlock = param;
        level.levelDescription.timeMedal = timeMedal;
        level.levelDescription.nbGemsMedal = gemsMedal;
        return level;
    }

    public static GameData Data(params LevelAll[] levels)
    {
        PathLevel path = ScriptableObject.CreateInstance<PathLevel>();
        path.levels = new List<LevelAll>(levels);
        // Chains the levels in argument order: each level's previous-level id is the id of the one
        // before it, and the first is left as built.
        for (int i = 1; i < levels.Length; i++)
        {
            levels[i].idPreviousLevel = levels[i - 1].id;
        }
        WorldLevelManager world = ScriptableObject.CreateInstance<WorldLevelManager>();
        world.pathsLevel = new List<PathLevel> { path };
        GameData data = null;
        // DEBUG_DELETE_PLAYERS_PREFS is turned off and WorldsAndLevels is set inside the build
        // callback, before the GameData is returned.
        EngineHost.Build(() =>
        {
            data = new GameObject("GameData").AddComponent<GameData>();
            data.DEBUG_DELETE_PLAYERS_PREFS = false;
            data.WorldsAndLevels = world;
        });
        return data;
    }
}
