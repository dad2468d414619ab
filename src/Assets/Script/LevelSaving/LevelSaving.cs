/*
 * Component snapshots that read values from a live GameObject when built and write them back later
 * through addOrModifyComponent. The three snapshots cover a follow speed, an x/y scale, and a
 * terrain path with its collider flag. Each constructor and override reads components that must
 * already be on the GameObject. For terrain, the order matters: the vertices are replaced first,
 * then the path is rebuilt, then the collider. Fer2DComponenent is a separate behaviour that
 * caches the path and terrain components when it starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.LevelSaving
{
    class ArrayList<T>
    {
    }
    [Serializable]
    public class CreateComponentMoverFollow : ICreateComponent
    {

        public float speed;

        public CreateComponentMoverFollow(GameObject go)
        {
            // The GameObject must carry a MoverFollow, because GetComponent returns null when it
            // is absent and the next line would then throw.
            MoverFollow follow = go.GetComponent<MoverFollow>();
            speed = follow.speed;
        }
        override public void addOrModifyComponent(GameObject gameobject)
        {
            MoverFollow follow = gameobject.GetComponent<MoverFollow>();
            follow.speed = speed;
        }
    }
    [Serializable]
    public class CreateComponentSize : ICreateComponent
    {

        public float x, y;


        public CreateComponentSize(float xSize, float ySize)
        {
            x = xSize;
            y = ySize;
        }
        override public void addOrModifyComponent(GameObject gameobject)
        {
            Debug.Log("modifyComponent SIZE:" + x + "  " + y + "   " + gameobject);
            // Only x and y are saved, so the current z scale is kept. For example, a saved (2, 3)
            // applied to a scale of (1, 1, 5) gives (2, 3, 5).
            gameobject.transform.localScale = new Vector3(x, y, gameobject.transform.localScale.z);
        }
    }
    [Serializable]
    public class CreateComponentTerrain : ICreateComponent
    {

        public List<Vector2Serialize> pathVertex;

        public bool createCollider = true;
        public CreateComponentTerrain(GameObject go)
        {
            Debug.LogError("CreateComponentTerrain  ");
            Ferr2D_Path fer = go.GetComponent<Ferr2D_Path>();
            // The path vertices are copied into serializable holders so the snapshot does not keep
            // a reference to the live list.
            pathVertex = Vector2Serialize.toListVector2Serialize(fer.pathVerts);
            createCollider = go.GetComponent<Ferr2DT_PathTerrain>().createCollider;
        }
        override public void addOrModifyComponent(GameObject gameobject)
        {
            Debug.LogError("addOrModifyComponent ");
            Ferr2D_Path pahth = gameobject.GetComponent<Ferr2D_Path>();
            // A fresh list replaces the old one, so stale vertices cannot survive alongside the
            // restored ones.
            pahth.pathVerts = new List<Vector2>();
            List<Vector2> vertices = Vector2Serialize.toListVector2(pathVertex);
            foreach (Vector2 v in vertices)
            {
                pahth.pathVerts.Add(v);
            }
            Ferr2DT_PathTerrain    terr = gameobject.GetComponent<Ferr2DT_PathTerrain>();
           
            // The path is rebuilt only after all vertices are in place. The collider is rebuilt
            // afterwards, and only when the saved flag is true.
            terr.RecreatePath();
            if (createCollider)
            {
                terr.RecreateCollider();
            }

        }

    }
}


/// <summary>
/// Caches the path and terrain components in Start, so both fields stay null until Start has run.
/// </summary>
public class Fer2DComponenent : MonoBehaviour
{
    public Ferr2D_Path path;
    public Ferr2DT_PathTerrain terrain;
    // Use this for initialization
    void Start()
    {
        path = GetComponent<Ferr2D_Path>();
        terrain = GetComponent<Ferr2DT_PathTerrain>();
    }


}
