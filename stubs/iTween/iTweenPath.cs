// Stand-in for iTweenPath (iTween's path editor component): a named list of world-space nodes;
// GetPath(name) returns a copy of the nodes of the enabled, active path of that name.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    public static Vector3[] GetPath(string requestedName)
    {
        foreach (iTweenPath path in FindObjectsOfType<iTweenPath>())
        {
            if (path.enabled && string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
            {
                return path.nodes.ToArray();
            }
        }
        Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
        return null;
    }
}
