/*
 * Pulses a tk2d sprite from myColorStart to myColor and back, over and over, while flashing is
 * true. Flash starts the coroutine by name only when it is not already flashing. Unflash only
 * clears the flag, so the current cycle finishes before the loop ends.
 */
using UnityEngine;
using System.Collections;

public class FlashSprite : MonoBehaviour {

	public Color myColor;
	public bool flashing =false;
	public Color myColorStart;
	public float timeFrom =2.2f;
	public float timeTo=2.2f;
	// Use this for initialization
	void Start () {
		Flash();
	}

	public void Unflash()
	{
		this.flashing = false;
	}
	
	public void Flash()
	{
		if(!flashing){
		this.flashing = true;
		StopCoroutine("FlashRoutine");
		StartCoroutine("FlashRoutine");
		}
	}

	public IEnumerator FlashRoutine()
	{
		tk2dSprite sprite = GetComponent<tk2dSprite>();

		while(flashing)
		{
			float ratio = 0.0f;
			while(ratio<1.0f){
				// timeFrom is a rate, not a duration: at 2.2 the fade-in takes about 1/2.2 ≈ 0.45
				// s.
				ratio+=Time.deltaTime*timeFrom;
				 // Squaring the ratio makes the colour change slowly at first and faster near the
				 // end; for example, a ratio of 0.5 gives a 0.25 blend.
				 var c = Color.Lerp(this.myColorStart,myColor,ratio*ratio);
				sprite.color = c;
				yield return new WaitForEndOfFrame();
			}
			yield return new WaitForSeconds(0.4f);
			while(ratio>0.0f){
				ratio-=Time.deltaTime*timeTo;
				var c = Color.Lerp(this.myColorStart,myColor,ratio*ratio);
				sprite.color = c;
				yield return new WaitForEndOfFrame();
			}
			yield return new WaitForSeconds(0.1f);
		}

	}

}
