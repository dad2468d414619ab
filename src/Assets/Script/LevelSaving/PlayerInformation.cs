/*
 * The player's totals, kept in PlayerPrefs: gems (each level's best counts once), red gems taken,
 * red gems bought and spent, time medals and gem trophies. init loads every level's saved record
 * and the stored totals; updateWithLevel adds what a win brought and stores it.
 */
using UnityEngine;

namespace Assets.Script.LevelSaving
{
    public class PlayerInformation
    {
        /// <summary>
        /// Created on the first call to Instance(), which loads the stored totals into it; every
        /// later call returns this same object.
        /// </summary>
        private static PlayerInformation instance;
        /// <summary>
        /// Prefix of every PlayerPrefs key used here, so the gem total is stored under
        /// "player_gems" and the time medals under "player_medalTime".
        /// </summary>
        private const string KEY = "player_";

        /// <summary>
        /// Red gems taken in levels. Bought and spent gems are counted apart, so
        /// getNumberRedGemsLeft can combine the three.
        /// </summary>
        public int nbGemsRed;
        protected int nbGems;
        protected int nbGemsRedBought;
        protected int nbGemsRedSpent;
        protected int nbMedalTime;
        protected int nbGemTrophy;
        /// <summary>
        /// Neither load nor save touches this, so it is not kept in PlayerPrefs.
        /// </summary>
        protected string name = "Player";

        /// <summary>
        /// The lazy creation means the totals are read from PlayerPrefs before any getter can
        /// return them.
        /// </summary>
        public static PlayerInformation Instance()
        {
            if (instance == null)
            {
                instance = new PlayerInformation();
                instance.load();
            }
            return instance;
        }

        /// <summary>
        /// Each level loads its own saved record first, and then the totals are read again. Any
        /// value changed in memory since the last save is replaced by what is stored.
        /// </summary>
        public void init(WorldLevelManager worldsAndLevels)
        {
            foreach (PathLevel path in worldsAndLevels.pathsLevel)
            {
                foreach (LevelAll level in path.levels)
                {
                    level.levelDescription.initLoad();
                }
            }
            load();
        }

        /// <summary>
        /// Adds the win to the totals and stores them at once. For example, gemsToAdd 3,
        /// redGemsTaken 2, a time medal and no trophy raise nbGems by 3, nbGemsRed by 2 and
        /// nbMedalTime by 1, then write all six keys.
        /// </summary>
        public void updateWithLevel(int id, int redGemsTaken, bool timeMedalWon, bool gemTrophyWon, int gemsToAdd)
        {
            nbGems += gemsToAdd;
            nbGemsRed += redGemsTaken;
            if (timeMedalWon)
            {
                nbMedalTime++;
            }
            if (gemTrophyWon)
            {
                nbGemTrophy++;
            }
            save();
        }

        public void boughtRedGem(int number)
        {
            nbGemsRedBought += number;
            save();
        }

        public int getNumberGems()
        {
            return nbGems;
        }

        public int getNumberRedGemsLeft()
        {
            // Red gems taken plus bought minus spent. For example, 4 taken, 5 bought and 3 spent
            // leave 6.
            return nbGemsRed + nbGemsRedBought - nbGemsRedSpent;
        }

        public int getNumberRedGemsSpent()
        {
            return nbGemsRedSpent;
        }

        public int getNumberMedalTime()
        {
            return nbMedalTime;
        }

        public int getNumberGemTrophy()
        {
            return nbGemTrophy;
        }

        public string getName()
        {
            return name;
        }

        private void load()
        {
            // PlayerPrefs.GetInt gives 0 for a key that was never set, so on a first run every
            // total starts at zero.
            nbGems = PlayerPrefs.GetInt(KEY + "gems");
            nbGemsRed = PlayerPrefs.GetInt(KEY + "redGems");
            nbGemsRedBought = PlayerPrefs.GetInt(KEY + "redGemsBought");
            nbGemsRedSpent = PlayerPrefs.GetInt(KEY + "redGemsSpent");
            nbMedalTime = PlayerPrefs.GetInt(KEY + "medalTime");
            nbGemTrophy = PlayerPrefs.GetInt(KEY + "gemTrophy");
        }

        private void save()
        {
            // All six totals are written on every save, whichever one changed.
            PlayerPrefs.SetInt(KEY + "gems", nbGems);
            PlayerPrefs.SetInt(KEY + "redGems", nbGemsRed);
            PlayerPrefs.SetInt(KEY + "redGemsBought", nbGemsRedBought);
            PlayerPrefs.SetInt(KEY + "redGemsSpent", nbGemsRedSpent);
            PlayerPrefs.SetInt(KEY + "medalTime", nbMedalTime);
            PlayerPrefs.SetInt(KEY + "gemTrophy", nbGemTrophy);
        }
    }
}
