// Stand-in for Ferr2D_Path and Ferr2DT_PathTerrain (Ferr2D Terrain Tools plug-in): a path of local
// vertices and the terrain built from it: RecreatePath keeps the built vertices and colour,
// RecreateCollider fits a BoxCollider around the path, ForceMaterial sets the material.
using System.Collections.Generic;
using UnityEngine;

public class Ferr2D_Path : MonoBehaviour
{
    public List<Vector2> pathVerts = new List<Vector2>();
}

public class Ferr2DT_PathTerrain : MonoBehaviour
{
    public Color vertexColor = Color.white;
    public bool createCollider = true;
    public Material TerrainMaterial;

    /// <summary>The vertices and colour of the terrain as last built by RecreatePath.</summary>
    public Vector2[] BuiltVerts { get; private set; } = new Vector2[0];
    public Color BuiltColor { get; private set; } = Color.white;

    public void RecreatePath()
    {
        Ferr2D_Path path = GetComponent<Ferr2D_Path>();
        BuiltVerts = path == null ? new Vector2[0] : path.pathVerts.ToArray();
        BuiltColor = vertexColor;
    }

    /// <summary>A BoxCollider (added if missing) around the path's vertices, one unit deep.</summary>
    public void RecreateCollider()
    {
        Ferr2D_Path path = GetComponent<Ferr2D_Path>();
        if (path == null || path.pathVerts.Count == 0)
        {
            return;
        }
        Vector2 min = path.pathVerts[0], max = path.pathVerts[0];
        foreach (Vector2 v in path.pathVerts)
        {
            min = new Vector2(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y));
            max = new Vector2(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y));
        }
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null)
        {
            box = gameObject.AddComponent<BoxCollider>();
        }
        box.center = new Vector3((min.x + max.x) / 2f, (min.y + max.y) / 2f, 0f);
        box.size = new Vector3(max.x - min.x, max.y - min.y, 1f);
    }

    public void ForceMaterial(Material material, bool forceUpdate, bool recreate = true)
    {
        if (material != TerrainMaterial || forceUpdate)
        {
            TerrainMaterial = material;
            if (recreate) RecreatePath();
        }
    }
}
