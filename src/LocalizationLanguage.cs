/*
 * Stores one language's texts by key index; an index out of range reads as an empty string.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LocalizationLanguage : ScriptableObject
{
	public string Language;
	public List<string> Ids;

	public string getValue(int id)
	{
		try{
			return Ids[id];
		}catch(Exception e){
			return string.Empty;
		}
	}

	public void setValue(int i, string str){
		Ids[i] = str;
	}
}
