/*
 * On Awake, moves this object horizontally to the x of the main camera corner that
 * CameraExtender.getCorner returns for the right flag, keeping its y and z.
 */
using UnityEngine;

namespace Assets.Script.GUI_System
{
    public class SetCameraCorner : MonoBehaviour
    {
        public bool top = true;
        public bool right = true;
        public void Awake()
        {
            Vector3 corner = CameraExtender.getCorner(Camera.main, transform.position,false, right);
            Vector3 position = transform.position;
            position.x = corner.x;
            transform.position = position;
        }
    }
}
