/*
 * Makes the object pulse with iTween by scaling it to scale and back in an endless ping-pong loop.
 */
using UnityEngine;

public class Wiggle : MonoBehaviour {
	public Vector3 scale = new Vector3(1.1f,1.1f,1.0f);
	public float time = 0.7f;
	// Use this for initialization
	void Start () {
		iTween.ScaleTo(gameObject,iTween.Hash("scale",scale,"time",time,"easetype",iTween.EaseType.easeOutCubic,"looptype",iTween.LoopType.pingPong));

	}

}
