/*
 * Calls the overridable updatePosition hook once per Unity frame.
 */
using UnityEngine;

public class IMover : IObject
{
	public virtual void Update(){
		updatePosition();
	}

	public virtual void updatePosition(){}

}
