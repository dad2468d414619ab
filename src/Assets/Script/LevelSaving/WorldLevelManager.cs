/*
 * Holds the game's level paths and per-world backgrounds, and answers lookups by level id by
 * scanning paths in list order and taking the first match. Different lookups return the level, its
 * description or its save data; getNextLevelWithId returns the level that follows the match within
 * the same path. Paths are found by path id and backgrounds by world type. A static extension maps
 * each world type to a fixed display color.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.LevelSaving
{
    [Serializable]
    public class WorldLevelManager : ScriptableObject
    {
        [Serializable]
        public class BackgroundWorld
        {
            public WorldType world;
            public GameObject background;
        }
        
        
        //FOR GAME
        public List<PathLevel> pathsLevel;
        //FOR EDITOR
        public List<BackgroundWorld> backgrounds = new List<BackgroundWorld>();


        [Obsolete("Do I need it?")]
        internal LevelAll getNextLevel(int idLevel)
        {
            // Always throws, so any caller gets an exception rather than a level.
            throw new Exception("[WorldLevelManager]Do I need it?");
        }

        /// <summary>
        /// Returns null when no path holds the id.
        /// </summary>
        internal LevelSaveData getLevelSaveWithId(int idLevel)
        {
            Debug.LogWarning("[WorldLevelManager]TODO optimse");
         
            foreach (PathLevel pathLevel in  pathsLevel)
            {
                LevelAll level = pathLevel.getLevel(idLevel);
                if (level != null)
                {
                    return level.levelSave;
                }
            }
            return null;
        }

        internal LevelAll getNextLevelWithId(int idLevel)
        {
           
            Debug.LogWarning("[WorldLevelManager]TODO optimse");
            foreach (PathLevel pathLevel in pathsLevel)
            {
             
                
                for (int i = 0; i < pathLevel.levels.Count; i++)
                {
                    LevelAll levelCur = pathLevel.levels[i];
                    if (levelCur.id == idLevel)
                    {
                        try
                        {
                            // Past the end of a path the index throws and is caught, so the scan
                            // continues; e.g. with path [4,7], id 4 gives level 7, while id 7
                            // gives null unless another path lists 7 before some level.
                            return pathLevel.levels[i + 1];
                        }
                        catch (Exception)
                        {
                            
                        }
                    }
                }
            }

            return null;
        }

        internal LevelDescription getLevelInfoWithId(int idLevel)
        {
            Debug.LogWarning("[WorldLevelManager]TODO optimse");
            foreach (PathLevel pathLevel in pathsLevel)
            {
                LevelAll level = pathLevel.getLevel(idLevel);
                if (level != null)
                {
                    return level.levelDescription;
                }
            }
            return null;
        }


        public List<LevelAll> getLevelForMainPath()
        {
            // Throws when pathsLevel is empty.
            return pathsLevel[0].getLevels();
        }

        internal LevelAll getLevelWithId(int idLevel)
        {
            Debug.LogWarning("[WorldLevelManager]TODO optimse");
            foreach (PathLevel pathLevel in pathsLevel)
            {
                LevelAll level = pathLevel.getLevel(idLevel);
                if (level != null)
                {
                    return level;
                }
            }
            return null;
        }

        public PathLevel getPathWithId(int idPath)
        {
            // List.Find returns null when no path has that id.
            return pathsLevel.Find(
                (PathLevel item) =>
                {
                    return item.id == idPath;
                }
                );
        }

        public GameObject getBackground(WorldType typeWorld)
        {
            try
            {
                // Find returns null when no entry matches the world, so reading .background
                // throws; the catch turns that into null.
                return backgrounds.Find(
                    (BackgroundWorld item) =>
                    {
                        return item.world == typeWorld;
                    }
                    ).background;
            }
            catch (Exception)
            {
                return null;
            }
            
        }
    }


    public static class WorldTypeExtend
    {
        /// <summary>
        /// Converts 0–255 channel values to Unity's 0–1 range, e.g. 107 becomes about 0.42.
        /// </summary>
        public static Color CreateColor(float r, float g, float b)
        {
            return new Color(r / 255.0f, g / 255.0f, b / 255.0f);
        }
        public static Color color(this WorldType type)
        {
            switch (type)
            {
                case WorldType.Tutorial:
                    return CreateColor(107f, 151f, 186f);
                case WorldType.Forest:
                    return CreateColor(126f, 186f, 131f);
                case WorldType.Desert:
                    return CreateColor(207f, 174f, 123f);
                case WorldType.Graveyard:
                    return CreateColor(207, 204, 204);
                case WorldType.Dungeon:
                    return CreateColor(127, 126, 126);
                case WorldType.Inferno:
                    return CreateColor(176, 96, 93);
                // World types not listed above fall back to gray.
                default:
                    return Color.gray;
            }
        }
    }
}
