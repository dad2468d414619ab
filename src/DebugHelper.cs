/*
 * Every secondBeforeUpdate seconds, copies the player's information into a serializable InfoPlayer
 * so it can be watched in the inspector. The coroutine loops for as long as the component runs,
 * and the first copy comes only after the first wait.
 */
using UnityEngine;
using Assets.Script.LevelSaving;
using System.Collections.Generic;
using System.Collections;


public class DebugHelper : MonoBehaviour {
	public int idLevel;

	public float secondBeforeUpdate = 1.0f;
    [System.Serializable]
	public class InfoPlayer{
		/// <summary>
		/// init turns true after the first copy, which tells empty defaults apart from real zero
		/// values.
		/// </summary>
		public bool init=false;
		public string name=string.Empty;
		public int nbGems;
		public int nbGemsRed;
		public int nbGemsUsedRed;
		internal void setInfo (PlayerInformation playerInformation)
		{
				this.init=true;
				this.name = playerInformation.getName();
	
				this.nbGems = playerInformation.getNumberGems();
			this.nbGemsRed =playerInformation.getNumberRedGemsLeft();
			this.nbGemsUsedRed=playerInformation.getNumberRedGemsSpent();
		}
	}
	

	public InfoPlayer infoPlayer = new InfoPlayer();

	void Start(){
		StartCoroutine(UpdateInfo());
	}

	public IEnumerator UpdateInfo(){
		while(true){
			yield return new WaitForSeconds(secondBeforeUpdate);
			this.getDataPlayer();		
		}
	}
	
	public void getDataPlayer(){
		this.infoPlayer.setInfo(PlayerInformation.Instance());
	}
}
