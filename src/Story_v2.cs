/*
 * Plays a fixed story intro. Awake sets normal time, hides the dialogue panel and puts the first
 * camera at its start position. One coroutine then runs in order: the scene tweens, two camera
 * moves, six voiced and localized dialogue lines, the puppet sequence, a music change and colour
 * fades, and finally a switch to the map scene. Each dialogue wait is the voice clip's length (3 s
 * for a line without one) plus one second, so the voice clips set the pacing. The nested serializable classes hold the data set
 * in the Inspector. HideStuff dereferences dialoguePanel and cameraMoveFirst in Awake, so both
 * must be assigned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Assets.Script.Tutorial;

public class Story_v2 : MonoBehaviour {

	[Serializable]
	public class Story_Moving{
		public GameObject go;
		public Vector3 to;
		public float delay;
		public float time;
		public iTween.EaseType easing;
		
		/// <summary>
		/// The iTween move waits `delay` seconds before starting, so all entries can be started
		/// together by MoveAll and still be staggered.
		/// </summary>
		public void Move(){
			iTween.MoveTo(go,iTween.Hash( 	"time", time,
											"position", to,
											"easeType", easing,
											"delay", delay));
		}
	}
	public List<Story_Moving> movingPart;

	[Serializable]
	public class AnimationPuppet{
		public Animation animationPuppetContainer;
		public Animator animationPuppet;
		public string nameAnimationContainer_go;
		public string nameAnimationContainer_back;
		public string nameAnimation_take;
		public Transform crystal;
		public Transform puppetTransform;
		public GameObject effectBad;
	}
	public AnimationPuppet animationPuppet;

	void Awake(){
		Time.timeScale = 1;
		HideStuff();
		StartCoroutine(AnimationRoutine());
	}

	public void HideStuff(){
		dialoguePanel.gameObject.SetActive(false);
		cameraMoveFirst.SetStartPosition();
	}

	public void MoveAll(){
		foreach (Story_Moving moving in movingPart){
			moving.Move();
		}
	}
	public void StartAnimationPuppet(){
		StartCoroutine(CoroutineAnimationPuppet());
	}
	/// <summary>
	/// Both waits use the length of the Animation component's default clip. Reparenting the crystal
	/// to the puppet makes the crystal travel with it during the "back" animation.
	/// </summary>
	public IEnumerator CoroutineAnimationPuppet(){
		animationPuppet.animationPuppetContainer.gameObject.SetActive(true);
		animationPuppet.animationPuppetContainer.Play(animationPuppet.nameAnimationContainer_go);
		yield return new WaitForSeconds(animationPuppet.animationPuppetContainer.clip.length);
		animationPuppet.animationPuppet.SetTrigger("LAUGH");
		animationPuppet.effectBad.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		animationPuppet.crystal.parent = animationPuppet.puppetTransform;
		animationPuppet.animationPuppet.SetTrigger("STOP");

		animationPuppet.animationPuppetContainer.Play(animationPuppet.nameAnimationContainer_back);
		yield return new WaitForSeconds(animationPuppet.animationPuppetContainer.clip.length);
	}

	public IEnumerator AnimationRoutine(){
		MoveAll();
		yield return new WaitForSeconds(1);
		cameraMoveFirst.MoveCamera();
		yield return new WaitForSeconds(1.1f);
		float duration = PlayDialogue(0,dialoguePanel);
		// The extra second leaves a pause after each line. For example, a 3.2 s clip gives a 4.2 s
		// wait.
		duration++;
		yield return new WaitForSeconds(duration);
		PlayBackgroundPlayer();
		duration = PlayDialogue(1, dialoguePanel);
		duration++;
		yield return new WaitForSeconds(duration);
		cameraMoveSecond.MoveCamera();
		duration = PlayDialogue(2, dialoguePanel);
		duration++;
		yield return new WaitForSeconds(duration);
		duration = PlayDialogue(3, dialoguePanel);
		duration++;
		yield return new WaitForSeconds(1);
		StartAnimationPuppet();
		musicSwitcher.clip = clipToSwitch;
		musicSwitcher.Go();
		yield return new WaitForSeconds(duration*0.4f);
		TintEverything();
		yield return new WaitForSeconds(duration*0.6f);

		duration = PlayDialogue(4, dialoguePanel);
		duration++;
		yield return new WaitForSeconds(duration);
		duration = PlayDialogue(5, dialoguePanel);
		duration++;
		yield return new WaitForSeconds(duration);
		Game.instance.switchScene(Game.ID_SCENE_MAP);
	}

	[Serializable]
	public class Story_Tint{
		public Color colorFrom;
		public Color colorTo;
		public float time;
		public tk2dSprite tintObject;
	}
	public Story_Tint Tint_Background;

	public List<Story_Tint> Tint_Items;
	public void Tint(tk2dSprite renderer, Color from, Color to, float time){
		StartCoroutine(TintRoutine(renderer, from, to, time));
	}
	/// <summary>
	/// The ratio is elapsed time divided by `time`. With time 2, half a second in gives ratio 0.25.
	/// A time of zero makes the ratio infinite or NaN, which ends the loop after one frame that
	/// shows `from`.
	/// </summary>
	public IEnumerator TintRoutine(tk2dSprite renderer, Color from, Color to, float time){
		float StartTime = Time.time;
		float ratio = 0;
		while (ratio <= 1){
			renderer.color = Color.Lerp(from, to, ratio);
			yield return new WaitForEndOfFrame();
			ratio = (Time.time - StartTime) / time;
		}
	}
	public void TintEverything(){

		// The background and every item fade in their own coroutines, so all the fades run at
		// once.
		Tint(Tint_Background.tintObject, Tint_Background.colorFrom, Tint_Background.colorTo, Tint_Background.time);
		foreach (Story_Tint storyTint in Tint_Items){

				Tint(storyTint.tintObject, storyTint.colorFrom, storyTint.colorTo, storyTint.time);

		}
	}

	[Serializable]
	public class Story_CameraInfo{
		public Camera camera;
		public Vector3 positionStart;
		public Vector3 positionEnd;
		public float time;
		public float delay;
		public iTween.EaseType ease;

		public void SetStartPosition(){
			camera.transform.position = positionStart;
		}
		/// <summary>
		/// The camera snaps to positionStart first, so the move always starts from the same point,
		/// even if an earlier move left it somewhere else.
		/// </summary>
		public void MoveCamera(){
			camera.transform.position = positionStart;
			iTween.MoveTo(camera.gameObject,iTween.Hash("time"	, time,
														"delay"	, delay,
														"position"	, positionEnd,
														"easeType",ease));
		}

	}

	public Story_CameraInfo cameraMoveFirst;
	public Story_CameraInfo cameraMoveSecond;

	[Serializable]
	public class Story_Dialogue{
		public string text;
		public AudioClip clipAudio;
	}

	public List<Story_Dialogue> dialogues;
	public Animation elderAnimation;
	public Story_DialoguePanel dialoguePanel;
	public MusicSwitcher musicSwitcher;
	public AudioClip clipToSwitch;

	/// <summary>
	/// `text` is a localization key, not the shown text. The clip length, or 3 s without a clip, is
	/// returned so that AnimationRoutine can time its waits. An index outside `dialogues` throws.
	/// </summary>
	public float PlayDialogue(int indice, Story_DialoguePanel panel){
		Story_Dialogue dialogue = dialogues[indice];
		audio.PlayOneShot(dialogue.clipAudio);
		panel.Read(LocalizationManager.getInstance().getValue(dialogue.text));
		float duration = dialogue.clipAudio == null ? 3.0f : dialogue.clipAudio.length;
		StartCoroutine(routineTalk(duration));
		return duration;
	}
	/// <summary>
	/// The talk animation runs from 0.2 s until 0.2 s before the clip ends. For example, with a 3 s
	/// clip it crossfades to talk at 0.2 s and back to idle at 2.8 s.
	/// </summary>
	public IEnumerator routineTalk(float duration){
		SmoothMoves.BoneAnimation boneAnimation = elderAnimation.gameObject.GetComponent<SmoothMoves.BoneAnimation>();
		yield return new WaitForSeconds(0.2f);
		boneAnimation.CrossFade(Player.PLAYER_ANIMATION_TALK,0.1f);
		yield return new WaitForSeconds(duration-0.4f);
		boneAnimation.CrossFade(Player.PLAYER_ANIMATION_IDLE,0.1f);
	}

	public void PlayBackgroundPlayer(){
		// This replays the Elder's first stored record behind the dialogue.
		elder_backgroundPlayer.playRecord(elder_backgroundPlayer.getRecord(0));
	}
	public Elder elder_backgroundPlayer;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Pressing A restarts the puppet sequence on its own, outside the timeline.
		if(Input.GetKeyDown(KeyCode.A)){
			StartAnimationPuppet();
		}
	}
}
