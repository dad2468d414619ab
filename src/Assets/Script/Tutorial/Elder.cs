/*
 * Replays a recorded flight. playRecord sets a Record, and Update advances a clock at speedUpSpeed
 * times real time. The Elder jumps to the next sample position and sets the fly or hook animation,
 * the hand sprites and the hook line from the record's state list. At the end it plays idle,
 * raises OnRecordEnd and hides the trail. reset returns the cursors and the position to
 * startPosition, which is captured in Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Script.Tutorial {
	public class Elder : IObject, IReset{
		public float speedUpSpeed = 1.2f;
		public Record record;
		public bool isPlaying;
		public event Action<Record> OnRecordEnd;
		public Vector3 startPosition{ get; set;}
		public ParticleSystem trailParticle;
		public SmoothMoves.BoneAnimation boneAnimation;
		public static int ELDER_ANIMATION_IDLE;
		public static int ELDER_ANIMATION_TALK = 1;
		public static int ELDER_ANIMATION_HOOK = 4;
		public static int ELDER_ANIMATION_FLY = 5;


		/// <summary>
		/// These index record.infos and record.infoState respectively, and they only move forward
		/// during playback.
		/// </summary>
		public int currentIndicePos ;
		public int currentIndiceState;
		public int startTime;
		public float currentTime = 0;
		
		public bool previousIsHook;
		public GameObject effectHook;
		public LineRenderer lineHook;

		public List<Record> records;
		public Player.PlayerAnimationInfo animationInfo;

		public void Start () {
			startPosition = myTransform.position;
			boneAnimation = GetComponent<SmoothMoves.BoneAnimation>();
			boneAnimation.Play(ELDER_ANIMATION_TALK);
			animationInfo.handHookedTransform = animationInfo.handHooked.transform;
		}
		public void StopPlaying () {
			isPlaying = false;
			previousIsHook = false;
			lineHook.gameObject.SetActive (false);
			boneAnimation.Play(ELDER_ANIMATION_IDLE);
			hideHand ();
			reset();
		}
		public virtual void Update (){
			if (isPlaying) {
				updateRecord ();
			}
		}
		/// <summary>
		/// Exceptions are swallowed, so missing audio or a missing effect does not stop playback.
		/// </summary>
		public void hook(Vector2 positionHook){
			try{
			audio.Play();
			if (effectHook!=null){
				GameObject.Instantiate(effectHook,positionHook.toVector3(record.defaultZ),Quaternion.identity);
			}
			}catch(Exception){
				
			}
		}
		private void updateRecord () {
			// With speedUpSpeed 1.2, a 10 s record plays in about 8.3 s.
			currentTime += Time.deltaTime * speedUpSpeed;

			// The Elder jumps to the first sample whose time is not before the clock, without
			// interpolating. For example, with samples at 0, 0.1 and 0.2 and the clock at 0.15, it
			// uses the 0.2 sample.
			while (currentIndicePos < record.infos.Count && record.infos[currentIndicePos].time < currentTime) {
				currentIndicePos ++;
			}
			if (currentIndicePos >= record.infos.Count) {
				endAnimation ();
				return;
			}
			setPositionV3(record.infos[currentIndicePos].position.toVector3(record.defaultZ));

			try{
			if (record.infoState[currentIndiceState].isHook){
				// previousIsHook detects the edge, so the hook sound and effect fire once per
				// attach rather than every frame.
				if (previousIsHook != record.infoState[currentIndiceState].isHook){
					previousIsHook = !previousIsHook;
					hook (record.infoState[currentIndiceState].positionHook);

				}
				showHandHook();
				hookPosition = record.infoState[currentIndiceState].positionHook;
				lineHook.gameObject.SetActive (true);
				lineHook.SetPosition(0,getPosition().toVector3(record.defaultZ));
				boneAnimation.Play(ELDER_ANIMATION_HOOK);
				updateHand();
			}else{
				if (previousIsHook != record.infoState[currentIndiceState].isHook){
					previousIsHook = !previousIsHook;
				}
				boneAnimation.Play(ELDER_ANIMATION_FLY);
				hideHand();
				lineHook.gameObject.SetActive (false);
			}
			bool changed = false;
			// The state cursor moves forward while the next state's start time has passed, and
			// changeState runs only when it actually moved.
			while (currentIndiceState+1 < record.infoState.Count && record.infoState[currentIndiceState+1].time < currentTime) {
				currentIndiceState++;
					changed = true;

			}
				if (changed)
					changeState(record.infoState[currentIndiceState]);
			}catch(Exception){
				
			}

		}
		private void changeState(StatePlayerRecord statePlayerRecord){
			if (statePlayerRecord.isHook) {
				lineHook.gameObject.SetActive (true);
				lineHook.SetPosition (0, getPosition ().toVector3 (record.defaultZ));
				lineHook.SetPosition (1, statePlayerRecord.positionHook.toVector3 (record.defaultZ));
			} else {
				lineHook.gameObject.SetActive(false);
			}
		}
		public void endAnimation () {
			isPlaying = false;
			boneAnimation.Play(ELDER_ANIMATION_IDLE);
			if (OnRecordEnd!=null)
				OnRecordEnd(record);
			trailParticle.gameObject.SetActive(false);
		}
		/// <summary>
		/// This clears the position cursor and the clock. currentIndiceState is left as it is, and
		/// reset() clears it.
		/// </summary>
		public void playRecord (Record record) {
			
			currentIndicePos = 0;
			currentTime = 0;
			this.record = record;
			isPlaying = true;
			trailParticle.gameObject.SetActive(false);
			previousIsHook = false;
		}

		internal Record getRecord(int indiceRecord){
			return records[indiceRecord];
		}

		public Vector2 hookPosition{get;set;}
		
		
		/// <summary>
		/// The hooked hand is put back at its rest local position, pushed radius units toward the
		/// hook in world space, and then its local z is zeroed. For example, with the hook straight
		/// right and radius 0.5, the hand shifts 0.5 right.
		/// </summary>
		public void updateHand(){
			Vector2 hook = hookPosition;
			Vector2 elder = getPosition();
			Vector2 vec = (hook-elder).normalized * animationInfo.radius;
			animationInfo.handHookedTransform.localPosition = animationInfo.startingPosHandHooked;
			animationInfo.handHookedTransform.position += new Vector3(vec.x,vec.y,animationInfo.handHookedTransform.position.z);
			Vector3 handPos = animationInfo.handHookedTransform.localPosition;
			handPos.z = 0;
			animationInfo.handHookedTransform.localPosition = handPos;
		}
		
		public void showHandHook(){
			try{
				animationInfo.handHooked.SetActive(true);
				animationInfo.hand_Unhooked_left.SetActive(false);
				animationInfo.hand_Unhooked_right.SetActive(false);
			}catch(Exception){
				
			}
		}
		public void hideHand(){
			try{
				animationInfo.handHooked.SetActive(false);
				animationInfo.hand_Unhooked_left.SetActive(true);
				animationInfo.hand_Unhooked_right.SetActive(true);
			}catch(Exception){
				
			}
		}
		/// <summary>
		/// This returns 80% of the last sample's time, so 10 s gives 8 s. A record with samples
		/// must be set first.
		/// </summary>
		internal float getRecordTime (){
			return record.infos[record.infos.Count-1].time *0.8f;
		}
		public void reset(){
			currentIndicePos = 0;
			currentIndiceState = 0;
			startTime = 0;
			currentTime = 0;
			isPlaying = false;
			myTransform.position = startPosition;
			trailParticle.gameObject.SetActive(false);
		}
	}
}
