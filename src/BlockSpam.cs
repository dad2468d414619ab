/*
 * A block that needs repeated clicks: with nbHit at 5, each click lowers it and the seventh click
 * destroys the block.
 */
using UnityEngine;

public class BlockSpam : Block {

	public int nbHit = 5;

	public override void clicked (Vector2 position)
	{
		if (nbHit < 0) {
			destroyBlock();
		}
		nbHit--;
	}

	void destroyBlock(){
		Destroy (gameObject);
	}
}
