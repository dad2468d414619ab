/*
 * Each frame, this places the object at its Start position plus the main camera's position times
 * z, on each enabled axis. For example, with z 0.5 and the camera at x 4, the object sits 2 units
 * right of its start.
 */
using UnityEngine;

public class ParallaxItem : MonoBehaviour {

	public bool parallaxX = true;
	public bool parallaxY = true;

	public float z;
	public Camera camera;
	public Vector3 positionOLD;
	// Use this for initialization
	void Start () {
		camera = Camera.main;
		positionOLD = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 camposition = camera.transform.position;

		float offX = parallaxX ? camposition.x * z : 0;
		float offY = parallaxY ? camposition.y * z : 0;

		transform.position = positionOLD + new Vector3(offX, offY, 0);
	}
}
