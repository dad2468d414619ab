// The worlds and levels: the map's path (tutorials 1 to 3, plain levels, a race level with red gems
// 0 to 2, the boss level 119) and the challenges' path (ids from 1000), each level stored as
// LevelSaveData whose items (the player among them) are ItemData with component creators.
using System;
using System.Collections.Generic;
using Assets.Script.LevelSaving;
using UnityEngine;

namespace GameStart
{
    /// <summary>
    /// Builders for the level tables. Add points the shared items and save at a fresh level and
    /// then runs its builder, so At, Ring, Basic and Info give meaningful results only while a
    /// builder passed to Add is running.
    /// </summary>
    public static class Levels
    {
        static List<ItemData> items;
        static LevelSaveData save;

        /// <summary>
        /// Each Add links the new level to the one added just before it on the same path, so the
        /// order of these calls is the unlock chain: main runs from tutorial 1 to level 9 and then
        /// the boss, and challenges runs 1000 then 1001.
        /// </summary>
        public static WorldLevelManager Build()
        {
            WorldLevelManager world = ScriptableObject.CreateInstance<WorldLevelManager>();
            world.name = "WorldsAndLevels";
            world.pathsLevel = new List<PathLevel>();
            PathLevel main = Path(world, 0, "main");
            Add(main, 1, WorldType.Tutorial, "1", WayToUnlock.AlwaysUnlock, 0, 40, 3, Tutorial1);
            Add(main, 2, WorldType.Tutorial, "2", WayToUnlock.BlueGem, 1, 30, 3, Tutorial2);
            Add(main, 3, WorldType.Tutorial, "3", WayToUnlock.BlueGem, 2, 30, 3, Tutorial3);
            Add(main, 4, WorldType.Forest, "1", WayToUnlock.BlueGem, 3, 20, 5, Forest1);
            Add(main, 5, WorldType.Forest, "2", WayToUnlock.BlueGem, 6, 30, 3, Devices.Forest2);
            Add(main, 6, WorldType.Forest, "race", WayToUnlock.UnlockWithPrevious, 0, 25, 0, Race);
            Add(main, 7, WorldType.Desert, "1", WayToUnlock.RedGem, 1, 30, 3, Devices.Desert1);
            Add(main, 8, WorldType.Graveyard, "1", WayToUnlock.MedalTime, 1, 30, 3, Devices.Graveyard1);
            Add(main, 9, WorldType.Dungeon, "1", WayToUnlock.GemTrophy, 1, 30, 3, Devices.Dungeon1);
            Add(main, Game.ID_LEVEL_BOSS, WorldType.Inferno, "boss", WayToUnlock.UnlockWithPrevious, 0, 60, 0, Boss);
            PathLevel challenges = Path(world, 1, "challenges");
            // The challenges reuse the Forest1 and Race builders under new ids; 1000 is first on
            // its path, so it has no previous level.
            Add(challenges, 1000, WorldType.Forest, "challenge 1", WayToUnlock.AlwaysUnlock, 0, 15, 3, Forest1);
            Add(challenges, 1001, WorldType.Desert, "challenge 2", WayToUnlock.BlueGem, 10, 20, 3, Race);
            return world;
        }

        /// <summary>
        /// The path joins world.pathsLevel before it is returned, so list order follows the order
        /// of Path calls: main at 0, challenges at 1.
        /// </summary>
        static PathLevel Path(WorldLevelManager world, int id, string name)
        {
            PathLevel path = ScriptableObject.CreateInstance<PathLevel>();
            path.id = id;
            path.name = name;
            path.levels = new List<LevelAll>();
            world.pathsLevel.Add(path);
            return path;
        }

        /// <summary>
        /// The reaper waits 1.5 times the time medal before spawning: tutorial 1 with 40 gives 60,
        /// and the boss with 60 gives 90. The title joins world and name, so id 6 is "Forest race".
        /// The Rect spans x from -12 to 24 and y from -8 to 16.
        /// </summary>
        static void Add(PathLevel path, int id, WorldType world, string name, WayToUnlock way, int param,
            float timeMedal, int gemsMedal, Action build)
        {
            // Both must be set before build() runs, since At and Info read them.
            items = new List<ItemData>();
            save = ScriptableObject.CreateInstance<LevelSaveData>();
            save.name = "level_" + id;
            save.infoLevel = new Level.InfoLevel(id, world + " " + name, new Rect(-12, -8, 36, 24));
            save.levelEventInfo = new Level.LevelEventInfo
            {
                positionSpawn = new Vector3(-10, 8, 0),
                reaper = Prefabs.Reaper,
                timeBeforeSpawningReaper = timeMedal * 1.5f
            };
            build();
            // The list is attached only once the builder has finished, and itemsToBase64 comes
            // after that.
            save.items = items;
            save.itemsToBase64();

            LevelAll level = new LevelAll(id);
            level.levelSave = save;
            LevelDescription d = level.levelDescription;
            d.world = world;
            d.name = name;
            d.timeMedal = timeMedal;
            d.nbGemsMedal = gemsMedal;
            d.wayToUnlock = way;
            d.nbParamToUnlock = param;
            // The first level of a path has no previous level, and each later one links to the
            // last level added. For example, the race (id 6) links to level 5, and Desert 1 (id 7)
            // links to the race. The id goes on both the LevelAll and the save's info.
            if (path.levels.Count > 0)
            {
                level.previousLevel = path.levels[path.levels.Count - 1];
                level.idPreviousLevel = level.previousLevel.id;
                save.infoLevel.idPreviousLevel = level.idPreviousLevel;
            }
            path.levels.Add(level);
        }

        // An item of the level being built.
        public static ItemData At(string prefab, float x, float y, params ICreateComponent[] creators)
        {
            // Ids run 0, 1, 2 in call order within a level, so in Basic the player is item 0.
            // Prefabs.Id needs Prefabs.Register to have run.
            ItemData item = new ItemData(Prefabs.Id(prefab));
            item.id = items.Count;
            item.x = x;
            item.y = y;
            foreach (ICreateComponent creator in creators)
            {
                item.addCreatorComponent(creator);
            }
            items.Add(item);
            return item;
        }

        public static Level.InfoLevel Info
        {
            get { return save.infoLevel; }
        }

        // Gems on a circle around a hook, from angle a0 to a1 (degrees).
        public static void Ring(string prefab, float cx, float cy, float r, float a0, float a1, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Angles step evenly from a0 to a1, both ends included. Math.Max keeps a single
                // gem from dividing by zero and puts it at a0. Basic's 3 gems at radius 2.5, from
                // 150 to 30, land at 150, 90 and 30 degrees: about (-2.17, 1.25), (0, 2.5) and
                // (2.17, 1.25) from the hook.
                float a = (a0 + (a1 - a0) * i / Math.Max(1, count - 1)) * Mathf.Deg2Rad;
                At(prefab, cx + r * Mathf.Cos(a), cy + r * Mathf.Sin(a));
            }
        }

        // The player starts under the first hook and swings through the door (left), the gems
        // (top) and the key (right): a second turn through the open door wins.
        public static void Basic(float x0, int gems)
        {
            At("Player", x0, 0);
            At("Hook", x0, 2);
            Ring("Gem", x0, 2, 2.5f, 150, 30, gems);
            At("Key", x0 + 2.5f, 2);
            At("Door", x0 - 2.5f, 2);
            At("Hook", x0 + 5f, 2);
        }

        static void Tutorial1()
        {
            Basic(0, 3);
            At("Tutorial1", 0, 0);
            Info.hasCinematic = true;
        }

        static void Tutorial2()
        {
            Basic(0, 3);
            At("Tutorial2", 0, 0);
            Info.hasCinematic = true;
        }

        static void Tutorial3()
        {
            Basic(0, 3);
            At("Spike", 2.5f, -3);
            At("Tutorial3", 0, 0);
            Info.hasCinematic = true;
        }

        static void Forest1()
        {
            Basic(0, 6);
            At("Spike", 2.5f, -3);
            At("Spike", 6, -3);
        }

        static void Race()
        {
            Basic(0, 0);
            // The red gems lie on the 2.5 circle of the hook at (0, 2). One sits straight above at
            // 90 degrees, and the others at 135 and 45 degrees, since 2.5 × cos 45° ≈ 1.77 and 2 +
            // 1.77 = 3.77.
            At("RedGem0", 0, 4.5f);
            At("RedGem1", -1.77f, 3.77f);
            At("RedGem2", 1.77f, 3.77f);
        }

        // No key nor door: the boss's death wins. The upper swing clears the plateform and reaches the
        // eyes; on the lower one the arms cannot reach the player.
        static void Boss()
        {
            At("Player", 0, 0);
            At("Hook", 0, 2.4f);
            At("Hook", 0, -4.5f);
            At("RedGem0", 0, 4.5f);
            At("BossManager", 0, 0);
            Info.hasCinematic = true;
        }
    }
}
