/*
 * Pressing K waits two frames, makes the main camera orthographic over CameraFollow's level limits
 * and disables following. After two more frames it saves the screen as a PNG in a screens folder
 * next to the data folder, then destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;
using System.IO;
public class Screenshot : MonoBehaviour {
	private int count;
	public bool screenTaken;
	public string nameSaveFile;
	
	void Update () {
		if (Input.GetKeyDown("k")) {
			takeScreen();
		}
	}
	
	public void takeScreen() {
		StartCoroutine(ScreenshotEncode());
	}
	
	IEnumerator ScreenshotEncode() {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		Camera.main.isOrthoGraphic = true;
		CameraFollow follow = Camera.main.GetComponent<CameraFollow>();
		// The size is half the larger side of the limits. For example, 40 by 20 limits give size
		// 20.
		Camera.main.orthographicSize = follow.limitLevel.width>follow.limitLevel.height ? follow.limitLevel.width/2 : follow.limitLevel.height/2;
		Camera.main.transform.position = follow.limitLevel.center.toVector3(Camera.main.transform.position.z);
		Camera.main.GetComponent<CameraFollow>().enabled = false;	
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Texture2D texture = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(  new Rect(0,0, Screen.width, Screen.height), 0,0);
		texture.Apply();
		
		
		yield return 0;
		byte[] bytes = texture.EncodeToPNG(); 
		Directory.CreateDirectory(Application.dataPath + "/../screens");
		File.WriteAllBytes(Application.dataPath + "/../screens/s_" +nameSaveFile+ ".png", bytes);
		count++;
		
		DestroyObject(texture);
		screenTaken = true;
		GameObject.Destroy(gameObject);
	}
}
