/*
 * Swings an object around a fixed pivot at a set radius, with its angle following a sine of the
 * game time.
 */
using UnityEngine;

public class MoverPendulum : IMover
{

	public Vector2 positionPivot;

    public float radius = 5;
    public float angleMax = 1f;
    public float angle;
    public float g = 1;
    public float f = 1;
    public float sinus = 0f;
    public bool isPendulum = true;

    public override void updatePosition()
    {
		myTransform.position = positionPivot;
		myTransform.position += compute(Time.time * f);
	}

	public Vector3 compute(float time){
        sinus = Mathf.Sin(time) * g;
        angle = sinus * angleMax;        
		// An angle of 0 gives offset (0, -radius), hanging straight below the pivot.
		float x = Mathf.Sin(sinus * angleMax);
		float y = -Mathf.Cos(sinus * angleMax);		
		return new Vector3(x * radius , y * radius);
	}

}
