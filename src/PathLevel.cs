/*
 * A ScriptableObject holding an ordered list of LevelAll entries and a link to a previous path.
 * Levels are looked up by id with a linear scan. Reordering swaps a level with its neighbour, and
 * removal deletes the first level whose id matches.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.LevelSaving;



public class PathLevel : ScriptableObject
{

    public PathLevel previousPath;
    public List<LevelAll> levels;

    public string name="default";
    public int id = -1;

    public int idPreviousLevel = -1;



    public List<LevelAll> getLevels()
    {
        return levels;
    }

    public LevelAll getLevel(int idLevel)
    {
        // Returns the first level with a matching id, or null when there is none.
        foreach (LevelAll levelInfo in levels)
        {
            if (levelInfo.id == idLevel)
            {
                return levelInfo;
            }
        }
        return null;
    }


    public string debugPlayerData()
    {
        return string.Empty;
    }

    public void moveUpLevel(int id, bool up)
    {
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].id == id)
            {
                try
                {
                    // up swaps the level with the next index and down swaps it with the previous
                    // one. At either end, the neighbour read throws before any write, so the list
                    // is left unchanged and a warning is logged.
                    if (up)
                    {
                        LevelAll temp = levels[i];
                        LevelAll temp2 = levels[i + 1];
                        levels[i] = temp2;
                        levels[i + 1] = temp;
                    }
                    else
                    {
                        LevelAll temp = levels[i];
                        LevelAll temp2 = levels[i - 1];
                        levels[i] = temp2;
                        levels[i - 1] = temp;
                    }

                }
                catch (System.Exception ex)
                {
                    Debug.LogWarning("Couldn't do the action:" + ex);
                }
                // Only the first level with a matching id is moved.
                break;


            }
        }

    }

    public void removeLevel(int idLevel)
    {
        Debug.Log("REMOVE:"+idLevel);
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].id == idLevel)
            {
                try
                {
                    levels.RemoveAt(i);
                    // The loop stops right after removal because the later entries shift down by
                    // one index.
                    break;
                }
                catch (System.Exception ex)
                {
                    Debug.LogWarning("Couldn't do the action:" + ex);
                }


            }
        }
    }







}
