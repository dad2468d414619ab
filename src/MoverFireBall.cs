/*
 * Moves an object up and back down on a repeating cycle driven by the level clock, and saves its
 * settings for level reload. Each frame Update takes Level.timeLevel modulo one full period, which
 * gives a WAITING, UP or DOWN phase and a 0–1 progress ratio within it, and only the y coordinate
 * is eased between the start and end heights. Start must run before Update, since it captures the
 * start position and derives the end from it. The nested creator copies the tuning values out and
 * writes them back onto a new or existing component.
 */
using System;
using Assets.Script;
using Assets.Script.LevelSaving;
using UnityEngine;

public class MoverFireBall : IMover, IReset, ISaveable
{
    public IObject currentObject;

    public float time;

    public float timeFall;

    public float waitTime;

    public Vector2 diff;
	
    [HideInInspector]
    public Vector3 endPosition;

    [HideInInspector]
    public Vector3 startPosition;

    public StateFireBall state;

    public float temp1 = -1;
    public float tempRatio = -1;

    // Use this for initialization
    public void Start()
    {
        currentObject = gameObject.GetComponent<IObject>();
        startPosition = currentObject.getPosition(currentObject.defaultZ);
        // The top of the arc is the start position offset by diff; only its y is used by Update.
        endPosition = startPosition + diff.toVector3();
    }

    // Update is called once per frame
    public void Update()
    {
        // One full cycle is the wait, then the rise, then the fall. Example: waitTime 1, time 2,
        // timeFall 1 gives a 4 second period, so timeLevel 10 lands at 2, which is in UP with
        // ratio (2-1)/2 = 0.5.
        float timeBase = time + timeFall + waitTime;
        float timeTotal = Level.timeLevel % timeBase;
        temp1 = timeTotal;
        float timeRatio = 0;
        if (timeTotal < waitTime)
        {
            state = StateFireBall.WAITING;
        }
        else if (timeTotal < waitTime + time)
        {
            state = StateFireBall.UP;
            timeRatio = (timeTotal - waitTime)/time;
        }
        else
        {
            state = StateFireBall.DOWN;
            timeRatio = (timeTotal - (waitTime + time))/timeFall;
        }

        // x comes from the current position and is kept, so only the height follows the cycle.
        Vector2 position = getPosition();
        switch (state)
        {
            case StateFireBall.WAITING:
                position.y = startPosition.y;
                break;
            case StateFireBall.DOWN:
                // The fall eases in, starting slowly at the top and speeding up toward the start
                // height.
                position.y = iTween.EaseInQuad(endPosition.y, startPosition.y, timeRatio);
                break;
            case StateFireBall.UP:
                // The rise eases out, slowing as it nears the top.
                position.y = iTween.EaseOutQuad(startPosition.y, endPosition.y, timeRatio);
                break;
            default:
                break;
        }
        tempRatio = timeRatio;
        setPosition(position);
    }

    public override bool needSaving()
    {
        return true;
    }

    public ICreateComponent getCreator()
    {
        return new CreateMoverFireBallComponent(this);
    }

    public void reset()
    {
        // Update recomputes state from the level clock, so the WAITING set here only holds until
        // the next frame.
        currentObject.setPosition((Vector2)startPosition);
        state = StateFireBall.WAITING;
    }

    [Serializable]
    public class CreateMoverFireBallComponent : ICreateComponent
    {
        public Vector2Serialize diff;
        public float time;
        public float timeFall;
        public float waitTime;

        public CreateMoverFireBallComponent(MoverFireBall moverFireBall)
        {
            diff = new Vector2Serialize(moverFireBall.diff);
            time = moverFireBall.time;
            timeFall = moverFireBall.timeFall;
            waitTime = moverFireBall.waitTime;
        }

        public override void addOrModifyComponent(GameObject gameobject)
        {
            MoverFireBall moverFireBall = gameobject.GetComponent<MoverFireBall>();
            if (moverFireBall == null)
            {
                moverFireBall = gameobject.AddComponent<MoverFireBall>();
            }
            moverFireBall.diff = diff.toVector2();
            moverFireBall.time = time;
            moverFireBall.timeFall = timeFall;
            moverFireBall.waitTime = waitTime;
        }
    }

    public enum StateFireBall
    {
        WAITING,
        UP,
        DOWN
    }
}
