/*
 * Carries an object around a closed loop of waypoints at a fixed speed while the level is running.
 * Update checks whether the current target waypoint is within 0.1 units, advances the index with
 * wrap-around if so, and then steps toward the target. A reset returns both the index and the
 * object to the first waypoint. The nested creator saves the waypoint list and speed and writes
 * them onto a new or existing component.
 */
using Assets.Script;
using Assets.Script.LevelSaving;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoverPath : IMover, IReset, ISaveable
{

    public IObject currentObject;
    public float speed = 1;
    private static float distanceThreshold = 4f;
    public List<Vector2> waypoints;
    public int indiceWaypoints;
    protected Vector2 currentPosition;
    public Vector2 directionDEBUG;
    public float amoutDEBUG;
    public Vector3 temp = new Vector3();
    public void Start()
    {
        // Indexing waypoints[0] here and in reset needs a non-empty list; an empty one throws.
        currentPosition = waypoints[0];
        currentObject = gameObject.GetComponent<IObject>();
	}

    private void goToNext()
    {
        // The modulo wraps the last waypoint back to the first, so the path loops.
        indiceWaypoints = (indiceWaypoints + 1) % waypoints.Count;
    }

    // Update is called once per frame
    public void Update()
    {
        if (Level.getInstance().getState().Equals(Level.LevelState.RUNNING))
        {
            if(Vector2.Distance(currentPosition, currentObject.getPosition()) < 0.1f)
            {
                goToNext();
                currentPosition = waypoints[indiceWaypoints];
            }
            moveTo(currentPosition);
        }
	}

    /// <summary>
    /// Steps toward currentPosition rather than the argument; the two are the same value at the
    /// only call site.
    /// </summary>
    private void moveTo(Vector2 destination)
    {
        Vector2 direction = (currentPosition - currentObject.getPosition()).normalized;
        // Step length per frame. Example: speed 2 at a deltaTime of 0.02 gives 0.04 units.
        float amout = speed * Time.deltaTime;
        amoutDEBUG = amout;
        // When the remaining distance is shorter than one step, the object snaps onto the waypoint
        // instead of overshooting it.
        if(Vector2.Distance(currentPosition, currentObject.getPosition()) < amout)
        {
            currentObject.setPosition(currentPosition);
        } else
        {
            directionDEBUG = direction * amout;
            currentObject.setPosition(currentObject.getPosition() + amout * direction);
        }
        

    }
    public override bool needSaving()
    {
        return true;
    }

    public ICreateComponent getCreator()
    {
        return new CreateMoverPathComponent(this);
    }

    public void reset()
    {
        indiceWaypoints = 0;
        currentPosition = waypoints[0];
        currentObject.setPosition(currentPosition);
    }

    [Serializable]
    public class CreateMoverPathComponent : ICreateComponent
    {
         public List<Vector2Serialize> path;
         public float speed;

        public CreateMoverPathComponent(MoverPath moverPath)
        {
            path = Vector2Serialize.toListVector2Serialize(moverPath.waypoints);
            speed = moverPath.speed;
        }

        public override void addOrModifyComponent(GameObject gameobject)
        {
            MoverPath moverPath = gameobject.GetComponent<MoverPath>();
            if(moverPath == null)
            {
                moverPath = gameobject.AddComponent<MoverPath>();
            }
            moverPath.waypoints = Vector2Serialize.toListVector2(path);
            moverPath.speed = speed;
        }
    }

}
