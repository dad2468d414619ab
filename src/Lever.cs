/*
 * A clickable lever that toggles a linked HookActivate. Each click activates the target if it is
 * inactive and deactivates it otherwise, and flips activateStuff.
 */
using UnityEngine;
using Assets.Script.Item;

public class Lever : IObject,IClick,ITrigger{

    public float timer;
    public HookActivate activeable;

    public bool activateStuff;
    public void setActiveable(HookActivate activeable)
    {
        this.activeable = activeable;
    }
	
    public void activate(bool activate)
    {
        Debug.Log("Activate:"+activeable+"<"+activeable.hookActivated);
        // Chooses by the target's own isActivated, passing this lever as the source.
        if (!activeable.isActivated())
        {
            activeable.activate(this);

        }
        else
        {
            activeable.deactivate(this);
        }
    }

    public void clicked(Vector2 position)
    {
        activate(activateStuff);
        activateStuff =  !activateStuff;
    }
}
