/*
 * Base for level objects: Awake caches the transform and its starting z, and the helpers work in
 * the XY plane. Subclasses that override Awake must call base.Awake, because getPosition, diff,
 * distanceSquared and both setters go through myTransform.
 */
using UnityEngine;


    public class IObject: MonoBehaviour
    {
        public Transform myTransform;
		public float defaultZ;


        public virtual void Awake()
        {
            myTransform = transform;
			defaultZ = transform.position.z;
        }

        public Vector2 getPosition()
        {
            return myTransform.position.toVector2();
        }

		public Vector2 getPositionEditor()
		{
			// This reads transform directly, so it works in the editor before Awake has filled
			// myTransform.
			return transform.position.toVector2();
		}

		public Vector3 getPosition(float z)
		{
			Vector3 pos = myTransform.position;
			pos.z = z;
			return pos;
		}

        public Vector2 diff(IObject pos)
        {
            return new Vector2(myTransform.position.x - pos.myTransform.position.x, myTransform.position.y - pos.myTransform.position.y);
        }
        public float distanceSquared(IObject o)
        {

            float dx = myTransform.position.x - o.myTransform.position.x;
            float dy = myTransform.position.y - o.myTransform.position.y;
            // No square root is taken; callers compare against squared limits. For example, dx 2
            // and dy 1 give 5.
            return (dx) * (dx) + (dy) * (dy);
        }
        public void setPosition(Vector2 newPosition)
        {
            // Assigning a Vector2 sets z to 0; setPositionV3 keeps z.
            myTransform.position = newPosition;
        }
		public void setPositionV3(Vector3 newPosition)
		{
			myTransform.position = newPosition;
		}
        public virtual bool needSaving()
        {
            return false;
        }
}
