/*
 * A tappable block that destroys its game object on the first click.
 */
using UnityEngine;

public class Block : IObject,IClick {

	public virtual void clicked(Vector2 position){
		destroyBlock ();
	}

	void destroyBlock(){
		Destroy (gameObject);
	}

}
