/*
 * Serves localized texts from a LocalizationData and picks the current language in Awake. The
 * first instance to awake becomes the static instance behind Get and getInstance; later instances
 * are not registered. loadCSV and createCSV convert the data to and from a quoted, comma-separated
 * table. createFile emits source for a class of int constants shaped like R below.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
	public static string CSV_SEPARATOR = ",";
	public LocalizationData data;
	public int currentLanguage;
	public bool debug = false;
	/// <summary>
	/// Set only by the first Awake, and null until then.
	/// </summary>
	protected static LocalizationManager instance;

	public string getValue(int id)
	{
		return data.getValue(this.currentLanguage, id);
	}

	public string getValue(int localizationID, int id)
	{
		return data.getValue(localizationID, id);
	}
	
	/// <summary>
	/// Returns a placeholder instead of throwing when no manager has awoken.
	/// </summary>
	public static string Get(int idString)
	{
		if(instance != null)
			return instance.getValue(idString);
		return "_ _ _";
	}

	public string getValue(int localizationID, string idString)
	{
		return data.getValue(localizationID, idString);
	}

	public string getValue(string idString)
	{
		return data.getValue(this.currentLanguage, idString);
	}

	/// <summary>
	/// Chooses the langues entry matching the device language, else the first entry; debug forces
	/// the first. currentLanguage becomes the index of that entry's data in localizations. If it is
	/// not listed there, the index is -1 and every lookup returns the fallback text.
	/// </summary>
	public void Awake()
	{
		if(instance != null)
			return;
		instance = this;
		data.init();
		// If langues is empty, Find returns null and langues[0] throws.
		LocalizationLanguage currentLangue = (data.langues.Find(item => item.langue.Equals(Application.systemLanguage)) ?? data.langues[0]).data;
		if(debug)
		{
			currentLangue = data.langues[0].data;
		}
		Debug.LogError("LANG:"+currentLangue);
		instance.currentLanguage = data.localizations.FindIndex( item => 
        	item.Equals(currentLangue)
        );
		Debug.LogError("LANGUAGE:"+Application.systemLanguage);
        Debug.LogError("LANGUAGE:"+instance.currentLanguage);
	}

	/// <summary>
	/// Logs an error but still returns null if no manager has awoken yet.
	/// </summary>
	public static LocalizationManager getInstance()
	{

		if(instance == null)
		{
			Debug.LogError("Localization NULL");
		}
		return instance;
	}


	#region editor related
	/// <summary>
	/// Works in two passes. The first rebuilds ids from the first cell of each line, and init and
	/// check then resize every language to the new key count. The second writes cells 2 onward into
	/// the languages in order: cell 2 goes to localizations[0]. Cell 1 is skipped, matching the
	/// blank cell createCSV writes.
	/// </summary>
	public void loadCSV(String[] lines)
	{
		data.ids.Clear();
		for (int i = 0; i < lines.Length; i++) {
			String currentText = lines[i];
			// Example: "Start"," ","Play", splits on quote-comma-quote into "Start, a space, and
			// Play", with a trailing comma. Pass one strips the quote from the key to give Start.
			// Pass two first drops the trailing comma, so the last cell becomes Play" and then
			// Play.
			if(!currentText.EndsWith(",")) currentText +=","; // add "," to add a last empty unsused column
			string[] delimeters = {"\""+CSV_SEPARATOR+"\""};
			String[] splitData = currentText.Split(delimeters, StringSplitOptions.None);
			
			string key = splitData[0];
			if(key.StartsWith("\"")){
				key = key.Remove(0,1);
			}
			if(key.EndsWith("\"")){
				key = key.Remove(key.Length-1,1);
			}
			Debug.Log("add key:"+key);
			// Keys keep the order of the lines, so a key's index equals its line's position in the
			// array.
			data.ids.Add(key);
		}

		// check must run before the second pass so setValue(i, ...) is within range for every
		// line. init throws if a key repeats.
		data.init();
		foreach(LocalizationLanguage local in data.localizations)
		{
			data.check(local);
		}
		for (int i = 0; i < lines.Length; i++) {
			String currentText = lines[i];
			if(currentText.EndsWith(CSV_SEPARATOR)) currentText = currentText.Remove(currentText.Length-CSV_SEPARATOR.Length); // createCSV ends each line with one
			string[] delimeters = {"\""+CSV_SEPARATOR+"\""};
			String[] splitData = currentText.Split(delimeters, StringSplitOptions.None);
			
			// A line with more value cells than there are localizations makes localizations[l-2]
			// throw.
			for(int l = 2;l<splitData.Length;l++)
			{
				string value = splitData[l];
				if(value.StartsWith("\"")){
					value = value.Remove(0,1);
				}
				if(value.EndsWith("\"")){
					value = value.Remove(value.Length-1,1);
				}
				Debug.Log("key:"+splitData[0]+"  settings value:"+value + " [] "+data.localizations[l-2].Language);
				data.localizations[l-2].setValue(i, value);
			}
				
		}
		
	}

	/// <summary>
	/// Writes one line per key: the quoted key, a quoted space for the blank second cell, then each
	/// language's text quoted. Every cell is followed by a separator. Texts are looked up by key,
	/// so init runs first.
	/// </summary>
	public string createCSV()
	{
		string content = string.Empty;
		data.init();
		foreach(string id in data.ids)
		{
			// Example: key Start with texts Play and Jouer gives "Start"," ","Play","Jouer", then
			// a newline.
			content += "\""+id+"\""+CSV_SEPARATOR+ "\" \"" +CSV_SEPARATOR;
			int indice = 0;
			foreach(LocalizationLanguage local in data.localizations)
			{
				content += "\""+data.getValue(indice, id)+"\""+CSV_SEPARATOR;
				indice ++;
			}
			content+="\n";
		}
		return content;
	}

	/// <summary>
	/// Generates source for class R with one public static int per key, equal to its index. Spaces
	/// become underscores, for example "button next" at 120 gives public static int button_next
	/// =120;. Other characters are copied as is.
	/// </summary>
	public string createFile()
	{
		string content = string.Empty;
		content +="public class R{ \n";
		for(int i = 0; i<data.ids.Count;i++)
		{
			string s = data.ids[i];
			s = s.Replace(" ", "_");
			content += "public static int "+s+" ="+i+"; \n";
		}
		content += " \n";
		content += "} \n";
		return content;
	}
	#endregion
}

/// <summary>
/// Key-index constants in the form createFile writes, used as ids for Get and getValue(int). They
/// stay valid only while ids keeps this order.
/// </summary>
public class R{
	 public static int Start = 0;
	 public static int Quit = 1;
	 public static int connection_ok = 2;
	 public static int connection_nok = 3;
	 public static int time = 4;
	 public static int rank = 5;
	 public static int level_locked = 6;
	 public static int level_locked_part2 = 7;
	 public static int facebook_name = 8;
	 public static int facebook_description = 9;
	 public static int facebook_caption = 10;
	 public static int facebook_finishLevel = 11;
	 public static int facebook_cantfinishLevel = 12;
	 public static int facebook_finishLevel_time = 13;
	 public static int facebook_cantfinishLevel_part2 = 14;
	 public static int tutorial_1_0 = 15;
	 public static int tutorial_1_1 = 16;
	 public static int tutorial_1_2 = 17;
	 public static int tutorial_1_3 = 18;
	 public static int tutorial_1_4 = 19;
	 public static int tutorial_1_5 = 20;
	 public static int tutorial_1_6 = 21;
	 public static int button_challenge = 22;
	 public static int button_shop = 23;
	 public static int button_settings = 24;
	 public static int button_story = 25;
	 public static int button_shop_unlock = 26;
	 public static int level_locked_part2_time = 27;
	 public static int level_locked_part2_trophy = 28;
	 public static int loading_tip_0 = 29;
	 public static int loading_tip_1 = 30;
	 public static int loading_tip_2 = 31;
	 public static int loading_tip_3 = 32;
	 public static int loading_tip_4 = 33;
	 public static int loading_tip_5 = 34;
	 public static int loading_tip_6 = 35;
	 public static int loading_tip_7 = 36;
	 public static int loading_tip_8 = 37;
	 public static int loading_tip_9 = 38;
	 public static int loading_tip_10 = 39;
	 public static int loading_tip_11 = 40;
	 public static int character_Player_desc = 41;
	 public static int character_Ranger_desc = 42;
	 public static int character_Heart_desc = 43;
	 public static int character_Blaze_desc = 44;
	 public static int character_Reaper_desc = 45;
	 public static int character_Elder_desc = 46;
	 public static int character_Demon_desc = 47;
	 public static int character_Spikey_desc = 48;
	 public static int character_Dust_desc = 49;
	 public static int character_Cleric_desc = 50;
	 public static int character_Bat_desc = 51;
	 public static int character_Guardian_desc = 52;
	 public static int character_Ninja_desc = 53;
	 public static int character_Predator_desc = 54;
	 public static int character_Totem_desc = 55;
	 public static int character_Frog_desc = 56;
	 public static int character_Player = 57;
	 public static int character_Ranger = 58;
	 public static int character_Heart = 59;
	 public static int character_Blaze = 60;
	 public static int character_Reaper = 61;
	 public static int character_Elder = 62;
	 public static int character_Demon = 63;
	 public static int character_Spikey = 64;
	 public static int character_Dust = 65;
	 public static int character_Cleric = 66;
	 public static int character_Bat = 67;
	 public static int character_Guardian = 68;
	 public static int character_Ninja = 69;
	 public static int character_Predator = 70;
	 public static int character_Totem = 71;
	 public static int character_Frog = 72;
	 public static int shop_lockreason_redgems = 73;
	 public static int shop_lockreason_unlockgame = 74;
	 public static int shop_lockreason_both = 75;
	 public static int button_rate = 76;
	 public static int button_skip = 77;
	 public static int button_equip = 78;
	 public static int shop_jump = 79;
	 public static int challenge_position = 80;
	 public static int challenge_leaderboard = 81;
	 public static int challenge_brag = 82;
	 public static int challenge_achievement = 83;
	 public static int challenge_more = 84;
	 public static int challenge_title = 85;
	 public static int challenge_your_time = 86;
	 public static int intro_1_0 = 87;
	 public static int intro_1_1 = 88;
	 public static int intro_2_1 = 89;
	 public static int intro_2_0 = 90;
	 public static int button_map = 91;
	 public static int button_restart = 92;
	 public static int button_resume = 93;
	 public static int ready_ready = 94;
	 public static int ready_press = 95;
	 public static int button_achievement = 96;
	 public static int tutorial_2_0 = 97;
	 public static int tutorial_2_1 = 98;
	 public static int tutorial_3_0 = 99;
	 public static int tutorial_3_1 = 100;
	 public static int tutorial_3_2 = 101;
	 public static int end_1_0 = 102;
	 public static int end_1_1 = 103;
	 public static int credit_madeby = 104;
	 public static int credit_musicby = 105;
	 public static int credit_thanks = 106;
	 public static int world_tutorial = 107;
	 public static int world_forest = 108;
	 public static int world_desert = 109;
	 public static int world_graveyard = 110;
	 public static int world_dungeon = 111;
	 public static int world_inferno = 112;
	 public static int Tutorial = 113;
	 public static int Forest = 114;
	 public static int Desert = 115;
	 public static int Graveyard = 116;
	 public static int Dungeon = 117;
	 public static int Inferno = 118;
	 public static int board_key = 119;
	 public static int button_next = 120;
	 public static int board_challenge = 121;
	 public static int button_noads = 122;
	 public static int map_intro_text_1 = 123;
	 public static int map_intro_text_2 = 124;
	 public static int map_intro_text_3 = 125;
	 public static int map_intro_text_4 = 126;
}
