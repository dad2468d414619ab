/*
 * Assigns integer ids to prefab paths and maps ids back to paths through one list; a known path
 * returns its stored index, and a new one is appended with the next counter value.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetsPath : ScriptableObject
{
    public int nextIdPrefab=0;
    [System.Serializable]
    public class AssetsData
    {
        public int id;
        public string path;
        public GameObject o;
        public AssetsData(string path,int id)
        {
            this.id = id;
            this.path = path;
        }
    }
    [SerializeField]
    public List<AssetsData> assets = new List<AssetsData>();

    /// <summary>
    /// getPathPrefab reads by list position, so ids round-trip while nextIdPrefab matches
    /// assets.Count: from 0, the third new path is stored at index 2 and returns 2.
    /// </summary>
    public int getIdPrefab(string pathGameObject)
    {
        for (int i = 0; i < assets.Count; i++)
        {
            if (assets[i].path == pathGameObject)
            {
                return i;
            }
        }
        assets.Add(new AssetsData(pathGameObject, nextIdPrefab));
        nextIdPrefab = nextIdPrefab + 1;
        return nextIdPrefab - 1;

    }

    internal string getPathPrefab(int idPrefab)
    {
        return assets[idPrefab].path;
    }

   
}
