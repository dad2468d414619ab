/*
 * If rotate is set, spins about Z at speed degrees per unit of Level.timeLevel. Otherwise it
 * circles positionPivot at radius, with angle Time.time*speed in radians.
 */
using UnityEngine;

public class MoverCircle : IMover
{
	public bool rotate = false;
	public bool isLocal = false;
	public Vector2 positionPivot = new Vector2();
	public float radius = 5f;
	public float speed = 1f; 
	public override void  updatePosition(){
		if(rotate){
			myTransform.eulerAngles = new Vector3(0,0,Level.timeLevel*speed);
		}else
		{
			float angle = Time.time*speed;
			if(isLocal){
				// At angle 0 the offset is (0, -radius), the bottom of the circle, and z is kept.
				myTransform.localPosition = Vector2Extender.toVector3(positionPivot,myTransform.localPosition.z) + new Vector3(Mathf.Sin( angle) * radius,-Mathf.Cos(angle)*radius);
			}else{
				myTransform.position = Vector2Extender.toVector3(positionPivot,myTransform.position.z) + new Vector3(Mathf.Sin(angle) * radius,-Mathf.Cos(angle)*radius);
			}
		}
	}
}
