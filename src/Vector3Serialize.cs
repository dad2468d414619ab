/*
 * Converts a Unity Vector3 into a serializable holder of three private floats and back, and
 * converts lists of them in their original order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
public class Vector3Serialize
{
    private float x, y, z;
    public Vector3Serialize(Vector3 vector)
    {
        this.x = vector.x;
        this.y = vector.y;
        this.z = vector.z;
    }

    /// <summary>
    /// Leaves all three coordinates at 0.
    /// </summary>
    public Vector3Serialize() { }

    public Vector3 toVector3()
    {
        return new Vector3(this.x, this.y, this.z);
    }

    public static Vector3Serialize toVector3Serialize(Vector3 vec)
    {
        return new Vector3Serialize(vec);
    }

    public static List<Vector3Serialize> toListVector3Serialize(List<Vector3> vecs)
    {
        List<Vector3Serialize> result = new List<Vector3Serialize>();

        // Builds a new list in the same order. A null list throws when foreach starts.
        foreach (Vector3 v in vecs)
        {
            result.Add(toVector3Serialize(v));
        }
        return result;
    }
}
