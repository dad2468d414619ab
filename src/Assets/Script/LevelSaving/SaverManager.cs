/*
 * Keeps a map from level id to a scene entry, rebuilt from a serialized list by init and flattened
 * back into that list by save. init loads the list into LevelByID, adds an entry for every level
 * id found in the world manager's paths, then calls save so the list mirrors the map. swap moves
 * or exchanges entries between ids, keeping each entry's id field equal to its key. The same file
 * holds a helper that spreads gem unlock thresholds along a path, and plain-field copies of Rect
 * and level info.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Script.LevelSaving
{
    [System.Serializable]
    public class SaverManager : ScriptableObject
    {
         public WorldLevelManager worldAndLevelManager;
         public int currentID;
         [SerializeField]
         public List<LevelAllScene> links = new List<LevelAllScene>();
         /// <summary>
         /// Working lookup used by every method here; save, swap and init keep each entry's id
         /// equal to its key.
         /// </summary>
         public Dictionary<int, LevelAllScene> LevelByID = new Dictionary<int, LevelAllScene>();

         [System.Serializable]
         public class LevelAllScene
         {
             public Object scene;
             public int id;
             public LevelAllScene(int id)
             {
                 this.id=id;
             }
             public string getName()
             {
                 try
                 {
                     return "TODO REMOVE ";
                 }
                 catch (System.Exception)
                 {
                     return "NO NAMED LEVEL ";
                 }
             }
         }


         /// <summary>
         /// Rebuilds links from the map and resets each entry's id to its key, so a later init
         /// restores the same pairs; list order follows dictionary enumeration.
         /// </summary>
         public void save()
         {
             links.Clear();
             foreach (int idKey in LevelByID.Keys)
             {
                 LevelAllScene link = LevelByID[idKey];
                 link.id=idKey;
                 links.Add(link);
             }
         }


         /// <summary>
         /// An unknown id throws KeyNotFoundException, and a null entry throws on .scene; both are
         /// caught and give null.
         /// </summary>
         public Object getScene(int id)
         {
             try
             {
                 return LevelByID[id].scene;
             }
             catch (System.Exception)
             {
                 return null;
             }
         }

         /// <summary>
         /// If idTo already holds an entry, the two trade places, e.g. 3→A and 5→B with swap(3,5)
         /// gives 3→B and 5→A, ids rewritten; otherwise the entry is re-keyed and idFrom
         /// disappears. idFrom must exist or the indexer throws.
         /// </summary>
         public void swap(int idFrom, int idTo)
         {
             if (idFrom == idTo)
                 return;
             LevelAllScene from = LevelByID[idFrom];
             if (LevelByID.ContainsKey(idTo))
             {
                 LevelAllScene to = LevelByID[idTo];
                 LevelByID[idTo] = from;
                 // After the assignment above this slot holds the moved entry, so its id is set to
                 // its new key.
                 LevelByID[idTo].id = idTo;
                 LevelByID[idFrom] = to;
                 LevelByID[idFrom].id = idFrom;
                
             }
             else
             {
                 from.id= idTo;
                 // Add comes before Remove; Add cannot collide here because the occupied-idTo case
                 // took the other branch.
                 LevelByID.Add(idTo, from);
                 LevelByID.Remove(idFrom);
             }
         }


        public void init()
        {
            foreach (LevelAllScene link in links)
            {
                try
                {
                    // Indexer assignment overwrites, so when two list entries share an id the
                    // later one wins.
                    LevelByID[link.id]=link;
                }
                catch (System.Exception)
                {

                }
                
            }

            // Needs worldAndLevelManager assigned; a null manager or path list throws here, since
            // only the first loop is guarded.
            foreach (PathLevel pathLevel in worldAndLevelManager.pathsLevel)
            {
               
                foreach (var level in pathLevel.levels)
                {
                    int id = level.id;                    
                    if (LevelByID.ContainsKey(id))
                    {
                        LevelAllScene current = LevelByID[id];
                        // A key that exists but holds null is refilled with a fresh entry, so
                        // every listed level id ends with a usable entry.
                        if (current == null)
                            LevelByID[id] = new LevelAllScene(level.id);
                        else
                        {
                            LevelByID[id].id = id;
                        }
                    }
                    else
                    {
                        LevelByID[id] = new LevelAllScene(level.id);
                    }
                }
            }

            // Copies the completed map back into links so newly added ids are serialized too.
            save();
        }
        [System.ObsoleteAttribute("TODO with paths")]
        public void resetLevelId()
        {
            
        }

        /// <summary>
        /// Pre-increments, so starting from 0 the first call returns 1.
        /// </summary>
        public int getNextID()
        {
            currentID++;
            return currentID;
        }


        public void saveOnWorldAndLevelManager()
        {
        }

        /// <summary>
        /// Gives each level a running-total threshold: the first gets currentNb, each later one
        /// adds the previous level's nbGemsMedal times percentage, truncated. E.g. currentNb 10,
        /// percentage 0.5, previous nbGemsMedal 5 gives 10 + (int)2.5 = 12.
        /// </summary>
        public void setNumberOfGemUnlock(PathLevel path, float percentage, int currentNb)
        {
            LevelAll previous = null;
            foreach (LevelAll level in path.levels)
            {
                // A failing level is logged and the loop moves on; whether previous advanced
                // depends on whether the failure came before or after the assignment below.
                try
                {
                    if (previous != null)
                    {
                        currentNb += (int)(previous.levelDescription.nbGemsMedal * percentage);
                        level.levelDescription.nbParamToUnlock = currentNb;
                    }
                    else
                    {
                        level.levelDescription.nbParamToUnlock = currentNb;
                    }
                    previous = level;
                    Debug.Log("setting id:" + level.levelDescription.getName() + " id:" + level.levelDescription.ID);
                }
                catch (System.Exception)
                {
                    Debug.LogError("Error while setting number of gem");
                }
            }
        }

        /// <summary>
        /// Returns null for an id with no entry instead of throwing.
        /// </summary>
        public LevelAllScene getLevelWithId(int id)
        {
            try 
	        {	        
                return LevelByID[id];
	        }catch (System.Exception)
	        {
                return null;
	        }
        }
    }

    public class SerializeStuff
    {
    }

    /// <summary>
    /// Plain-field copy of a Rect; toRect rebuilds it from the same min corner and size.
    /// </summary>
    [System.Serializable]
    public class RectSerialized
    {
        public float xMin;
        public float yMin;
        public float width;
        public float height;
        public RectSerialized(Rect r)
        {
            xMin = r.xMin;
            yMin = r.yMin;
            width = r.width;
            height = r.height;

        }
        public Rect toRect()
        {
            return new Rect(xMin, yMin, width, height);
        }
    }


    /// <summary>
    /// Field-by-field copy of Level.InfoLevel with the camera limit held as RectSerialized;
    /// toInfoLevel converts back.
    /// </summary>
    [System.Serializable]
    public class InfoLevelSerialized
    {
        public int ID;
        public string nameLevel;
        public RectSerialized limitLevelCamera;
        public bool hasCinematic;
        public InfoLevelSerialized(Level.InfoLevel infoLevel)
        {
            this.ID = infoLevel.ID;
            this.nameLevel = infoLevel.nameLevel;
            this.limitLevelCamera = new RectSerialized(infoLevel.limitLevelCamera);
            this.hasCinematic = infoLevel.hasCinematic;
        }

        public Level.InfoLevel toInfoLevel()
        {
            return new Level.InfoLevel { ID = ID, nameLevel = nameLevel, limitLevelCamera = limitLevelCamera.toRect(), hasCinematic = hasCinematic };
        }
    }
}
