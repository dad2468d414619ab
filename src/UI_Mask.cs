/*
 * Fades a sprite overlay in to half opacity and back out, changing alpha by 0.05 per frame;
 * showLayer and hideLayer stop each other's coroutine by name so only one fade runs at a time.
 */
using System.Collections;

using UnityEngine;

public class UI_Mask : MonoBehaviour
{
	public tk2dSprite layer;
	protected float alpha = 0.5f;

	public UI_Mask()
		: base() 
	{
		
	}

	void Awake()
	{
		this.layer = base.GetComponent<tk2dSprite>();
	}
	
	public void showLayer()
	{
		gameObject.SetActive(true);
		Color c = layer.color;
		c.a = 0;
		layer.color = c;
		StopCoroutine("hideLayerRoutine");
		StartCoroutine("showLayerRoutine");
	}
	
	public void hideLayer()
	{
		// The object is activated first because Unity cannot start a coroutine on an inactive
		// GameObject; the fade deactivates it again once alpha reaches 0.
		this.gameObject.SetActive(true);
		StopCoroutine("showLayerRoutine");
		StartCoroutine("hideLayerRoutine");
	}
	
	public IEnumerator hideLayerRoutine()
	{
		Color c = layer.color;
		layer.color = c;
		while(c.a > 0f)
		{
			c.a -= 0.05f;
			layer.color = c;
			yield return new WaitForEndOfFrame();
		}
		c.a = 0f;
		layer.color = c;
		this.gameObject.SetActive(false);
	}
	
	public IEnumerator showLayerRoutine()
	{
		layer.gameObject.SetActive(true);
		Color c = layer.color;
		layer.color = c;
		
		yield return new WaitForEndOfFrame();
		
		while(c.a < alpha)
		{
			c.a += 0.05f;
			layer.color = c;
			yield return new WaitForEndOfFrame();
		}
		// The loop can overshoot alpha by one step, so the value is clamped.
		c.a = alpha;
		layer.color = c;
	}
	
}
