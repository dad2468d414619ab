// Stand-in for UnityEngine.Camera (Unity engine): perspective (fieldOfView) or orthographic
// (orthographicSize), looking along +z from its transform (its rotation is not used); the viewport,
// screen (Screen.width x Screen.height times rect) and world conversions agree. For a perspective
// camera the z of a viewport or screen point is the distance in front of the camera.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? fixedAspect;

        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float depth;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // The Unity 3 and 4 name of orthographic.
        public bool isOrthoGraphic
        {
            get { return orthographic; }
            set { orthographic = value; }
        }

        // Width over height of pixelRect, unless set.
        public float aspect
        {
            get { return fixedAspect ?? pixelRect.width / pixelRect.height; }
            set { fixedAspect = value; }
        }

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);

        // The enabled camera tagged MainCamera on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera camera in allCameras)
                {
                    if (camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // The enabled cameras on active objects, by depth.
        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    var camera = (Camera)o;
                    if (camera.enabled && camera.gameObject.activeInHierarchy)
                    {
                        list.Add(camera);
                    }
                }
                list.Sort((a, b) => a.depth.CompareTo(b.depth));
                return list.ToArray();
            }
        }

        // Half the height of the view at distance z in front of the camera.
        float HalfHeight(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeight(position.z), halfWidth = halfHeight * aspect;
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - 0.5f) * 2f * halfWidth, eye.y + (position.y - 0.5f) * 2f * halfHeight, eye.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float halfHeight = HalfHeight(d.z), halfWidth = halfHeight * aspect;
            return new Vector3(d.x / (2f * halfWidth) + 0.5f, d.y / (2f * halfHeight) + 0.5f, d.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        // From the near plane, along +z (orthographic) or away from the camera's position (perspective).
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? new Vector3(0f, 0f, 1f) : origin - transform.position;
            return new Ray(origin, direction);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
    }
}
