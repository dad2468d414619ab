/*
 * A hook that can only be grabbed while a trigger such as ButtonPlayer has switched it on.
 * activate and deactivate set hookActivated and swap the sprite frame. Deactivating also releases
 * the player if it is holding this hook. With useTimer, Update calls updateHook every frame while
 * the hook is on, and updateHook adds frame time and switches the hook off once the total passes
 * timeTimer.
 */
using System.Security.Policy;
using UnityEngine;
using Quaternion = UnityEngine.Quaternion;
using Time = UnityEngine.Time;
using Vector3 = UnityEngine.Vector3;
using Assets.Script.Item;

public class HookActivate : Hook, IActiveable
{
    public HookActivate(): base()
    {

    }

    public bool useTimer;
    public float currentTime;
	public float timeTimer = 2;
	public bool hookActivated;

    public override void updateHook(Player player)
    {
        // This uses the same strict squared-range test as Hook and also requires the hook to be
        // switched on.
        if (distanceSquared(player) < maxStringLengthSquared && isActivated())
        {
            setCanBeHooked(true);
            displayCanBeHooked(true);
        }
        else
        {
            displayCanBeHooked(false);
            setCanBeHooked(false);
        }

        if (useTimer && isActivated())
        {
			currentTime += Time.deltaTime;
			// Example: with timeTimer 2, after a little over 2 seconds of frames currentTime
			// passes 2 and the hook turns off. activate resets currentTime to 0.
			if(timeTimer < currentTime)
            {
				deactivate(null);
			}
        }
    }
	public void Start(){
		// Hooks not marked active in the scene get the off sprite and state at startup.
		if (!hookActivated) {
			deactivate(null);
		}	
	}
	// updateHook holds the timer; run it each frame while a timed hook is on.
	public void Update(){
		if (useTimer && isActivated()) {
			updateHook(Player.instance);
		}
	}
	public void activate(ITrigger triggerBy) {
		Debug.Log ("[Hook Activate]" + name + "  Activate by:" + triggerBy);
		GetComponent<tk2dSprite>().SetSprite(2);
		hookActivated = true;
		currentTime = 0;
	}
	public bool isActivated () {
		return hookActivated;
	}
	public void deactivate (ITrigger triggerBy) {
		Debug.Log ("[Hook Deactivate]" + name + "  Activate by:" + triggerBy);
		hookActivated = false;
		GetComponent<tk2dSprite>().SetSprite(1);
        if (Level.getInstance().player.hook == this)
        {
            Level.getInstance().player.unHook();
        }
	}

}
