/*
 * Holds the text fields and the camera used by a screen that shows a level's name and time.
 */
using UnityEngine;

public class FacebookScreen : MonoBehaviour {

	public tk2dTextMesh nameLevel;
	public tk2dTextMesh timeLevel;

	public Camera myCamera;

}
