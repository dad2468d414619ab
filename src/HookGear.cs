/*
 * A hook that winds a Drawbridge while the player hangs from it. The target is found by IDTarget
 * through the level, then through targetToChange, then by a scene search. init does this lookup
 * when the level turns READY, and checkTarget retries it on activate. While the hook is active,
 * the updateTarget coroutine turns the gear and raises the bridge value every frame. It lowers the
 * value instead for counter-clockwise swings when goBothWay is set. deactivate stops the coroutine
 * and hands the bridge back to its own descent.
 */
using UnityEngine;
using System;
using System.Collections;
using Assets.Script;
using Assets.Script.Item;
using Assets.Script.LevelSaving;

public class HookGear : Hook, IReset, I_hasID, ISaveable {

    protected Level level;
	public int IDTarget = 1;
	public IObject targetToChange;
	public Drawbridge target;
	public float valueInc = 0.05f;
	public bool goBothWay;
	public GameObject gear;
	protected Transform gearTransform;


	void IReset.reset(){
		StopCoroutine("updateTarget");
	}

	public void setID(int ID)
    {
		IDTarget = ID;
	}

	public int getID()
    {
		return IDTarget;
	}
    public override void Awake()
    {
        base.Awake();
        level = Level.getInstance();
        // The handler is added in Awake and removed in OnDestroy, so a destroyed gear stops
        // receiving level state changes.
        level.OnStateChanged += levelStateChanged;
    }

    public virtual void OnDestroy()
    {
        try
        {
            level.OnStateChanged -= levelStateChanged;
        }
        catch (Exception)
        { }
    }

    private void levelStateChanged(Level level, Level.LevelState newState, Level.LevelState oldState)
    {
        if (newState == Level.LevelState.READY)
        {
            init();
        }
    }

    private void init()
    {
        try
        {
            Debug.LogError("INIT HOOK GEAR");
            GameObject gamePlateForm = Level.getInstance().getObjectWithID(IDTarget);
            if (gamePlateForm == null)
            {
                // When no object is registered under the ID, the inspector-assigned object is
                // used. A null targetToChange throws here and ends in the catch.
                gamePlateForm = targetToChange.gameObject;
            }

            Drawbridge d = gamePlateForm.GetComponent<Drawbridge>();
            if (d != null)
            {
                if (d is IZeroOne)
                    target = d;
                // gearTransform is set only together with a found bridge, so updateDisplay depends
                // on target being non-null.
                gearTransform = gear.transform;
            }
            if (target == null)
            { 
                Debug.LogError("NOTHING TO CHANGE !!!( maybe an ID ERROR)");
            }
        }
        catch (System.Exception e)
        {
            print("GEAR PB :" + e);
        }


    }

    public void checkTarget()
    {
        // Once a target is known this returns immediately, so the lookups repeat only until one
        // succeeds.
        if (target != null)
            return;
        try
        {

            GameObject gamePlateForm = Level.getInstance().getObjectWithID(IDTarget);
            if (gamePlateForm == null)
            {
                gamePlateForm = targetToChange.gameObject;
            }

            Drawbridge d = gamePlateForm.GetComponent<Drawbridge>();
            if (d != null)
            {
                if (d is IZeroOne)
                    target = d;
                gearTransform = gear.transform;
            }
            if (target == null)
            {
                Debug.LogError("NOTHING TO CHANGE !!!( maybe an ID ERROR)");
            }
        }
        catch (System.Exception)
        {
        }
        if (target == null)
        {
            try
            {
                // As a last resort, every Drawbridge in the scene is scanned for a matching ID.
                Drawbridge[] drawBrige = Drawbridge.FindObjectsOfType<Drawbridge>();
                foreach (Drawbridge d in drawBrige)
                {
                        if (d.ID == IDTarget)
                        {
                            target = d;
                            gearTransform = gear.transform;
                            break;
                        }

                }
            }
            catch (System.Exception )
            {
            }
        }

    }
	public void Start(){
        if (Level.getInstance().TEST)
        {
        }
	}
	public override void activate()
    {
        checkTarget();
		// The coroutine starts even without a target, and its loop checks target every frame.
		StartCoroutine("updateTarget");
		if (target != null)
			target.startChange();
		base.activate();
	}
	public override void deactivate()
    {
		StopCoroutine("updateTarget");
		// stopChange lets a bridge with bridgeGoDown sink back toward 0 after release.
		if (target != null)
			target.stopChange();
		base.deactivate();
	}

	public void updateDisplay()
    {
		Debug.Log("value:" + target.getValue());
		// The gear turns 1 degree per frame only while the bridge is below fully raised.
		if(target.getValue() < 1f)
        {
			gearTransform.Rotate(new Vector3(0f,0f,1),1);
		}
	}

	private IEnumerator updateTarget(){
		while (true) {
	
			yield return new WaitForEndOfFrame ();
			if(target != null){
                updateDisplay();
				if(Player.instance.isClockWise)
                {
					// The step is valueInc for every 1/50 s of frame time. The default 0.05 gives
					// 2.5 per second, so a bridge goes from 0 to 1 in about 0.4 s.
					target.setValue01(target.getValue() + valueInc * Time.deltaTime*50f);
					
				}
                else
                {
					// Without goBothWay, counter-clockwise swings raise the bridge as well.
					if(goBothWay)
                    {
						target.setValue01(target.getValue() - valueInc* Time.deltaTime*50f);
					}
                    else
                    {
						target.setValue01(target.getValue() +valueInc* Time.deltaTime*50f);
					}
				}

			}
		}
	}


    public override bool needSaving()
    {
        return true;
    }

    public ICreateComponent getCreator()
    {
        return new CreateComponentHookGear(this);
    }
    [Serializable]
    public class CreateComponentHookGear : ICreateComponent
    {

        public int ID;

        public float speed;

        /// <summary>
        /// Only the ID and valueInc are stored. goBothWay, gear and targetToChange are not saved.
        /// </summary>
        public CreateComponentHookGear(HookGear hook)
        {
            ID = hook.getID();
            speed = hook.valueInc;         
        }

        public override void addOrModifyComponent(GameObject gameobject)
        {
            Debug.LogError("Create Hook Gear Componenent:" + ID);
            // The ID is set through whichever IObject component is found first, if it implements
            // I_hasID.
            I_hasID oi = (gameobject.GetComponent<IObject>() as I_hasID);
            if(oi!=null)
            {
                oi.setID(ID);
            }
            HookGear hookGear = gameobject.GetComponent<HookGear>();
            if(hookGear == null)
            {
                hookGear = gameobject.AddComponent<HookGear>();
            }
            hookGear.valueInc = speed;
        }
    }
}
