/*
 * Loads the named scene in the background while recording its progress. Once loading is done and
 * waited is set, it stops its coroutines. waited is set by the Wait coroutine or, in Update, by
 * any screen touch.
 */
using UnityEngine;
using System.Collections;

public class FakeSplashScreen : MonoBehaviour {
	public float progress;
	public string level;
	public float loadProgress;
	public bool loaded = false;
	public bool waited = false;
	public float timeWait = 1.0f;
	// Use this for initialization
	void Start () {
		StartCoroutine(StartLoading());
	}


	public IEnumerator StartLoading(){
		AsyncOperation async =  Application.LoadLevelAsync(level);

		Debug.Log("loading Start");
		while(!async.isDone){
			loadProgress = async.progress;
			Debug.Log("loading progress:"+loadProgress);
			yield return null;
		}
		this.loaded =  true;

		Debug.Log("loading DONE ");
	}

	public IEnumerator Wait(){
		yield return new WaitForSeconds(this.timeWait);
		this.waited = true;

	}
	public void SwitchScene(){
		this.StopAllCoroutines();
	}

	void Update(){

		//debug
		if(Input.touchCount>0){
			this.waited = true;
		}
		// Both flags are needed: loading has finished, and either the wait has passed or the
		// screen was touched.
		if(waited && loaded){
			this.SwitchScene();
		}
	}
}
