/*
 * Lets the mouse pick up and move objects that carry Drag. A press raycasts and selects the hit
 * Drag, holding the button moves it to the cursor, and releasing deselects it.
 */
using UnityEngine;

public class DragManager : MonoBehaviour {
    public Camera camera;
    public Drag currentDrag;

    public bool dragIsActive = true;
	
    void Update()
    {
        handlePC();
    }

    void handlePC()
    {
        // With dragging switched off, the current selection is left untouched.
        if (!dragIsActive)
            return;
        Ray ray = camera.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            Debug.Log("PRESS");
            RaycastHit hit;
            // A press on empty space, or on an object without Drag, keeps the previous selection.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                Debug.LogError("HIT");
                GameObject go = hit.collider.gameObject;

                Drag drag = go.GetComponent<Drag>();
                if (drag != null)
                {
                    if (currentDrag != null)
                    {
                        currentDrag.unselect();
                    }
                    currentDrag = drag;
                    currentDrag.select();
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (currentDrag != null)
            {
                // The cursor is projected 5 units in front of the camera. Drag keeps its own z, so
                // only x and y follow the mouse.
                Vector3 vector = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5);
                
                vector = camera.ScreenToWorldPoint(vector);
                currentDrag.setPosition(vector);
                
            }
        }
        else
        {
            if (currentDrag != null)
            {
                currentDrag.unselect();
                currentDrag = null;
            }
        }

     }
}
