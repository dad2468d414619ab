/*
 * Spike hazards: touching any spike kills the player through executeOn, passing the spike as the
 * killer. SpikeMoving loops through a list of waypoints at a fixed speed. SpikePendulum positions
 * itself each frame at a pivot plus an offset that either swings like a pendulum or circles the
 * pivot.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Item;


    public class Spike : ITakeable
    {
        public override void executeOn(Player target) {

            Debug.Log("HIT SPIKE!");
            target.killPlayer(this);

        }
    }

 
    public class SpikeMoving : Spike
    {


        public List<Vector2> waypoints;
        public float speed = 1;
        /// <summary>
        /// Index of the waypoint after the current target, wrapping to 0 past the last one.
        /// </summary>
        public int indiceWaypoints;
        private static float distanceThreshold = 4f;
    
    public Vector3 temp;
    protected Vector2 currentPosition;
    public Vector2 directionDEBUG;
    public float amoutDEBUG;
    // Use this for initialization
    public void Start()
    {
        // Targets waypoint 0 first and advances the index to 1, or to 0 with a single waypoint; an
        // empty list throws.
        currentPosition = waypoints[0];
        goToNext();
    

    }

    void goToNext()
    {
        // Example: with 3 waypoints the index runs 1, 2, 0, 1, so the spike loops.
        indiceWaypoints = (indiceWaypoints+1) % waypoints.Count;
    }

    // Update is called once per frame
    public void Update()
    {
        if(Vector2.Distance(currentPosition,getPosition()) < 0.1f)
        {
            currentPosition = waypoints[indiceWaypoints];
            goToNext();
        }
     
        moveTo(currentPosition);
    }

    private void moveTo(Vector2 destination)
    {
        Vector2 vectorTranslation  = (currentPosition - getPosition()).normalized;
        float speedThisFrame = speed * Time.deltaTime;
        amoutDEBUG = speedThisFrame;
        // When the remaining distance is shorter than this frame's step, the spike snaps onto the
        // target instead of overshooting. Example: speed 1 at 60 fps gives a step of about 0.0167.
        if (Vector2.Distance(currentPosition, getPosition()) <speedThisFrame)
        {
            setPosition(currentPosition);

        }
        else { 
            directionDEBUG = vectorTranslation * speedThisFrame;
            setPosition(getPosition()+vectorTranslation * speedThisFrame);
        }
    }
}







public class SpikePendulum : Spike
{


    public float angle;

    public Vector2 positionPivot = new Vector2();

    public float radius = 5;

    public float angleMax=1f;

    public float sinus;

    public float g = 1 ;
    public bool isPendulum = true;
    public float f=1;



    // Update is called once per frame
    public void Update()
    {
        // The position is rebuilt from the pivot every frame, so the offset is absolute rather
        // than accumulated. f scales the period: f=1 gives one full cycle every 2π, about 6.28 s.
        transform.position = positionPivot;
        if (isPendulum)
        {
            Vector3 offset = compute(Time.time * f);
            transform.position += offset;
        }
        else
        {
            Vector3 offset = computeCircle(Time.time * f);
            transform.position += offset;
        }
    }
    



    /// <summary>
    /// Runs a full circle of the given radius around the pivot, starting straight below it at time
    /// 0 and moving toward +x.
    /// </summary>
    public Vector2 computeCircle(float time)
    {
        float x = Mathf.Sin(time);
        float y = -Mathf.Cos(time);

        Vector2 vector = new Vector2(x * radius, y * radius);

        return vector;
    }

    /// <summary>
    /// The swing angle is sin(t)*g*angleMax radians, so with g=1 and angleMax=1 it stays within ±1
    /// rad. At t=0 the offset is (0, -radius), straight below the pivot.
    /// </summary>
    public Vector2 compute(float time)
    {
        float sin = Mathf.Sin(time)*g;
        sinus = sin;
        angle = sin * angleMax;

        float x = Mathf.Sin(sin * angleMax);
        float y = -Mathf.Cos(sin * angleMax);

        Vector2 vector = new Vector2
            (
            x * radius,
            y *radius

            );


        return vector;
    }

   


}
