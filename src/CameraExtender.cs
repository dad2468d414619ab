/*
 * Extension methods that find or move to viewport corners. The viewport depth is the main camera's
 * z minus the target's z. setCorner keeps the object's own z, so only x and y change.
 */
using UnityEngine;

public static class CameraExtender
{    
    public static Vector3 getCorner(this Camera camera, Vector3 position, bool top, bool right)
    {
        float dist = Camera.main.transform.position.z - position.z;
        Vector3 targetPoint = Camera.main.ViewportToWorldPoint(new Vector3(right ? 0 : 1, top ? 0 : 1, dist));
        return targetPoint;
    }

    public static void setCorner(this Camera camera, GameObject go, bool top, bool right)
    {
        float dist = Camera.main.transform.position.z - go.transform.position.z;
        Vector3 targetPoint = Camera.main.ViewportToWorldPoint(new Vector3(right ? 0 : 1, top ? 0 : 1, dist));
        go.transform.position = new Vector3(targetPoint.x, targetPoint.y, go.transform.position.z);
    }

    /// <summary>
    /// Takes viewport coordinates as floats instead of corner flags, and logs each object it
    /// places.
    /// </summary>
    public static void setCorner(this Camera camera, GameObject go, float top, float right)
    {
        float dist = Camera.main.transform.position.z - go.transform.position.z;
        Vector3 targetPoint = Camera.main.ViewportToWorldPoint(new Vector3(top, right, dist));
        Debug.Log("Setting corner for:" + go);
        go.transform.position = new Vector3(targetPoint.x, targetPoint.y, go.transform.position.z);
    }
    
}
