/*
 * Destroys its own GameObject on the first trigger or collision contact.
 */
using UnityEngine;

public class EffectDeleteCollide : MonoBehaviour {

	public void OnTriggerEnter(Collider c){
		Object.Destroy(this.gameObject);
	}
	
	public void OnCollisionEnter(Collision c){
		Object.Destroy(this.gameObject);
	}

}
