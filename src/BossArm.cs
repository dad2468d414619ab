/*
 * Drives one boss arm through a repeating iTween attack loop: move to a wait position, shake as a
 * warning, lunge to the attack position, then return home. A hit interrupts the loop, shakes the
 * arm, sends it home and restarts the loop from the first position. Every entry point stops all
 * coroutines first, so only one routine runs at a time.
 */
using UnityEngine;
using Assets.Script;
using System.Collections;
using System.Collections.Generic;
using System;

public class BossArm : IObject {

	[Serializable]
	public class AttackInfo
	{
		public float moveBeforeAttackTime = 0.5f;
		public float moveYBeforeAttack = 1;
		public float waitTimeArmUp = 0.5f;
		public iTween.EaseType moveBeforeAttackEaseType = iTween.EaseType.easeInOutCubic;

		public float moveToTime = 0.5f;
		public float moveY = -5;
		public iTween.EaseType moveToEaseType = iTween.EaseType.easeInOutCubic;
		public float moveBackTime = 2.5f;
		public iTween.EaseType moveBackEaseType = iTween.EaseType.easeInOutCubic;
		
		public float waitTimeArmDown = 2.5f;
	}
	public AttackInfo attackInfo;


	[Serializable]
	public class PositionAttack{
		public Vector3  positionWait;
		public Vector3 positionAttack;
	}


	/// <summary>
	/// Cycled in order, wrapping to the start; it needs at least one entry, since index 0 is read
	/// first.
	/// </summary>
	public List<PositionAttack> attackPositions;
 	//state du bras
	public enum PositionArm {CENTER,OUTSIDE}
	[Serializable]
	public enum StateArm {NONE,ATTACKING,REST,BLOCK,MOVING};
	public StateArm stateArm;
	public PositionArm positionArm;
	public delegate void OnStateChangedEvent(BossArm arm,StateArm newState,StateArm oldState);
	public event OnStateChangedEvent OnStateChanged;


		public GameObject effect_attack;
		public Vector3 defaultPosition;
		public AudioClip clip_boss_attack;
		public AudioClip clip_boss_prepare;
		

	public float amountShake = 0.5f;
	public float timeShake = 1f;

	public void Start(){
		setPosition(defaultPosition);
	}

	public void TakeDamage(){
		StopAllCoroutines();
		StartCoroutine(takeDamageCoroutine());
	}

	/// <summary>
	/// Timeline: two frame ends, a 1 s shake inside a 1.7 s wait, a 0.4 s move home, then 1 s
	/// before attacking again.
	/// </summary>
	public IEnumerator takeDamageCoroutine(){
		iTween.Stop(gameObject);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		float amountShake = 0.5f;
		iTween.ShakePosition(gameObject,iTween.Hash("amount",new Vector3(amountShake,amountShake),"time",1.0f,"isLocal",true));
		yield return new WaitForSeconds(1.7f);
		iTween.MoveTo(gameObject,iTween.Hash("time",0.4f,"position",defaultPosition,"easeType",attackInfo.moveBeforeAttackEaseType,"islocal",true));
		yield return new WaitForSeconds(1f);
		Attack();
	}

	public IEnumerator attackCoroutine(){

		iTween.Stop(gameObject);

		int indiceAttack = 0;
		// The level state is checked only at the top of each cycle, so a cycle already under way
		// finishes all its moves.
		while(Level.getInstance().getState().Equals(Level.LevelState.RUNNING)){
			yield return new WaitForEndOfFrame();
			//deplacement pour warning
			PositionAttack pos = attackPositions[indiceAttack];
			// With three positions the order runs 0, 1, 2, 0 and so on.
			indiceAttack = (indiceAttack+1)%attackPositions.Count;
			iTween.MoveTo(gameObject,iTween.Hash("time",0.5f,"position", pos.positionWait,"easeType",attackInfo.moveBeforeAttackEaseType,"islocal",true));
			// The 0.8 s wait lets the 0.5 s move finish before the warning starts.
			yield return new WaitForSeconds(0.8f);
			float amountShake = 0.3f;
			float timeShake = 1.2f;
	
			//warning
			if(audio != null){
				audio.PlayOneShot(clip_boss_prepare);
			}

			iTween.ShakePosition(gameObject,iTween.Hash("amount",new Vector3(amountShake,amountShake),"time",timeShake));
			// Waits 0.1 s past the shake so it has ended before the lunge.
			yield return new WaitForSeconds(timeShake+0.1f);

			//attack
			if(audio != null){
				audio.PlayOneShot(clip_boss_attack);
			}

			iTween.MoveTo(gameObject,iTween.Hash("time",0.5f,"position",pos.positionAttack,"easeType",attackInfo.moveBeforeAttackEaseType,"islocal",true));
			yield return new WaitForSeconds(1);
			iTween.MoveTo(gameObject,iTween.Hash("time",1f,"position",defaultPosition,"easeType",attackInfo.moveBeforeAttackEaseType,"islocal",true));
			// Each cycle lasts about 4.6 s (0.8 + 1.3 + 1 + 1.5), plus one frame end.
			yield return new WaitForSeconds(1.5f);

		}
	}

	public void Attack(){
		StopAllCoroutines();
		StartCoroutine(attackCoroutine());
	}

	public void startArm(){
		Attack();
	}

	public void Stop(){
		StopAllCoroutines();
		iTween.Stop(gameObject);
	}

	/// <summary>
	/// Unlike Stop, this also snaps the arm back to defaultPosition.
	/// </summary>
	public void reset(){
		StopAllCoroutines();
		iTween.Stop(gameObject);
		setPosition(defaultPosition);
	}
}
