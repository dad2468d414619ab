/*
 * Plays the end-of-story cutscene on a fixed timeline and then returns to the map. Awake resets
 * the time scale, hides the dialogue panel, places the camera and starts AnimationRoutine. That
 * routine moves the scene parts, pans the camera twice and plays five dialogue lines, timing each
 * wait from the line's audio length. It also animates the player onto a floating throne before
 * switching scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class Story_End : MonoBehaviour {

	[Serializable]
	public class Story_Moving
	{
		public GameObject go;
		 public Vector3 to;
		public float delay;
		public float time;
		public iTween.EaseType easing;

        public void Move()
        {
            // The delay lets parts that start together arrive at different times.
            iTween.MoveTo(go, iTween.Hash("time", time, "position", to, "easeType", easing, "delay", delay));
        }
	}

	public List<Story_Moving> movingPart; 

	public Story_Moving throne;
    
	[Serializable]
	public class AnimationPlayer
	{
		public Animation animationPlayerContainer;
		public SmoothMoves.BoneAnimation animationPlayer;
		
		public string nameAnimationContainer_go;
		public string nameAnimationContainer_back;
	}
    public AnimationPlayer animationPlayer;
	


	
	//Info Color
	[Serializable]
	public class Story_Tint
	{
		public Color colorFrom;
		public Color colorTo;
		public float time;
		public tk2dSprite tintObject;
	}

	public Story_Tint Tint_Background;
	public List<Story_Tint> Tint_Items;



	[Serializable]
	public class Story_CameraInfo
	{
		public Camera camera;
		public Vector3 positionStart;
		public Vector3 positionEnd;
		public float time;
		public float delay;
		public iTween.EaseType ease;


		public void SetStartPosition()
		{
			camera.transform.position=positionStart;
		}

        public void MoveCamera()
        {
            // Snaps to positionStart first, so the second camera move jumps to its own start
            // before animating.
            camera.transform.position = positionStart;
			//Animate camera
			iTween.MoveTo(camera.gameObject,iTween.Hash("time",time,
			                                             "delay",delay,
			                                            "position",positionEnd,
			                                            "easeType",ease));
		}
    }
    public Story_CameraInfo cameraMoveFirst;
    public Story_CameraInfo cameraMoveSecond;


    [Serializable]
    public class Story_Dialogue
    {
        public string text;
        public AudioClip clipAudio;
    }

    public void MoveAll()
    {
        foreach (Story_Moving mov in movingPart)
        {
            mov.Move();
        }
    }


    public void StartAnimationPlayer()
    {
        StartCoroutine(CoroutineAnimationPuppet());
    }

	public IEnumerator CoroutineAnimationPuppet()
	{
		animationPlayer.animationPlayerContainer.Play();
		animationPlayer.animationPlayer.CrossFade(Player.PLAYER_ANIMATION_FLY);
		
		// Waits until 0.1s before the container clip ends, so the bounce starts just before the
		// flight finishes.
		yield return new WaitForSeconds(animationPlayer.animationPlayerContainer.clip.length - 0.1f);
		
		
		animationPlayer.animationPlayer.CrossFade(Player.PLAYER_ANIMATION_BOUNCE);
		yield return new WaitForSeconds(0.8f);
		animationPlayer.animationPlayer.CrossFade(Player.PLAYER_ANIMATION_IDLE,0.2f);
		// Parenting the player to the throne makes it follow the throne's up-and-down loop.
		animationPlayer.animationPlayer.transform.parent=throne.go.transform;
        
		// The target is 1 unit above the throne's current position; pingPong moves it back and
		// forth every 4s.
		iTween.MoveTo(throne.go,iTween.Hash("time",4.0f,
                                            "position",throne.go.transform.position+new Vector3(0,1,0),
		                                    "easeType",iTween.EaseType.easeInOutCubic,
		                                    "looptype",iTween.LoopType.pingPong));
		
	}



    public void Tint(tk2dSprite renderer, Color from, Color to, float time)
    {
        StartCoroutine(TintRoutine(renderer,from,to,time));
    }

    /// <summary>
    /// Blends by elapsed time after each frame. With a time of 2, the ratio is 0.5 after 1s, and
    /// the loop ends once the ratio passes 1.
    /// </summary>
    public IEnumerator TintRoutine(tk2dSprite renderer , Color from, Color to , float time)
    {
        float StartTime = Time.time;
        float ratio = 0;
        
        while (ratio <= 1.0f)
        {
            renderer.color = Color.Lerp(from,to,ratio );
            yield return new WaitForEndOfFrame();
            ratio = (Time.time - StartTime) / time; ;
        }

        
    }

    public void TintEverything()
    {
        Tint(Tint_Background.tintObject,Tint_Background.colorFrom , Tint_Background.colorTo,Tint_Background.time);
        foreach (Story_Tint tint in Tint_Items)
        {
            Tint(tint.tintObject, tint.colorFrom, tint.colorTo, tint.time);
        }
    }

    public List<Story_Dialogue> dialogues;

    /// <summary>
    /// dialog.text is a localisation key. The return value is the clip's length, or 3s with no
    /// clip, and callers add 1s of pause to it.
    /// </summary>
    public float PlayDialogue(int indice,Story_DialoguePanel panel)
    {

        Story_Dialogue dialog = dialogues[indice];


        audio.PlayOneShot(dialog.clipAudio);

        panel.Read(LocalizationManager.getInstance().getValue(dialog.text));


        float duration = dialog.clipAudio == null ? 3.0f : dialog.clipAudio.length;
        StartCoroutine(routineTalk(duration));
        return duration;
    }

    public Animation elderAnimation;

    /// <summary>
    /// Starts talking 0.2s in and returns to idle at duration minus 0.2s; a 2s clip talks from 0.2s
    /// to 1.8s.
    /// </summary>
    public IEnumerator routineTalk(float duration)
    {
        SmoothMoves.BoneAnimation boneAnimation = elderAnimation.gameObject.GetComponent<SmoothMoves.BoneAnimation>();       
        yield return new WaitForSeconds(0.2f); //Small delay
        boneAnimation.CrossFade(Player.PLAYER_ANIMATION_TALK,0.1f);
        yield return new WaitForSeconds( duration - 0.4f);
        boneAnimation.CrossFade(Player.PLAYER_ANIMATION_IDLE,0.1f);
    }

    public Story_DialoguePanel dialoguePanel;

    void Awake()
    { 
        // WaitForSeconds and iTween follow Time.timeScale, so a scale left at 0 or slowed by an
        // earlier scene would stall or stretch the timeline.
        Time.timeScale=1;
        HideStuff();
        StartCoroutine(AnimationRoutine());
    }
    
    public void HideStuff()
    {
        dialoguePanel.gameObject.SetActive(false);

        cameraMoveFirst.SetStartPosition();
    }


    public IEnumerator AnimationRoutine()
    {
        MoveAll();
        
        yield return new WaitForSeconds(1.0f);
        cameraMoveFirst.MoveCamera();
        yield return new WaitForSeconds(1.1f);
        
        float duration= PlayDialogue(0,dialoguePanel);
        duration++;
        yield return new WaitForSeconds(duration);
        
        PlayBackgroundPlayer();
        duration = PlayDialogue(1,dialoguePanel);
         duration++;
        yield return new WaitForSeconds(duration);

        cameraMoveSecond.MoveCamera();
        duration = PlayDialogue(2,dialoguePanel);
         duration++;
        yield return new WaitForSeconds(duration);
        
        
        
        duration=PlayDialogue(3 , dialoguePanel);
        duration++;
        throne.Move();
        yield return new WaitForSeconds(1.4f);
        StartAnimationPlayer();
        yield return new WaitForSeconds(duration);
        
        duration=PlayDialogue(4 , dialoguePanel);
        duration++;
        // Waits 3 more seconds after the last line's pause before loading the map scene.
        yield return new WaitForSeconds(duration+3.0f);
        Game.instance.switchScene(Game.ID_SCENE_MAP);

    }

    public Assets.Script.Tutorial.Elder elder_backgroundPlayer;

    void Start()
    {
    }

    public void PlayBackgroundPlayer()
    {
        // Plays the first recording held by the background elder.
        elder_backgroundPlayer.playRecord(elder_backgroundPlayer.getRecord(0));
    }

    void Update()
    {

    }

}
