/*
 * Spawns a prefab at this object's position and tweens it along a named iTween path. When each run
 * finishes, the old copy is destroyed and a fresh one starts from the same point, so the movement
 * repeats without end.
 */
using UnityEngine;

public class MoverPathSimple : MonoBehaviour {
	public iTween.EaseType ease;   
    public GameObject prefab;

    public GameObject obj = null;
    private Vector3 pos;

    public float time = 1.0f;
    public string pathName = string.Empty;
	
	// Use this for initialization
	void Start () {
        pathName = GetComponent<iTweenPath>().pathName;
        pos = transform.position;
        MoveOnPath();
	}
	
	public void MoveOnPath() {
        transform.position = pos;
        if (obj != null) {
            Destroy(obj);
        }
        obj = Instantiate(prefab, pos, Quaternion.identity) as GameObject;  
		// The oncomplete callback calls MoveOnPath on this GameObject again, which restarts the
		// loop.
		iTween.MoveTo(obj, iTween.Hash("time", time, "path", 
			iTweenPath.GetPath(pathName),
			"easeType", ease,
			"oncompletetarget", gameObject,
			"oncomplete", "MoveOnPath")); 
    }
}
