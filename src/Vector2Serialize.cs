/*
 * Converts between Unity's Vector2 and a serializable holder of two private floats, for single
 * values and for lists. The list conversions build new lists in the same order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
public class Vector2Serialize
{
    private float x, y;
    public Vector2Serialize(Vector2 vector)
    {
        this.x = vector.x;
        this.y = vector.y;
    }

    /// <summary>
    /// Leaves both coordinates at 0.
    /// </summary>
    public Vector2Serialize() { }

    public Vector2 toVector2()
    {
        return new Vector2(this.x, this.y);
    }

    public static Vector2Serialize toVector2Serialize(Vector2 vec)
    {
        return new Vector2Serialize(vec);
    }

    public static List<Vector2Serialize> toListVector2Serialize(List<Vector2> vecs)
    {
        List<Vector2Serialize> result = new List<Vector2Serialize>();

        // A null list throws when foreach starts. An empty list gives an empty result.
        foreach (Vector2 v in vecs)
        {
            result.Add(toVector2Serialize(v));
        }
        return result;
    }
    public static List<Vector2> toListVector2(List<Vector2Serialize> vecs)
    {
        List<Vector2> result = new List<Vector2>();
        foreach (Vector2Serialize v in vecs)
        {
            result.Add(v.toVector2());
        }
        return result;
    }
}
