/*
 * Orbits the object around rotationCenter about the world up axis at speed degrees per second.
 */
using UnityEngine;

/// <summary>
/// rotating is static, so clearing it halts every instance together.
/// </summary>
public class CFX_Demo_RotateCamera : MonoBehaviour {
	//====================================
	//	Settings
	//====================================
	
	public Transform rotationCenter;
	// Camera rotaion speed
	public float speed=30f;
	
	//====================================
	//	Script
	//====================================
	
	public static bool rotating=true;
	
	// Update is called once per frame
	void Update () {
		//camera autorotation
		if(rotating) transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
	}
}
