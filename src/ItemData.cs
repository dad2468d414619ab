/*
 * A serializable record of one placed item: its world position, its z rotation, a prefab id, its
 * own id, a parent id, and an optional list of component snapshots. idParent defaults to -1. The
 * Transform constructors copy the world position and only the z euler angle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.LevelSaving;

[Serializable]
public class ItemData
{

    public float x;
    public float y;
    public float z;
    public float az;

    public int idPrefab;
    public int id;
    public int idParent = -1;
    public List<ICreateComponent> componentsSaved;


    public ItemData() { }
    public ItemData(int idPrefab)
    {
        this.idPrefab = idPrefab;
    
    }
    public ItemData(Transform transform, int idPrefab)
    {
        this.idPrefab = idPrefab;
        this.x = transform.position.x;
        this.y = transform.position.y;
        this.z = transform.position.z;
        // eulerAngles.z is in degrees, from 0 to 360. Rotation about x and y is not stored.
        this.az = transform.rotation.eulerAngles.z;
    }
    public ItemData(Transform transform, int idPrefab, int id)
    {
        this.idPrefab = idPrefab;
        this.id = id;
        this.x = transform.position.x;
        this.y = transform.position.y;
        this.z = transform.position.z;
        this.az = transform.rotation.eulerAngles.z;
    }
    public Vector3 getPosition()
    {

        return new Vector3(x, y, z);

    }
    /// <summary>
    /// componentsSaved stays null until the first add, so code that reads it must handle null.
    /// Duplicate snapshots are simply appended.
    /// </summary>
    public void addCreatorComponent(ICreateComponent creator)
    {
        if (componentsSaved == null)
        {
            componentsSaved = new List<ICreateComponent>();
        }
        componentsSaved.Add(creator);
    }

}
