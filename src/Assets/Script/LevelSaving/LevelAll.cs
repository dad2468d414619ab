/*
 * Groups one level's description, save data and previous-level link under an integer id; the
 * constructor builds the description from that id, and getKey delegates to it.
 */
using UnityEngine;
using System;

namespace Assets.Script.LevelSaving
{
    [System.Serializable]
    public class LevelAll
    {
        public LevelDescription levelDescription;
        public LevelSaveData levelSave;
        public LevelAll previousLevel;
        public int id=-1;
        public int idPreviousLevel = -1;

        public LevelAll(int idLevel)
        {
            id = idLevel;
            levelDescription = new LevelDescription(id);
        }

       
        internal string getKey()
        {
            return levelDescription.getKey();
        }
    }
}
