// Stand-in for UnityEngine.Component and Behaviour (Unity engine): gameObject, transform, tag, name,
// GetComponent, GetComponentsInChildren, the Unity 4 shortcuts (audio, animation, renderer, collider,
// rigidbody, particleSystem), and Behaviour.enabled with its OnEnable and OnDisable.

namespace UnityEngine
{
    public class Component : Object
    {
        // Lifecycle, kept by EngineHost: Awake ran, OnEnable ran (and no OnDisable since), Start ran.
        internal bool hasAwoken, isLive, hasStarted;

        public GameObject gameObject { get; private set; }

        protected Component()
        {
            gameObject = GameObject.constructing;
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        // Whether the component wants OnEnable when its object is active; Behaviour has enabled.
        internal virtual bool WantsEnabled
        {
            get { return true; }
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue != value)
                {
                    enabledValue = value;
                    EngineHost.Refresh(this);
                }
            }
        }

        internal override bool WantsEnabled
        {
            get { return enabledValue; }
        }
    }
}
