/*
 * On start, swaps the bone animation's first material for newMaterial and sets whether its colors
 * update.
 */
using UnityEngine;
using SmoothMoves;
public class SmootMovesSwapTexture : MonoBehaviour {

    public Material newMaterial;
    public bool updateColor = true;
	// Use this for initialization
	void Start () {

        var boneAnim = GetComponent<BoneAnimation>();
        boneAnim.SwapMaterial(boneAnim.mMaterials[0], newMaterial);
        boneAnim.updateColors = updateColor;
	}

}
