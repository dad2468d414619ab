// Stand-in for UnityEngine.GameObject (Unity engine): active self and in hierarchy, SetActive, tag,
// transform, Add/GetComponent(s), GetComponent(s)InChildren skipping inactive objects, Find by name,
// and the Unity 4 shortcuts audio and animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // The object a component being constructed belongs to.
        internal static GameObject constructing;

        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool template;   // a prefab: outside the scene
        internal bool keep;       // DontDestroyOnLoad
        internal bool queued;     // waiting for the end of a build to wake

        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(typeof(Transform));
            EngineHost.objects.Add(this);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // Not a prefab template nor under one.
        internal bool InScene => !template && !destroyed && (transform.parent == null || transform.parent.gameObject.InScene);

        public void SetActive(bool value)
        {
            if (activeSelfValue != value)
            {
                activeSelfValue = value;
                EngineHost.RefreshTree(this);
            }
        }

        public GameObject gameObject => this;

        public AudioSource audio => GetComponent<AudioSource>();

        public Animation animation => GetComponent<Animation>();

        internal Component Attach(Type type)
        {
            GameObject before = constructing;
            constructing = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                constructing = before;
            }
            components.Add(c);
            EngineHost.components.Add(c);
            return c;
        }

        // On an active object of the scene: Awake and OnEnable at once (after the build inside Build).
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component c = Attach(componentType);
            EngineHost.Refresh(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        // Depth first, this object first; inactive objects are skipped unless includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
            {
                return;
            }
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children)
            {
                Collect(child, includeInactive, list);
            }
        }

        // The first active object of the scene with that name.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.objects)
            {
                if (!go.destroyed && go.name == name && go.InScene && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
