// Stand-in for SA_Singleton<T> of the Android sign-in plug-in: one component of type T on its own
// object kept across scenes, made on first use. A reset of the engine's world ends it with the rest.
using UnityEngine;
using UnionAssets.FLE;

public abstract class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour
{
    private static T current;

    public static T instance
    {
        get
        {
            if (current == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                current = go.AddComponent<T>();
            }
            return current;
        }
    }

    // True when no live instance exists (never made, or destroyed with its object).
    public static bool IsDestroyed
    {
        get { return current == null; }
    }
}
