/*
 * Runs the opening scene from dialogue-finish events. When dialogue 0 ends, the crystal theft
 * starts, and when dialogue 1 ends, the map scene loads. The theft uses two coroutines that share
 * the `magic` flag. One redraws a line from the elder to the crystal every frame while `magic` is
 * true. The other moves the crystal and reaper along named iTween paths, drops loose crystals,
 * stops both tweens, clears `magic`, parents the crystal to the reaper and flies it off, then
 * opens dialogue 1.
 */
using UnityEngine;
using System.Collections;
using Assets.Script.Dialogue;
using System;

namespace Assets.Script.Tutorial {
public class Intro : MonoBehaviour {

	public GameObject player;
	public GameObject elder;
	public iTweenPath path;
	public GameObject reaper;
	public GameObject cristal;
	public LineRenderer lineMagic;
	public GameObject prefabMove;
	public GameObject prefabLooseCrystal;
	public bool magic = true;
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
			step2();
			break;
		case 1:
			step3();
			break;
		default :
			break;
		}
	}
	public void step1(){
	}
	public IEnumerator step1Routine(){
		DialogueSystem.Instance.startDialogue(0);
		yield return new WaitForSeconds(1);
	}
	public void step2(){
		StartCoroutine(step2Routine());
		StartCoroutine(step2RoutineElder());
	}
	public IEnumerator step2RoutineElder(){
		lineMagic.gameObject.SetActive(true);
		Transform trans = cristal.transform;
		// The line's start is fixed once at the elder's position, and only its end follows the
		// crystal.
		lineMagic.SetPosition(0,elder.transform.position);

		while (magic) {
			lineMagic.SetPosition(1,trans.position);
			yield return new WaitForEndOfFrame();
		}
		lineMagic.gameObject.SetActive(false);
	}
	public IEnumerator step2Routine(){
		// The spawned effect is parented to the crystal, so it travels with it.
		GameObject go = Instantiate(prefabMove,cristal.transform.position, Quaternion.identity) as GameObject;
		go.transform.parent = cristal.transform;
		// GetPath looks paths up by name, so paths named "cristal", "intro" and "intro2" must
		// exist in the scene.
		Vector3[] pos = iTweenPath.GetPath ("cristal");
		iTween.MoveTo(cristal,iTween.Hash(	"path", pos,
											"time",7f
		                              		));
		yield return new WaitForSeconds(1);
		
		pos = iTweenPath.GetPath ("intro");
		iTween.MoveTo(reaper,iTween.Hash(	"path", pos,
		                                	"time",3f
		                              	));
		yield return new WaitForSeconds(1.5f);
		Instantiate(prefabLooseCrystal,cristal.transform.position, Quaternion.identity);
		// Three crystals fall: one at the crystal, and two 0.6 units up to its right and left.
		Instantiate(prefabLooseCrystal,cristal.transform.position+new Vector3(0.6f,0.6f), Quaternion.identity);
		Instantiate(prefabLooseCrystal,cristal.transform.position+new Vector3(-0.6f,0.6f), Quaternion.identity);

		yield return new WaitForSeconds(0.5f);
		// Both tweens are stopped before the crystal is parented, so its own path tween no longer
		// moves it once it rides with the reaper.
		iTween.Stop(cristal);
		iTween.Stop(reaper);
		yield return new WaitForEndOfFrame();
		magic = false;
		cristal.transform.parent = reaper.transform;
		pos = iTweenPath.GetPath ("intro2");
		iTween.MoveTo(reaper,iTween.Hash(	"path", pos,
		                                	"time",5f
		                              	));
		// Dialogue 1 opens 3.5 s into the reaper's 5 s exit.
		yield return new WaitForSeconds(3.5f);
		DialogueSystem.Instance.startDialogue(1);
	}
		
		
		
	public void step3(){
		Application.LoadLevel(Game.ID_SCENE_MAP);
	}
	public void endLevel(){
	}
}
}
