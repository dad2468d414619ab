/*
 * A pickup that opens the level's end door when the player touches it. It then reports the key to
 * the level UI and the player, deactivates itself and spawns a pickup effect.
 */
using UnityEngine;
using System;
using Assets.Script;

public class Key : ITakeable,IReset
{
    public Door door;
    public bool taken;
    public ParticleSystem effect_keypickup;
    public bool hideFirst =true;
    public bool objectIsHidden = true;

    public override void executeOn (Player target)
    {
        // Falls back to the level's doorEnd when no door was linked; a missing door is only
        // logged.
        if (door == null) {
            Level level = Level.getInstance();
            door = level.getEndDoor();
        }
	
        if (door != null){

            door.open();
        }else{
            Debug.LogError("No Door for this key:"+name);
		
        }
        try {
            Level.getInstance().collectKey();
        } catch (Exception ) {
            //silent catch, cause Level is still null when the player press pause button at the begining
        }
        // Deactivates the key without setting objectIsHidden, so isHidden keeps its previous
        // value.
        gameObject.SetActive(false);
        if(effect_keypickup != null )
        {
            Instantiate(effect_keypickup,getPosition(defaultZ), Quaternion.identity);
        }
        Player.instance.takeKey();
    }

    internal void hide()
    {
        Debug.Log("[Key]hide");
        gameObject.SetActive(false);
        objectIsHidden =true;
    }

    internal void show()
    {
        Debug.Log("[Key]Show");
        gameObject.SetActive(true);
        objectIsHidden = false;
    }

    public bool isHidden()
    {
        return objectIsHidden;
    }

    /// <summary>
    /// A reset always makes the key visible again, including one that setKey hid at start.
    /// </summary>
    public void reset()
    {
        show();
    }
}
