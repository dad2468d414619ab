/*
 * Runs the closing scene. The dialogue-finish handler is added on Start and removed on OnDestroy.
 * When dialogue 0 ends, the scene waits 1.1 s and shows the mask layer. 0.1 s later the credits
 * slide into place from 6 units below over 4.8 s.
 */
using UnityEngine;
using System.Collections;
using Assets.Script.Dialogue;
using System;

namespace Assets.Script.Tutorial {
public class End : MonoBehaviour {

	public GameObject elder;
	public void Start(){
		init ();
		step1 ();
	}
	public void init(){
			DialogueSystem.Instance.OnDialogueFinish+=dialogueEnded;
	}
	public void OnDestroy(){
		try{
		}catch(Exception){
			
		}
					DialogueSystem.Instance.OnDialogueFinish-=dialogueEnded;
			}
	public void dialogueEnded(DialogueData dialogueData){
		switch (dialogueData.id){
		case 0:
				step2_showCredit();
			break;
		default :
			break;
		}
	}
		public UI_Mask layer;
		public GameObject credit;

	public void step1(){
	}
	public IEnumerator step1Routine(){
		DialogueSystem.Instance.startDialogue(0);
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator showCredits(){
		yield return new WaitForSeconds(1.1f);
		layer.showLayer();
		yield return new WaitForSeconds(0.1f);

		Vector3 position = credit.transform.position + new Vector3(0,-6);
		// MoveFrom puts the credits at the lower position and tweens them back to where they were.
		// The credits are activated in the same frame.
		iTween.MoveFrom(credit,iTween.Hash("time",4.8f,
										   "position",position,
										   "easetype",iTween.EaseType.easeOutCubic)
						);
		credit.SetActive(true);
	}

	public void step2_showCredit(){
		StartCoroutine(showCredits());
	}
	public void endLevel(){
	}
}
}
