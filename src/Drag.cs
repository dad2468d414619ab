/*
 * Marks an object as movable by DragManager, whose setPosition moves it in x and y while keeping
 * its current z.
 */
using UnityEngine;

public class Drag : MonoBehaviour {


    public Vector2 decalage;

    internal void unselect()
    {
        
        Debug.Log("[Drag]unselect");
        
    }
    internal void select()
    {
        Debug.Log("[Drag]select");
    }



    internal void setPosition(Vector2 vector)
    {

        transform.position =new  Vector3(vector.x,vector.y,transform.position.z);
    }
}
