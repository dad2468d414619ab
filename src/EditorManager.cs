/*
 * Spawns editor objects into the level, makes them draggable, and switches the level between
 * playing and paused.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditorManager : MonoBehaviour {

    public List<GameObject> prefabs;

    public GameObject defaultPrefab;
    public Camera camera;
    public Level level;

    public bool levelIsPlaying;

    public void createPrefab(GameObject go)
    {
        // Places the new object at the world point under the screen centre, 5 units in front of
        // the camera, then flattens it onto z=0.
        Vector3 position = new Vector3(Screen.width / 2, Screen.height / 2, 5);
        position = camera.ScreenToWorldPoint(position);
        position.z = 0;
        GameObject newObject =(GameObject) Instantiate(go, position, Quaternion.identity);
        // Every spawned object ends up with a Drag, so DragManager can move it.
        if (newObject.GetComponent<Drag>() == null)
        {
            newObject.AddComponent<Drag>();
        }
        // Parenting under the level puts the object within reach of the level's child scans in
        // init.
        newObject.transform.parent = level.transform;
    }

    
    public void playLevel()
    {
        Debug.LogError("PLAY");
        level.init(false);
        levelIsPlaying = true;
        level.unpauseLevel();
    }
    public void stopLevel()
    {
        Debug.LogError("PAUSE");
        levelIsPlaying = false;
        level.pauseLevel();

    }



    internal GameObject getDefaultPrefab()
    {
        return defaultPrefab;
    }
}
