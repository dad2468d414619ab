/*
 * Holds the string keys and, for each language, a parallel list of texts. A key's position in ids
 * is its index into every language list. init builds the key-to-index map that string lookups
 * need, and check pads or trims a language to the key count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationData : ScriptableObject
{
	public List<string> ids;
	public List<LocalizationLanguage> localizations;
	public List<LanguageLink> langues;

	protected Dictionary<String,int>dic = new Dictionary<string, int>();

	#region Serialization
	[Serializable]
	public class LanguageLink{
		public SystemLanguage langue;
		public LocalizationLanguage data;
		public LanguageLink( SystemLanguage lang)
		{
			this.langue = lang;
		}
	}
	#endregion

	public void init()
	{
		dic.Clear();
		int count = ids.Count;
		for(int j=0;j<count;j++)
		{
			// Dictionary.Add throws on a duplicate key, so ids must be unique.
			dic.Add(ids[j], j);
		}
	}

	public void check( LocalizationLanguage  currentLanguage){
		while(currentLanguage.Ids.Count < ids.Count)
		{
			currentLanguage.Ids.Add(string.Empty);
		}
		while(currentLanguage.Ids.Count > ids.Count)
		{
			currentLanguage.Ids.RemoveAt(currentLanguage.Ids.Count-1);
		}
	}

	public string getValue(int idLocalization, int id){
		try{
			return localizations[idLocalization].getValue(id);
		}catch(Exception e){
			return "default text";
		}
	}

	/// <summary>
	/// Needs init first. Unknown keys and out-of-range indices return the fixed fallback text.
	/// </summary>
	public string getValue(int idLocalization, string idstrings){
		try{
			return localizations[idLocalization].getValue(dic[idstrings]);
		}catch(Exception e){
			Debug.Log("NO key :"+idstrings);
			return "default text";
		}
	}
}
