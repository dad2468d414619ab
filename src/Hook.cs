/*
 * Base grappling point that the player can click to attach to. Range is a squared-distance test
 * against maxStringLengthSquared. updateHook refreshes canbeHooked from the player's distance, and
 * selectHook runs it just before OnHookSelected. OnHookSelected either attaches through
 * Player.instance.setHook or releases the player's current hook, and it shows an out-of-range
 * effect when the player is too far. activate and deactivate set HookisActive and play the
 * matching particle and sound. UpdateInRange and setInRange switch the sprite between its in-range
 * and out-of-range frames.
 */
using System;
using Assets.Script;
using Assets.Script.Item;
using Assets.Script.LevelSaving;
using SmoothMoves;
using UnityEngine;
using Random = System.Random;

public class Hook : IObject, IClick
{
    /// <summary>
    /// Sprite IDs passed to tk2dSprite.SetSprite for the two range states.
    /// </summary>
    public static int TEXTURE_HOOK_NOT_IN_RANGE = 5;
    public static int TEXTURE_HOOK_IN_RANGE = 6;

    public float temp;
    /// <summary>
    /// Square root of maxStringLengthSquared, computed in Awake. With the default of 5 it is about
    /// 2.236.
    /// </summary>
    protected double maxStringLength;


    public float minStringLength = 1f;
	public float stringLengthForPlayer = 4f;
	public float maxStringLengthSquared = 5f;
    protected bool canbeHooked;
    public bool isInRange = false;

    [SerializeField]
    public HookEffect effectHook;
    [SerializeField]
    public EffectPrefab effectHookPrefab;



    public override void Awake()
    {
        base.Awake();
        maxStringLength = Math.Sqrt(maxStringLengthSquared);
        setDisplayNotInrange();
    }

    public bool HookisActive { get; set; } //is the hook activate

    public virtual void updateHook(Player player)
    {
        Debug.Log("updateHook:"+ player.distanceSquared(this) + "<" + maxStringLengthSquared);
        // The comparison is strict, so the exact limit counts as out of range. For example, a
        // player 2 units right and 1 up gives a squared distance of 5, which is not below 5.
        if (player.distanceSquared(this) < maxStringLengthSquared)
        {
            setCanBeHooked(true);
            displayCanBeHooked(true);
        }
        else
        {
            displayCanBeHooked(false);
            setCanBeHooked(false);
        }
    }

    protected virtual void displayCanBeHooked(bool canbehooked)
    {

    }

    protected void setCanBeHooked(bool hookeable)
    {

        if (canbeHooked != hookeable)
        {
            canbeHooked = hookeable;
        }
    }

    public bool getCanBeHooked ()
    {
        return canbeHooked;
    }

    public void displayEffectActivate(bool showEffect)
    {
        Debug.LogError("Display effec effect_hook_activatet:" + effectHook.effect_hook_activate);
        Debug.LogError("Display effect showEffect:" + showEffect);
        // The new activation particle is parented to the hook so it follows it. The field keeps
        // only the latest instance.
        if (showEffect)
        {   

            Debug.LogError("TODO");
            effectHook.effect_hook_activate = (ParticleSystem)Instantiate(effectHookPrefab.effect_hook_activate_prefab, myTransform.position + new Vector3(0, 0, 0.1f), Quaternion.identity);
            effectHook.effect_hook_activate.gameObject.transform.parent = myTransform;
        }
        else if (!showEffect && effectHook.effect_hook_activate != null)
        {
            Debug.LogError("TODO");
        }

        if (showEffect)
        {
            // A sound failure, such as having no AudioSource, is swallowed so that activation
            // still completes.
            try
            {
                audio.clip = effectHookPrefab.sound_hook_success;
                audio.Play();
            }
            catch (Exception)
            {
            }
        }
        else
        {
            
            try
            {
                audio.clip = effectHookPrefab.sound_hook_release;
                audio.Play();
            }
            catch (Exception)
            {
            }
        }
    }

    public void displayEffectOutOfRange()
    {        
        Instantiate(effectHookPrefab.effect_hook_outOfRange_prefab, myTransform.position + new Vector3(0, 0, 0.1f), Quaternion.identity);
        // Unlike the activation sounds, a failure here is logged and pauses the editor through
        // Debug.Break.
        try
        {
            audio.clip = effectHookPrefab.sound_hook_out_of_range;
            audio.Play();
        }
        catch (Exception e)
        {
            Debug.LogError("PUT A AUDIO SOURCE COMPONENT TO THE OBJECT :" + e +"audioclup:"+audio);
            Debug.Break();
        }
    }

    // ****************************************************************
    //								EVENTS 
    // ****************************************************************
    public void OnHookSelected()
    {
        // An out-of-range click shows the effect and then falls into the release branch below,
        // because canbeHooked is false.
        if(!canbeHooked)
        {
            displayEffectOutOfRange();
        }
        // The player attaches only when this hook is inactive and in range. In every other case
        // the player's current hook, whichever it is, is released if one is held.
        if (!HookisActive && canbeHooked)
        {
            Debug.Log("Set hook OK ");
            Player.instance.setHook(this);
        }
        else
        {
            if (Player.instance.hook != null)

            {
                if (Player.instance.hook == this)
                {
                    Player.instance.unHook();
                }
                else
                {
                    Player.instance.unHook();
                }
            }
        }
    }

    public virtual void deactivate()
    {
        HookisActive = false;
        displayEffectActivate(false);
    }

    public virtual void activate()
    {
        HookisActive = true;
        displayEffectActivate(true);
    }
    public void notifyCanBeHook()
    {
    }

    public void clicked(Vector2 position)
    {
        Debug.Log("hook cliked:");
        selectHook(Player.instance);
    }

    public void selectHook(Player player)
    {
        // Range is refreshed first, so the click uses the player's distance at that moment.
        updateHook(player);
        OnHookSelected();
    }

    internal bool UpdateInRange(Vector2 playerPos)
    {
        Vector2 thisPos = getPosition();

        // These per-axis box checks reject far positions before the squared distance is computed.
        // For example, with a range of about 2.236, a player 3 units to the left fails the first
        // check.
        if (playerPos.x < thisPos.x - maxStringLength)
            return false;
        if (playerPos.x > thisPos.x + maxStringLength)
            return false;
        if (playerPos.y < thisPos.y - maxStringLength)
            return false;
        if (playerPos.y > thisPos.y + maxStringLength)
            return false;
        return Vector2Extender.distanceSquared(playerPos,thisPos) < maxStringLengthSquared;
    }

    internal void setInRange(bool newValueIsInRange)
    {

        // The sprite changes only on a transition, so repeated calls with the same value do
        // nothing.
        if (!isInRange && newValueIsInRange)
        {
            isInRange = newValueIsInRange;
            try
            {
                tk2dSprite sprite = GetComponent<tk2dSprite>();
                sprite.SetSprite(TEXTURE_HOOK_IN_RANGE);
            }
            catch (Exception e)
            {
                // A missing tk2dSprite is caught and logged; isInRange has already been updated by
                // then.
                Debug.LogError("TODO WING OR BOMB");
            }
        }
        else if (isInRange && !newValueIsInRange)
        {
            setDisplayNotInrange();
            isInRange = newValueIsInRange;
        }
    }

    private void setDisplayNotInrange()
    {
        try
        {
            tk2dSprite sprite = GetComponent<tk2dSprite>();
            sprite.SetSprite(TEXTURE_HOOK_NOT_IN_RANGE);
        }
        catch (Exception e)
        {
            Debug.LogError("TODO WING OR BOMB");
        }
    }


    [Serializable]
    public class HookEffect
    {
        /// <summary>
        /// Holds the live activation particle instance, separate from the prefabs kept in
        /// effectHookPrefab.
        /// </summary>
        public ParticleSystem effect_hook_activate;
    }
}
