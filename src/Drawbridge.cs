/*
 * A platform that slides along the line from startPosition to endPosition as a value between 0 and
 * 1 changes. A HookGear drives it: startChange halts any fall-back, and setValue01 clamps the
 * value and places the object at that fraction of the line. stopChange, when bridgeGoDown is set,
 * starts a coroutine that lowers the value by speedGoDown per second while the level is running,
 * until it reaches 0. Start runs Init and registers the bridge for level reset. The nested creator
 * saves the bridge and rebuilds it.
 */
using Assets.Script;
using Assets.Script.Item;
using Assets.Script.LevelSaving;
using System;
using System.Collections;
using UnityEngine;



    public class Drawbridge : IObject , IReset, IZeroOne, ISaveable
    {
        /// <summary>
        /// Matched against HookGear.IDTarget, and registered with the level under this number when
        /// the bridge is rebuilt from save data.
        /// </summary>
        public int ID = 1;
        public Vector2 startPosition;
        public Vector2 endPosition;

        public bool bridgeGoDown = true;
        public float speedGoDown = 0.1f;

        protected float distance;
        protected Vector2 diffVector;

        public float value;

        void IReset.reset()
        {

            // This puts the bridge back at its start with z fixed at -0.1, zeroes the value and
            // cancels any running descent.
            setPositionV3((startPosition.toVector3( - 0.1f)));
            value = 0;
            StopAllCoroutines();
			Debug.LogWarning ("I RESET TODO draw bridge");
        }

        public override void Awake()
        {
            base.Awake();
        }

        public void Start()
        {
            Init();
            Level.getInstance().toReset.Add(this);
        }

        public void Init()
        {
            distance = Vector2Extender.distance(startPosition, endPosition);
            // diffVector is the full travel, which setValue01 needs. It is zero until Init has run
            // in Start.
            diffVector = endPosition - startPosition;
            setPositionV3((startPosition.toVector3(-0.1f)));
        }

        public float getValue()
        {
            return value;
        }

        public void startChange()
        {
            StopAllCoroutines();
        }

        public void stopChange()
        {
            if (bridgeGoDown)
            {
                StartCoroutine(goDown());
            }
        }


    public IEnumerator goDown()
    {
        while (true)
        {
			// The value drops only while the level is RUNNING, so a paused level holds the bridge
			// in place. The exit check below still runs every frame.
			if(Level.LevelState.RUNNING.Equals(Level.getInstance().getState()))
			{
            	setValue01(value - speedGoDown * Time.deltaTime);
			}
            // The value is clamped, so the loop ends exactly at 0. For example, speed 0.1 starting
            // from value 1 takes about 10 seconds of running time.
            if (value <= 0)
                break;
            yield return new WaitForEndOfFrame();
        }

    }

    public void setValue01(float newValue)
    {
        value = Mathf.Clamp01(newValue);
        // Example: start (0,0), end (4,2) and value 0.5 give a position of (2,1,-0.1).
        setPositionV3((startPosition + (diffVector * value)).toVector3(-0.1f));
		Debug.LogWarning ("Set value01 TODO draw bridge");
    }
    public override bool needSaving()
    {
        return true;
    }
    public ICreateComponent getCreator()
    {
        return new CreateComponentDrawBridge(this);
    }

    [Serializable]
    public class CreateComponentDrawBridge : ICreateComponent
    {
        /// <summary>
        /// Only the positions, ID, speed and direction flag are stored. The current value is not
        /// saved, so a rebuilt bridge starts at startPosition.
        /// </summary>
        public Vector2Serialize endPosition;
        public Vector2Serialize startPosition;
        public int ID;
        public float speedGoDown;
        public bool goDown;

        public CreateComponentDrawBridge(Drawbridge draw)
        {
            this.endPosition = new Vector2Serialize(draw.endPosition);
            this.startPosition = new Vector2Serialize(draw.startPosition);
            this.ID = draw.ID;
            this.speedGoDown = draw.speedGoDown;
            this.goDown = draw.bridgeGoDown;
        }

        public override void addOrModifyComponent(GameObject gameobject)
        {
            Drawbridge draw = gameobject.GetComponent<Drawbridge>();
            if (draw == null)
            {
                draw = gameobject.AddComponent<Drawbridge>();
            }
            draw.startPosition = startPosition.toVector2();
            draw.endPosition = endPosition.toVector2();
            draw.ID = ID;
            draw.bridgeGoDown = goDown;
            draw.speedGoDown = speedGoDown;
            // Registers the object under its ID so that HookGear's getObjectWithID lookup can find
            // it.
            Level.getInstance().add_ID(ID, gameobject);

        }

    }
}
