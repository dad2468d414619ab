/*
 * After each render by its camera, this reads the full screen into a new RGB24 texture and then
 * captures again through RenderTextureFree. Neither texture is stored: both are destroyed.
 */
using System.Collections;
using UnityEngine;

public class RTTest : MonoBehaviour {

	public float refresh = 1;
	IEnumerator Start(){
		yield return new WaitForEndOfFrame();
		Destroy(RenderTextureFree.Capture());
	}
	public void OnPostRender(){

		Rect rect = new Rect(0,0,Screen.width,Screen.height);
		
		int padx = 0, pady = 0;
		Texture2D sourceTex = new Texture2D(Mathf.RoundToInt(rect.width)+padx,Mathf.RoundToInt(rect.height)+pady, TextureFormat.RGB24, false);
		
		Debug.Log(string.Empty+padx+"   "+pady);
		
		sourceTex.ReadPixels(rect,padx, pady,false);
		sourceTex.Apply();
		Destroy(sourceTex);
		
		Destroy(RenderTextureFree.Capture());
		
	}
}
