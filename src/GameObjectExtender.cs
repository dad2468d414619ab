/*
 * Extension method that turns the renderers of an object and of its children on or off.
 */
using UnityEngine;

public static class GameObjectExtender
{
    public static void enableRenderer(this GameObject go, bool enable)
    {
        foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = enable;
        }
    }
}
