/*
 * These static helpers copy a screen region into a new RGB24 Texture2D. ReadPixels reads the
 * active render target, so the helpers should be called after rendering, as in OnPostRender.
 */
using UnityEngine;

public class RenderTextureFree {

	static Texture2D tex2D;
	static Texture tex;
		public static Texture Capture() {

			return Capture(new Rect(0,0,Screen.width,Screen.height),0,0);
		}
		public static Texture Capture(Rect captureZone, int destX, int destY) {
			// The texture is grown by the destination offset so that the region fits when it is
			// written at (destX, destY).
			Texture2D sourceTex = new Texture2D(Mathf.RoundToInt(captureZone.width) + destX, Mathf.RoundToInt(captureZone.height) + destY, TextureFormat.RGB24, false);
			sourceTex.ReadPixels(captureZone, destX, destY, false);
			sourceTex.Apply();

			return sourceTex;
		}
}
