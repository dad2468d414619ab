/*
 * Runs the boss tutorial. Start registers with Level for resets, locks the camera, pauses and
 * opens dialogue 0. DialogueSystem's finish event advances the steps by dialogue id. Id 0 plays
 * the mini-boss and door animations, then starts the level. Id 1 starts the level directly. The
 * static storyDone flag tells reset whether to restart the boss fight or replay the intro.
 */
using UnityEngine;
using System.Collections;
using System;
using Assets.Script.Dialogue;
using System.Collections.Generic;

namespace Assets.Script.Tutorial {
	
	public class BossManager : MonoBehaviour, IReset {

		public Player player;
		public Boss boss;

		[Serializable]
		public class Step1Info{
			public Vector2 positionCamera;

		}
		public Step1Info step1Info;
		[Serializable]
		public class Step2Info{
			public GameObject plateform;
		}
		public Step2Info step2Info;

		public Animation doorAnimation;
		public Animation miniBossAnimation;

		public float Z_CameraPosition = -25;

		/// <summary>
		/// Because it is static, the flag is shared by all instances and outlives scene loads, so
		/// Start clears it, and OnDestroy too: Level.restart reads it in every tutorial level.
		/// </summary>
		public static bool storyDone = false;

		public void OnDestroy(){
			storyDone = false;
		}

		public void Start(){
			storyDone = false;
			if (player == null) {
				player = Player.instance;
			}
			Level.getInstance().setPlayer(player);
			Level.getInstance().toReset.Add(this);
			Level.getInstance().isTutorial = true;
			init();
			step1_FirstDialogue();
		}
		public void init(){
			DialogueSystem.Instance.OnDialogueFinish+=dialogueEnded;
			Vector3 positionCamera = Camera.main.transform.position;
			CameraFollow camFollow = Camera.main.GetComponent<CameraFollow>();
			camFollow.defaultZ = Z_CameraPosition;
			positionCamera.z = Z_CameraPosition;
			Camera.main.transform.position= positionCamera;
		    // The saved position is written back after updateCamera, so the camera keeps its x and
		    // y at the new Z.
		    camFollow.updateCamera();
			camFollow.updateCamera();
			Camera.main.transform.position = positionCamera;
		}
		public void dialogueEnded(DialogueData dialogueData){
			switch (dialogueData.id){
			case 0:
				step2_miniBoss();
				break;
			case 1:
				step4_start();
				break;
			default :
				break;
			}
		}
		public void step3_lastDialogue(){
			step4_start();
		}
		/// <summary>
		/// This is the single exit from the story. It shows the UI, starts the level and sets
		/// storyDone, which later makes reset restart the boss instead of the dialogue.
		/// </summary>
		public void step4_start(){
			UI_GameController.getInstance().show();
			Level.getInstance().StartLevel();
			storyDone = true;
			player.PlayBoneAnimation(Player.PLAYER_ANIMATION_FLY);
			Level.getInstance().unlockCamera();
		}

		public void step1_FirstDialogue (){
			Level.getInstance().lockCamera(step1Info.positionCamera);

			Player.instance.PlayBoneAnimation(Player.PLAYER_ANIMATION_IDLE);
			Player.instance.wait();
			Level.getInstance().pauseTutorial();
			DialogueSystem.Instance.startDialogue(0);
		}

		public void step2_miniBoss(){
			StartCoroutine(routineAnimation());
		}
		public IEnumerator routineAnimation(){
			miniBossAnimation.Play();
			yield return new WaitForSeconds(1);
			doorAnimation.Play();
			yield return new WaitForSeconds(2);
			step3_lastDialogue();
		}

		/// <summary>
		/// Rewind failures are swallowed so that the rest of the reset still runs. After the story,
		/// the boss is restarted with timeScale 0. Before it, the dialogue replays and
		/// StopAllCoroutines halts a pending routineAnimation, so that routine cannot start the
		/// level.
		/// </summary>
		public void reset(){
			try{
			
			miniBossAnimation.Rewind();
			doorAnimation.Rewind();
			}catch(Exception){

			}
			if (storyDone) {
				boss.reset();
				boss.startBoss();
				Level.getInstance().StartLevel();
				Time.timeScale = 0;
			} else {
				player.wait();
				step1_FirstDialogue();
				StopAllCoroutines();
			}
		}

		public void cleanStep2(){
			step2Info.plateform.SetActive(true);
		}
	}
}
