/*
 * A one-shot hook that lights a fuse the first time it is activated and explodes timeBeforeBoom
 * seconds later. lit starts the countdown, plays the bone animation, and spawns a spark near the
 * top that slides down every frame. On detonation the player dies if still attached, the bomb
 * leaves Level.hooks, an effect spawns and the object is deactivated. reset re-adds the bomb to
 * Level.hooks, reactivates it, stops its coroutines, returns the animation to frame 0 and destroys
 * any spark.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script;

public class HookBomb : Hook, IReset
{
    public Vector3 fusePosition { get; set; }
    [Serializable]
    public class EffectBomb
    {
        public ParticleSystem spark_prefab;
        public ParticleSystem spark;

    }
    public EffectBomb effectBomb;
    public ParticleSystem effect;
    public GameObject prefabLitSound;

    public bool alreadyLit;
    public float timeBeforeBoom = 3;
    void IReset.reset()
    {
        // The Contains check keeps a bomb that never exploded from being listed twice.
        if (!Level.getInstance().hooks.Contains(this))
            Level.getInstance().hooks.Add(this);
        gameObject.SetActive(true);
        alreadyLit = false;
        StopCoroutine("updateFusePosition");
        StopCoroutine("explode");
        StopAllCoroutines();
        SmoothMoves.BoneAnimation spriteAnim = GetComponent<SmoothMoves.BoneAnimation>();
        spriteAnim[0].time = 0;
        spriteAnim[0].frame = 0;
        spriteAnim.Play();
        // Play followed by a Stop one frame later makes the animation show frame 0 instead of
        // staying where it was.
        StartCoroutine(stopAnim(spriteAnim));
        if (effectBomb.spark != null)
        {
            effectBomb.spark.Stop();
            Destroy(effectBomb.spark.gameObject);
            effectBomb.spark = null;
        }
    }
    public IEnumerator stopAnim(SmoothMoves.BoneAnimation bone)
    {
        yield return null;
        bone.Stop();
    }

    public override void activate()
    {
        // alreadyLit stops a second grab from restarting the countdown. base.activate still runs
        // every time, so its effect and sound replay.
        if (!alreadyLit)
        {
            alreadyLit = true;
            lit();
        }
        base.activate();
    }
    private void lit()
    {
        // The countdown is started by name, so the stop calls in reset cancel it.
        StartCoroutine("explode", timeBeforeBoom);
		SmoothMoves.BoneAnimation spriteAnim = GetComponent<SmoothMoves.BoneAnimation>();
        spriteAnim.Play(0);

        if (effectBomb.spark == null)
        {  
            effectBomb.spark = (ParticleSystem)Instantiate(effectBomb.spark_prefab, myTransform.position + new Vector3(0f, 1.04207f), Quaternion.identity);
            effectBomb.spark.transform.parent = myTransform;
            effectBomb.spark.Play();
            StartCoroutine("updateFusePosition");
            Debug.Log("[HookBomb]LIT");
        }

        if (prefabLitSound != null)
        {
            Instantiate(prefabLitSound);
        }
    }

    private IEnumerator explode(float timeBeforeBoom)
    {
        yield return new WaitForSeconds(timeBeforeBoom);
        Player player = Player.instance;
        // Only a player still hanging from this bomb at detonation is killed; letting go before
        // the timer ends avoids it.
        if (player != null && player.hook == this)
        {
            Debug.Log("KILLING");
            player.killPlayer(this);
        }
        explode();
    }
    private IEnumerator updateFusePosition()
    {
        Transform t = effectBomb.spark.transform;
        fusePosition = t.position;
        while (true)
        {
            // The spark moves 0.0032 down per step until its local y drops below 0.5. Yielding a
            // number waits one frame, so from about 1.04 this takes roughly 170 frames at unit
            // scale.
            t.Translate(new Vector3(0f, -0.0032f));
            if (t.localPosition.y < 0.5)
            {
                effectBomb.spark.Stop();
                break;
                
            }
            yield return 0.1f;
        }

    }
    public override void deactivate()
    {
        base.deactivate();
    }



    private void explode()
    {
        try
        {
            // The removal is wrapped so that the effect and the deactivation still run if it
            // throws.
            Level.getInstance().hooks.Remove(this);
        }
        catch (Exception e)
        {
            Debug.LogError("[HookBomb]Explode:" + e);
        }
        displayEffect();
        destroy();
    }
    public void displayEffect()
    {
        Instantiate(effect, getPosition(defaultZ - 0.3f), Quaternion.identity);
    }

    private void destroy()
    {
        // The object is deactivated rather than destroyed, which lets reset bring the same object
        // back.
        gameObject.SetActive(false);
    }
}
