/*
 * Holds the keys of a dialogue's lines and a cursor into them.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Dialogue;

public class Speaker {

}

public class DialogueData : ScriptableObject{
	public int id;
	public Speaker speaker;
	public int currentLine;
	public List<string> texts = new List<string>();

	internal bool hasNextLine ()
	{
			// For example, with 3 texts, a cursor at 1 gives true and a cursor at 2 gives false.
			return  ((currentLine+1)<this.texts.Count); 
	}


	internal string NextLine (){
		currentLine++;
		return texts[currentLine];
	}


	internal string getCurrentKey ()
	{
			return texts[this.currentLine];
	}
}
