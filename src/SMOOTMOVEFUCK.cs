/*
 * On start, caches the bone animation component and plays "Player Fly" through the legacy
 * animation component.
 */
using UnityEngine;

public class SMOOTMOVEFUCK : MonoBehaviour {
	public SmoothMoves.BoneAnimation boneAnimation { get; set; }

	private void Start() {
        boneAnimation = GetComponent<SmoothMoves.BoneAnimation>();
        animation.Play("Player Fly");
	}
}
