/*
 * Slides this object to the position in to with iTween once the level leaves its cinematic state.
 * It subscribes to the level's state event in Awake and unsubscribes in OnDisable.
 */
using UnityEngine;

public class BoardShow : MonoBehaviour {

	public Vector3 from;
	public Vector3 to;
	public float timeMove = 2.0f;
	public iTween.EaseType moveEase = iTween.EaseType.easeInOutCubic;
	// Use this for initialization
	void Awake () {
			Level.getInstance().OnStateChanged+= HandleOnStateChanged;
	}
	

	void HandleOnStateChanged (Level level, Level.LevelState newState, Level.LevelState oldState)
	{
		// The check uses the state being left, so any change out of CINEMATIC starts the move.
		if(oldState.Equals(Level.LevelState.CINEMATIC)){
			show();
		}
	}
	public void OnDisable(){
		Level.getInstance().OnStateChanged-= HandleOnStateChanged;
	}
	public void show(){
		iTween.MoveTo(gameObject,iTween.Hash("time",this.timeMove,"position",this.to,"easeType",moveEase));
	}


}
