/*
 * Builds a semicolon-separated debug report of the first level path and caches an identifier for
 * the device. getIdDevice fills the static currentID once and reuses it after that. getCSV reads
 * currentID directly, so the Device row is empty unless getIdDevice has run first.
 */
using Assets.Script.LevelSaving;
using Assets.Script.Utils;
using UnityEngine;

namespace Assets.Script.DebugInGame
{
	public class DebugGameData {
		
		public static string currentID ;
		
		/// <summary>
		/// Gets the identifier device : 
		/// </summary>
		/// <returns>DeviceID or random string</returns>
		public static string getIdDevice()
		{
			if(currentID == null){
			try{
					currentID = SystemInfo.deviceUniqueIdentifier;
				}catch(System.Exception){
					// If reading the device identifier throws, a decimal string of a random
					// integer from 0 to 9999999 is used, because the int overload of Random.Range
					// excludes its upper bound.
					currentID = string.Empty+Random.Range(0,10000000);
				}
			
			}
			return currentID;
		}
		
		[System.Obsolete("TO FINISH")]
		public static string getCSV(GameData data)
		{
			
			string CSV = string.Empty;
			CSV+= "DEBUG "+"\n ";
			System.DateTime dateTimeNow = new System.DateTime();
			// Only the UTC calendar date is kept, so the time of day is zeroed before formatting.
			dateTimeNow = System.DateTime.UtcNow.Date;
			CSV+="Date ;  "+dateTimeNow.ToString("dd/MM/yyyy")+"\n";
			CSV+="Device ;"+DebugGameData.currentID+"  \n ";
			
			CSV+="  \n ";
			WorldLevelManager worldLevels = data.WorldsAndLevels;
			CSV+=";\n";
			CSV+=";----------------------------------------;\n";
			CSV+="LEVELS;\n";
			// Only the first path is listed, so pathsLevel needs at least one entry.
			PathLevel path = worldLevels.pathsLevel[0];
			for(int i =0 ; i < path.levels.Count;i++){
				LevelAll level = path.levels[i];
				CSV+=" ; "+path.name+";";
				CSV+=" ; "+level.levelDescription.world+";";
				CSV+=" ; "+level.levelDescription.ID;
				CSV+=" ; "+level.levelDescription.getName();
				CSV+=" ; "+Tools.floatToTime(level.levelDescription.timeMedal);
				CSV+=" ; "+level.levelDescription.nbGemsMedal;
				CSV+=" ; "+level.levelDescription.wayToUnlock+" "+level.levelDescription.nbParamToUnlock +";";
				// If reading the save name throws, the row gets an error marker and the report
				// goes on.
				try{
					CSV+=" ; "+level.levelSave.name;
				}catch(System.Exception){
					CSV+=" ; ERROR NO FILE LEVEL";
				}
				CSV+=";\n";
			}
				CSV+=";\n";
			return CSV;
		}
		
		
		
		
		
		
		
		
	}
}
