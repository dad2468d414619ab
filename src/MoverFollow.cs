using UnityEngine;

public class MoverFollow : IMover
{

    public IObject toFollow;
    public IObject toChange;
    public float speed = 0f;

    public float lastTime = 0f;
    // Use this for initialization
    public void Start()
    {
        toChange = GetComponent<IObject>();
	}

    public override void updatePosition()
    {
        // If the level is not started and the player is not defined, return. 
        if (toFollow == null)
        {
            toFollow = Level.getInstance().player;
        }
        if (toFollow == null)
        {
            return;
        }
        // compute time elapse
        float currentTime = Level.timeLevel;
        if (lastTime > currentTime)
        {
            lastTime = currentTime;
        }
        float timeElapse = currentTime - lastTime;

        // if the level is started apply vectors
        if (Level.getInstance().getState().Equals(Level.LevelState.RUNNING))
        {
            Vector2 diff = toFollow.getPosition() - toChange.getPosition();
            Vector2 vectorMove = diff.normalized * speed * Time.deltaTime;
            toChange.setPosition(toChange.getPosition() + vectorMove);
        }
    }
}
