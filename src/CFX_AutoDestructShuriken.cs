/*
 * Polls the particle system twice a second after the object is enabled. Once the system and its
 * children have finished, it deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]

public class CFX_AutoDestructShuriken : MonoBehaviour {

	public bool OnlyDeactivate;

	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			if(!particleSystem.IsAlive(true))
			{
				if(OnlyDeactivate)
				{	
					gameObject.SetActive(false); 
				}
				else
					Destroy(gameObject);
				break;
			}
		}
	}

}
