using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Assets.Script.LevelSaving
{
    // Game data contains all therefore all Levels with its TYPES
    // Also is used for save the related Level Actions.
    // Example: If the player won, then add Score to the LevelData associated
    public class GameData : MonoBehaviour
    {
		public bool UNLOCK_ALL;
		
		// The single Instance to manage all Level.
		// If the Instance already exist, destroy this.
	    private static GameData instance;
		
		public bool DEBUG_DELETE_PLAYERS_PREFS = true;  // For Debugger ONLY
		public bool clean = true;
		public CharacterTexturePath characterTexturePath;
		
		public int idCurrentCharacter;
		public WorldLevelManager WorldsAndLevels;
        /// <summary>
        /// Gets the instance of this GameData.
        /// </summary>
        /// <value>
        /// singleInstance for other classes.
        /// </value>
        public static GameData Instance
        {
            get { return instance; }
        }

        public void Awake()
        {
			if(instance != null)
			{
				Destroy(this.gameObject);
				return;
			}
			else
			{
				instance = this;
				if(DEBUG_DELETE_PLAYERS_PREFS)
				{
					PlayerPrefs.DeleteAll();
				}
				
				LevelAll debugLevel = WorldsAndLevels.pathsLevel[0].levels[0];
				
				PlayerInformation.Instance().init(WorldsAndLevels);
			}
        }

		
		
		public void sweepData(){
			PlayerPrefs.DeleteAll();
		}

		private void loadPlayerData(LevelDescription level)
		{
			LevelDescription.LevelDataPlayer data = loadLevelPlayerInfo(level.ID);
				if(data == null)
					data = new LevelDescription.LevelDataPlayer();
			level.setDataPlayer(data);
		}

		public LevelDescription.LevelDataPlayer loadLevelPlayerInfo(int id)
		{
			LevelDescription.LevelDataPlayer levelData = null;
			if(PlayerPrefs.HasKey(""+id))
			{
				BinaryFormatter bf = new BinaryFormatter();
				
				string objFile = PlayerPrefs.GetString(""+id);
				MemoryStream mem = new MemoryStream(Convert.FromBase64String(objFile));
				
				levelData = bf.Deserialize(mem) as LevelDescription.LevelDataPlayer;
				return levelData;
			}
			else{
				return null;
			}
		}

        internal LevelSaveData getLevelSave(int idLevel)
        {
            return WorldsAndLevels.getLevelSaveWithId(idLevel);
        } 
		
		public LevelAll getNextLevelWithId(int idCurrent)
        {
            return WorldsAndLevels.getNextLevelWithId(idCurrent);
        }
		
		/// <summary>
		/// Saves the level win.
		/// </summary>
		/// <param name='id'>
		/// Identifier.
		/// </param>
		/// <param name='time'>
		/// Time.
		/// </param>
		/// <param name='gems'>
		///  The LP  collected by the players
		/// </param>
		/// <param name='redGemsCollected'>
		///  Red gems taken by the player
		/// </param>
		public void saveLevelWin(int id, float time, int gems, List<int> redGemsCollected)
		{
			Debug.Log("Saving level Win["+id+"] time:"+time +"   gems:"+(gems));
			LevelDescription datalevel = WorldsAndLevels.getLevelWithId(id).levelDescription;
			
			bool levelFinished = datalevel.setFinished_LevelFinish(true);
			
			bool prevHasGemMedal = datalevel.playerHasMedalGem();
			bool prevHasTimeMedal = datalevel.playerHasMedalTime();
			int previousGems = datalevel.getDataPlayer().player_gems;

			bool gemsFin = datalevel.setFinished_NumberGem(gems, levelFinished);
			
			bool redCollected = datalevel.setFinished_RedGemTaken(redGemsCollected, levelFinished);
			
			bool timeFin = datalevel.setFinished_TimeLevel(time, levelFinished);

			// Save if there is something new 
			if (levelFinished || gemsFin || redCollected || timeFin)
			{
				bool redGemMedal = redGemsCollected.Count > 0;
				bool timeCompleted = !prevHasTimeMedal && datalevel.playerHasMedalTime();
				bool gemsCompleted = !prevHasGemMedal && datalevel.playerHasMedalGem();
				datalevel.saveDataPlayer();

				Debug.LogWarning("gems:" + gems);
				Debug.LogWarning("previousGem:" + previousGems);
				Debug.LogWarning("gemToAdd:" + (gems - previousGems));

				int gemToAdd = (gems - previousGems);
				if(gemToAdd < 0) gemToAdd = 0;
				PlayerInformation.Instance().updateWithLevel(id, redGemsCollected.Count, timeCompleted, gemsCompleted, gemToAdd);
			}

			try{
				// Try to add stats when level is finished
				Assets.Script.Utils.Stats.sendStats(""+datalevel.ID+","+id+","+datalevel.world+","+datalevel.name
				                                    +",,"+Assets.Script.Utils.Tools.floatToTime(time)+","+Assets.Script.Utils.Tools.floatToTime(datalevel.getDataPlayer().player_time)+","
				                                    +gems+","+redGemsCollected.Count
				                                    +",,"+time+","+datalevel.getDataPlayer().player_time
				                                    +",");
			}
			catch(Exception){}
		}

		public UnityEngine.GameObject getBackground(WorldType typeWorld)
		{
			
			return WorldsAndLevels.getBackground(typeWorld);
		}

        internal LevelDescription getLevelInfo(int idLevel)
        {
            return WorldsAndLevels.getLevelInfoWithId(idLevel);
        }

		public static int getPlayerNumberRedGemsLeft()
		{
			return PlayerInformation.Instance().getNumberRedGemsLeft();
		}

		public static int getPlayerNumberGems()
		{
			return PlayerInformation.Instance().getNumberGems();
		}
		
		internal static int getPlayerRedGemsSpent(int nbGemToUnlock)
		{
			return (PlayerInformation.Instance().getNumberRedGemsSpent());
		}
		
	}
}
