/*
 * A takeable block whose effect on the player is only the base executeOn.
 */
using UnityEngine;

public class BlockHit : ITakeable {

	public override void executeOn (Player target)
	{
		base.executeOn (target);
	}

	void destroyBlock(){
		Destroy (gameObject);
	}

}
