// Stand-in for UnityEngine.Object and ScriptableObject (Unity engine): name, instance id, Instantiate,
// Destroy at the end of the frame, DestroyImmediate, DontDestroyOnLoad, FindObjectOfType(s). A destroyed
// object equals null and is false, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objectName = string.Empty;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set
            {
                if (this is Component c)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    objectName = value;
                }
            }
        }

        public int GetInstanceID() => id;

        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public override int GetHashCode() => id;

        public override bool Equals(object other) => (other == null || other is Object) && Same(this, other as Object);

        // Both missing (null or destroyed) or the same live object.
        static bool Same(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) => Same(a, b);

        public static bool operator !=(Object a, Object b) => !Same(a, b);

        public static implicit operator bool(Object o) => !Same(o, null);

        // A copy with its own id (for objects that are neither GameObjects nor components).
        internal Object CloneBare()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, position, rotation);

        // Destroyed at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                EngineHost.destroyQueue.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineHost.DestroyNow(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        // Keeps the root object of target when a scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
            if (go)
            {
                go.transform.rootTransform.gameObject.keep = true;
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        // The GameObjects or components of that type on active objects of the scene.
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in EngineHost.objects)
            {
                if (go.destroyed || !go.InScene || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    list.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        list.Add(c);
                    }
                }
            }
            return list.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}
