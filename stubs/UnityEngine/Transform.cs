// Stand-in for UnityEngine.Transform (Unity engine): a local position, rotation and scale, the world
// ones computed through the parent chain; parent (setting it keeps the world position), children,
// GetChild, FindChild, foreach over the children, Translate, Rotate, RotateAround, TransformPoint.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        // Product of the scales up the chain (rotation aside).
        Vector3 Lossy
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.Lossy, localScale); }
        }

        internal Transform rootTransform => parentTransform == null ? this : parentTransform.rootTransform;

        // Keeps the world position, rotation and scale.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                for (Transform t = value; t != null; t = t.parentTransform)
                {
                    if (t == this)
                    {
                        Debug.LogError("Transform.parent: " + name + " cannot be under itself");
                        return;
                    }
                }
                Vector3 p = position, s = Lossy;
                Quaternion r = rotation;
                SetParentRaw(value);
                Vector3 ps = value == null ? Vector3.one : value.Lossy;
                position = p;
                rotation = r;
                localScale = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
                EngineHost.RefreshTree(gameObject);
            }
        }

        static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        internal void SetParentRaw(Transform value)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = value;
            if (value != null)
            {
                value.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public int GetChildCount() => children.Count;

        public Transform GetChild(int index) => children[index];

        // The direct child of that name.
        public Transform FindChild(string name) => children.Find(c => c.name == name);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(localRotation) * ((parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Divide(local.x, localScale.x), Divide(local.y, localScale.y), Divide(local.z, localScale.z));
        }

        // Self: along the object's own axes.
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
        {
            Turn(Quaternion.Euler(eulerAngles), relativeTo);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
        }

        void Turn(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        // Turns the position about point and the rotation by angle degrees about the world axis.
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
