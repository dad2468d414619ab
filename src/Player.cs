/*
 * Drives a rope-swinging character. Space or the UI button picks the nearest in-range hook. While
 * hooked, the rigidbody is kinematic and rotateAround moves the transform in a circle around that
 * hook each frame. Releasing turns the orbit speed into a tangential rigidbody velocity for free
 * flight. The fields hook, velocity, radius and isClockWise are shared by setHook, rotateAround,
 * unHook and the trigger handler, and setHook must run before rotateAround because the orbit needs
 * a hook and a radius. Falling below the level limit or calling killPlayer starts a death sequence
 * that deactivates the object and restarts the level, and the IReset reset puts everything back at
 * the start position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : IObject, Assets.Script.IReset
{
	/// <summary>
	/// 2π as a float; rotateAround uses it both for the circumference and to turn the fraction of a
	/// lap travelled into radians.
	/// </summary>
	public const float twoPi = 6.2831855f;

	public ParticleSystem dust;
	/// <summary>
	/// Emission rate read from the dust system in Awake, so terrain contact can restore it after
	/// reset and collision exit have set the emission to zero.
	/// </summary>
	public float dustRate;

	//Instance
	public static Player instance;

	[Serializable]
	public class TiltStruct {
		public float timeZero;
		public float timeStay = 1;
		public float speedMinToTiltSquared = 0.1f;
		public float tiltForceX = 100;
		public float tiltForceY = 300;
	}

	[Serializable]
	public class PlayerAnimationInfo {
		public GameObject handHooked;
		public GameObject hand_Unhooked_left;
		public GameObject hand_Unhooked_right;
		public Transform handHookedTransform;
		public Vector2 startingPosHandHooked;
		public float radius;
	}
	
	//stste of Player
	public enum StatePlayer
	{
		FALLING,
		ALIVE,
		HOOKED,
		NOT_STARTED
	}
	
	//events
	public delegate void OnDeadEvent(Player player, IObject killer);

	public delegate void OnPlayerRemoved(Player player);
	
	//implemetation for death
	public event OnDeadEvent OnDead;
	
	//implemetation when player is removed
	public event OnPlayerRemoved OnRemoved;
	
	//Material default
	public Material defaultMaterial;
	
	//RigidBody
	public Rigidbody myRigidBody;
	
	//Hook connection
	public Hook hook;
	
	// math info for movement
	public bool justHooked;
	/// <summary>
	/// Units per second by which rotateAround moves radius toward hook.stringLengthForPlayer.
	/// </summary>
	public float speedString;
	/// <summary>
	/// Target orbit speed; rotateAround accelerates or decelerates velocity toward it, leaving it
	/// alone within a 0.06 band.
	/// </summary>
	public float speedMinAround;
	/// <summary>
	/// Only used by unHook to scale the release boost: at an orbit speed equal to this value, the
	/// full forceUnhook is added.
	/// </summary>
	public float speedMaxAround;
	public float acceleration;
	public float defaultAcceleration;
	public float maxAcceleration;
	/// <summary>
	/// Chosen in setHook from the sign of a dot product and flipped by OnTriggerEnter. When true,
	/// rotateAround increases the angle from the hook; when false, it decreases it.
	/// </summary>
	public bool isClockWise;
	/// <summary>
	/// Orbit velocity while hooked. Only its magnitude drives rotateAround, and unHook rebuilds it
	/// as a tangent before handing it to the rigidbody.
	/// </summary>
	public Vector2 velocity;
	
	public float magnitudeChanging {get;set;}
	public float radius;
	public float defaultDecceleration = 0.3f;
	public LineRenderer lineRenderer;
	public ParticleSystem trailParticle;
	public bool DEBUG;

    public SmoothMoves.BoneAnimation boneAnimation;
    public ParticleSystem effectDeathPrefab;

    public StatePlayer statePlayer = StatePlayer.ALIVE;

    /// <summary>
    /// Indices passed to the bone animation's Play, CrossFade and indexer. current_animation keeps
    /// the last one set, so the collision handlers can tell flying from sliding.
    /// </summary>
    public static int PLAYER_ANIMATION_IDLE = 0;
    public static int PLAYER_ANIMATION_TALK = 1;
    public static int PLAYER_ANIMATION_SLIDE = 2;
    public static int PLAYER_ANIMATION_BOUNCE = 3;
    public static int PLAYER_ANIMATION_HOOK = 4;
    public static int PLAYER_ANIMATION_FLY = 5;
    public static int PLAYER_ANIMATION_DEATH = 6;
    public int current_animation = PLAYER_ANIMATION_IDLE;

	/// <summary>
	/// Set when a tapping-mode press finds no hook; while true, Update retries tryAutoHook every
	/// frame until a release clears it.
	/// </summary>
	public bool autoHook = false;
    public Hook tempHook = null;
    /// <summary>
    /// When true, each press toggles between hooking and unhooking; when false, the player stays
    /// hooked while holding and a release unhooks.
    /// </summary>
    public bool tapping = true;
    public float forceUnhook = 0.5F;

    public TiltStruct tiltInfo;
    public PlayerAnimationInfo animationInfo;

    /// <summary>
    /// Captured in Start and restored by reset.
    /// </summary>
    public Vector3 startPositionReference;

		/// <summary>
		/// Caches the dust rate and rigidbody and publishes the static instance. It then calls
		/// wait, so the player starts frozen until activePlayer or unwait runs.
		/// </summary>
		public override void Awake(){
		if(dust != null)
			dustRate = dust.emissionRate;

		Debug.LogError("TEST : PLAYER AWAKE");

			base.Awake();
		boneAnimation = GetComponent<SmoothMoves.BoneAnimation>();
		Debug.LogError("[Player]Setting instance");
			instance = this;
			myRigidBody = rigidbody;
       // wait sets myRigidBody.isKinematic, so it has to come after myRigidBody is assigned above.
       wait();

    }

    /// <summary>
    /// Restores the player for a new attempt. It drops any hook without the release boost, moves
    /// back to the start, re-enables physics and solid collision, and loops the fly animation.
    /// playerIsActive is left unchanged.
    /// </summary>
    void Assets.Script.IReset.reset(){
		if(dust != null)
			dust.Stop();
		
		// Cancels a MoveTo started by winLevel, which would otherwise keep pulling the player away
		// from the start position.
		iTween.Stop(gameObject);
		gameObject.SetActive(true);
     statePlayer = StatePlayer.ALIVE;

		Debug.LogError("Reset player");
		// Deactivates and forgets the hook directly instead of calling unHook, so no release
		// velocity is computed.
		if(hook != null){
			hook.deactivate();
			hideString();
			hook = null;
		}
		myTransform.position = startPositionReference;
        myRigidBody.isKinematic = false;
		myRigidBody.velocity = new Vector3();
		collider.isTrigger = false;

		if(trailParticle != null)
			trailParticle.Play();

		hideHand();
		// Stops a pending death sequence started by killPlayer by name, so it cannot deactivate
		// the player and restart the level after this reset.
		StopCoroutine("disablePlayerIn");
        PlayBoneAnimation(PLAYER_ANIMATION_FLY);
		boneAnimation[PLAYER_ANIMATION_FLY].wrapMode = WrapMode.Loop;
		boneAnimation.wrapMode = WrapMode.Loop;

		if(dust != null)
			dust.emissionRate = 0;

    }

    public float timeBeginTouchClick { get; set; }
    public Vector2 firstPosition { get; set; }

    /// <summary>
    /// Runs after Awake. It registers with Level, records the start position and kill height, and
    /// caches the hand transform that updateHand relies on.
    /// </summary>
    public void Start() {

			Debug.LogError("TEST : PLAYER START");
			PlayBoneAnimation(PLAYER_ANIMATION_FLY);
        animationInfo.handHookedTransform = animationInfo.handHooked.transform;
        myRigidBody = GetComponent<Rigidbody>();
        Level.getInstance().setPlayer(this);
        startPositionReference = myTransform.position;

        // Update kills the player once its y falls below this value.
        yLimitLevel = Level.getInstance().infoLevel.limitLevelCamera.y;

		if(dust != null)
			dust.Stop();

     
    }

    /// <summary>
    /// Uses the same gate as Update: input is ignored unless the level is RUNNING and the player is
    /// active.
    /// </summary>
    public void handleButton(UI_GameController.ButtonState state) {

        if (!Level.getInstance().getState().Equals(Level.LevelState.RUNNING) || !playerIsActive)
            return;

        switch (state) {
            case UI_GameController.ButtonState.CLICKED:
					keyOrButtonPressed();
                break;
            case UI_GameController.ButtonState.RELEASED:
					keyOrButtonReleased();
                break;
                
        }
    }

    /// <summary>
    /// In tapping mode, a press unhooks if hooked, else selects the closest in-range hook. In hold
    /// mode, it releases any current hook, then selects the closest unless that is the hook just
    /// released.
    /// </summary>
    public void keyOrButtonPressed() {
        
        if (tapping) {

            if (hook != null) {
                unHook();
            } else {
                Hook closestHook = findClosestHook();
                tempHook = closestHook;
					if(closestHook != null)
						closestHook.selectHook(this);
					// If selectHook did not attach a hook, autoHook makes Update keep retrying
					// until release.
					if(this.hook == null)
						this.autoHook = true;
            }

        } else {

            Hook oldHook = hook;

            if (hook != null) {
                unHook();
            }

            Hook closestHook = findClosestHook();
            tempHook = closestHook;

            if (closestHook != null && closestHook != oldHook)  //skip this because if now it's null select the closesthook the line run null.selectHook...that't not good
                closestHook.selectHook(this);
            
        }

    }

    /// <summary>
    /// In tapping mode, a release only stops the auto-hook retry; in hold mode, it also unhooks.
    /// </summary>
    public void keyOrButtonReleased() {

        if (tapping) {
			autoHook = false;
            return;
        }

			autoHook = false;

        if (hook != null) {
            unHook();
        }
    }

    /// <summary>
    /// Linear scan over the level's hooks that are marked in range, comparing squared distances,
    /// which order the same as real ones. The first in-range hook replaces the 100000000 seed.
    /// Strict &lt; keeps the earlier hook on ties. Example: in-range hooks at squared distances 9
    /// then 4 return the second. Returns null when none is in range.
    /// </summary>
    private Hook findClosestHook() {

        List<Hook> hooks = Level.getInstance().hooks;

        float minDistance = 100000000;
        Hook closestHook = null;

        
        foreach (Hook hook in hooks) {
            if (hook.isInRange) {

                Debug.Log(hook.isInRange);

                if (closestHook == null) {
                    closestHook = hook;
                    minDistance = hook.getPosition().distanceSquared( getPosition() );
                } else {

                    float dist = hook.getPosition().distanceSquared(getPosition());
                    if (dist < minDistance) {
                        minDistance = dist;
                        closestHook = hook;
                    }
                }     
            }
        }

        return closestHook;
    }
    
    /// <summary>
    /// Space mirrors the UI button: key down presses, key up releases.
    /// </summary>
    private void handlePC() {
        
        if (Input.GetKeyDown(KeyCode.Space)) {
				keyOrButtonPressed();
        } else if (Input.GetKeyUp(KeyCode.Space)) {
				keyOrButtonReleased();
        }

    }

        [HideInInspector]
        public float timeWaitMoreForDeath;

    /// <summary>
    /// Starts true, but Awake's wait turns it off until activePlayer or unwait.
    /// </summary>
    public bool playerIsActive = true;

    public void activePlayer()
    {
        playerIsActive = true;
        unwait();
    }

    /// <summary>
    /// Per frame, in order: keyboard input, refreshing hook ranges, the auto-hook retry, the orbit
    /// with rope and hand, the fall check and stuck detection. Input runs before ranges are
    /// refreshed, so a press uses last frame's isInRange values, while tryAutoHook sees the fresh
    /// ones.
    /// </summary>
    public virtual void Update() {

        if (!Level.getInstance().getState().Equals(Level.LevelState.RUNNING) || !playerIsActive)
            return;

        Level level = Level.getInstance();
        handlePC();

        Vector2 posOfPlayer = getPosition();

        foreach (Hook hook in level.hooks) {
            bool inRange = hook.UpdateInRange( posOfPlayer );
            hook.setInRange(inRange);
        }

        if (autoHook) {

            tryAutoHook();
        }

        if (hook != null) {

            rotateAround();
            drawString();
            updateHand();

        }

        if (myTransform.position.y < yLimitLevel) {
            killPlayer(null);
        }


        // Stuck detection: when the player is unhooked and slow for longer than timeStay, it gets
        // a random sideways push plus a fixed upward push and a bounce animation. With the
        // defaults, X = 100 × (0.5 − value) lies in [−50, 50] and Y = 300.
        if (hook == null && myRigidBody.velocity.sqrMagnitude2D() < tiltInfo.speedMinToTiltSquared )
        {
            if (tiltInfo.timeZero == 0)
                tiltInfo.timeZero = Time.time;
            if (Time.time - tiltInfo.timeZero > tiltInfo.timeStay)
            {
                Debug.LogError("TILT... the level is not perfect ^^");
                myRigidBody.AddForce(new Vector2(tiltInfo.tiltForceX * (0.5f - UnityEngine.Random.value), tiltInfo.tiltForceY));

                var state = boneAnimation.CrossFadeQueued(PLAYER_ANIMATION_BOUNCE, 0.4f, QueueMode.PlayNow);
                state.wrapMode = WrapMode.Once;

                // Queues a second bounce after the current one finishes.
                boneAnimation.CrossFadeQueued(PLAYER_ANIMATION_BOUNCE, 1.3f, QueueMode.CompleteOthers);

                // Restarts the timer, so another push needs another timeStay of stillness.
                tiltInfo.timeZero = 0;
            }
        }
        else
            tiltInfo.timeZero = 0;

    }

    /// <summary>
    /// Called every frame while autoHook is set; selects the closest in-range hook while the player
    /// has none.
    /// </summary>
    private void tryAutoHook() {

        if (this.hook == null) {

            Hook oldHook = hook;

            Hook closestHook = findClosestHook();

            if (closestHook != null && closestHook != oldHook)
                closestHook.selectHook(this);   


        }
    }

    public void showHandHook() {

        // Any exception, such as an unassigned hand object, is swallowed, and any later lines in
        // the block are skipped.
        try {

            this.animationInfo.handHooked.SetActive(true);
            animationInfo.hand_Unhooked_left.SetActive(false);
            animationInfo.hand_Unhooked_right.SetActive(false);

        }catch (Exception e) {
        }

        
    }

    public void hideHand() {

        try {

            animationInfo.handHooked.SetActive(false);
            animationInfo.hand_Unhooked_left.SetActive(true);
            animationInfo.hand_Unhooked_right.SetActive(true);

        }catch (Exception e) {
        }


    }


    /// <summary>
    /// Puts the hooked hand at radius units from its base position toward the hook, 0.3 closer on
    /// z. Example: hook straight above, radius 0.5 → the hand sits 0.5 higher than its base
    /// position.
    /// </summary>
    public void updateHand() {
        Vector2 posOfHook = hook.getPosition();
        Vector2 posOfPlayer = getPosition();

        Vector2 dir = (posOfHook - posOfPlayer).normalized;
        Vector2 resultDir = dir * animationInfo.radius;

        // Resetting to the base local position first keeps the world-space offsets from piling up
        // frame after frame.
        animationInfo.handHookedTransform.localPosition = animationInfo.startingPosHandHooked;
        animationInfo.handHookedTransform.position += new Vector3(resultDir.x, resultDir.y, -0.3f);
    }

    /// <summary>
    /// Stretches the line renderer from the player to the hook; if setting the points throws, the
    /// line is hidden instead.
    /// </summary>
    protected void drawString() {
        
        if (hook != null && lineRenderer != null) {
				
            try {
                lineRenderer.enabled = true;
                lineRenderer.SetPosition(0, getPosition());
                lineRenderer.SetPosition(1, hook.getPosition());
            }catch(Exception e) {
                lineRenderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// The maximum is stored squared, so its root is taken: maxStringLengthSquared 16 → radius
    /// clamped to [minStringLength, 4].
    /// </summary>
    public void clampStringLength() {
        
        if (hook == null)
            return;

        radius = Mathf.Clamp(radius, hook.minStringLength, (float)Math.Sqrt(hook.maxStringLengthSquared));
    }

    /// <summary>
    /// Adds value to radius, then clamps it to the same range as clampStringLength; does nothing
    /// without a hook.
    /// </summary>
    public void changeStringLength(float value) {

        if (hook == null)
            return;

        radius = Mathf.Clamp(value + radius, hook.minStringLength, (float)Math.Sqrt(hook.maxStringLengthSquared));

    }

    /// <summary>
    /// Moves the player one frame along its circle. The speed is nudged toward speedMinAround, once
    /// per frame and not scaled by deltaTime. The radius is eased toward the hook's rope length.
    /// The distance speed × deltaTime becomes an angle step, and the player is placed at hook +
    /// radius in the new direction. Example: speed 2, deltaTime 0.02, radius 1 → 0.04 / 6.283 ≈
    /// 0.0064 lap ≈ 0.04 rad.
    /// </summary>
    public void rotateAround() {     
        
        float circumference = twoPi * radius;

        // Read before the acceleration below, so a speed change only shows in the angle step on
        // the next frame.
        float speed = velocity.magnitude;

        float treshold = 0.06f; //The precision for speed

        acceleration = 0;



        // Dead band of ±0.06. Example with speedMinAround 5: speed 4.9 gains defaultAcceleration,
        // 5.05 is unchanged, and 5.1 loses defaultDecceleration (0.3 by default).
        if (speed + treshold < speedMinAround) {
            acceleration = defaultAcceleration;
            velocity += velocity.normalized * acceleration;

        } else if (speed > speedMinAround + treshold) {

            acceleration = -defaultDecceleration;
            velocity += velocity.normalized * acceleration;

        }

        // Moves radius by speedString × deltaTime each frame toward the hook's rope length.
        if (radius < hook.stringLengthForPlayer) {
            radius += speedString * Time.deltaTime;
        }

        if (radius > hook.stringLengthForPlayer) {
            radius -= speedString * Time.deltaTime;
        }

    
        float circlePercentage = (speed * Time.deltaTime) / circumference;

        Vector2 posOfPlayer = getPosition(); 
        Vector2 posOfHook = hook.getPosition();

        Vector2 diff = posOfPlayer - posOfHook;

        float angleOfDiff = Mathf.Atan2(diff.y, diff.x);
        float angleChange = circlePercentage * twoPi; 

        if (isClockWise == false)
            angleChange = -angleChange;
        
        float finalAngle = angleOfDiff + angleChange;

        // The position is rebuilt from the angle and radius rather than offset, so the player
        // snaps onto the current radius even if its actual distance to the hook differs.
        Vector2 finalPosition = (radius * (new Vector2(Mathf.Cos(finalAngle), Mathf.Sin(finalAngle))));

        setPosition(posOfHook + finalPosition);
               
    }

    public void setPosition(Vector2 newPos) {
        myTransform.position = newPos;
    }

    /// <summary>
    /// Switches from orbit to free flight. The new velocity is the rope's perpendicular, flipped
    /// when isClockWise is true, with speed velo + forceUnhook × velo / speedMaxAround. Example:
    /// velo 6, speedMaxAround 10, forceUnhook 0.5 → 6.3. The rigidbody then becomes dynamic and
    /// solid again with that velocity.
    /// </summary>
    public void unHook() {

        if (hook != null) {

            hook.deactivate();
            Vector2 posOfHook = hook.getPosition();
            Vector2 posOfPlayer = getPosition();

            Vector2 diff = posOfHook - posOfPlayer;

            // Rotating the player-to-hook vector by 90° gives the direction tangent to the circle.
            Vector2 tangent = new Vector2(-diff.y, diff.x);
            tangent = tangent.normalized;

            if (isClockWise == true)
                tangent *= -1;

            float velo = velocity.magnitude;
            this.velocity = tangent * (velo + forceUnhook * (velo / speedMaxAround));
            
            hideString();
            hook = null;
				
				// Must follow the velocity computation above, since the rigidbody takes over the
				// motion from rotateAround from here on.
				myRigidBody.isKinematic = false;
				myRigidBody.velocity = velocity;
				myRigidBody.WakeUp();
				collider.isTrigger = false;

            hideHand();
        PlayBoneAnimation(PLAYER_ANIMATION_FLY);

        }
    }

    private void hideString() {
        if (lineRenderer != null) {
            lineRenderer.enabled = false;
        }
    }

    private void showString() {

        if (lineRenderer != null)
            lineRenderer.enabled = true;
        
        drawString();

    }

		/// <summary>
		/// Attaches to a hook that allows it. If the player is already hooked, unHook runs first
		/// and its tangent velocity seeds the orbit; otherwise the rigidbody's current velocity
		/// does. The body becomes a kinematic trigger so rotateAround alone moves the transform.
		/// The spin direction comes from the sign of the velocity against the perpendicular of
		/// diff. The radius starts at the current distance and is then clamped to the hook's
		/// limits.
		/// </summary>
		public void setHook(Hook hook) {
    

			if (!hook.getCanBeHooked())
				return;

			if (this.hook != null) {
				unHook();
            } else {
				velocity = myRigidBody.velocity;
			}

        justHooked = true;

			myRigidBody.isKinematic = true;
			collider.isTrigger = true;

        this.hook = hook;

        Vector2 diff = hook.diff(this);

        Vector2 dir = new Vector2(-diff.y, diff.x); //if I'm turning clockwise dir is going to be negative

        float prodScalaire = dir.produitScalaire(velocity);

        // A negative dot product means isClockWise is true.
        bool isTurningClockWise = (prodScalaire < 0);


        isClockWise = isTurningClockWise;
        this.hook.activate(); // after the direction: a one-way hook sets it
        radius = diff.magnitude;

        clampStringLength();

			showString();


        PlayBoneAnimation(PLAYER_ANIMATION_HOOK);
		
		
		showHandHook();
    }

    /// <summary>
    /// Plays idle once, notifies Level, freezes physics and tweens the player onto the end door
    /// over one second. An exception in the tween part, such as a missing end door, is swallowed.
    /// </summary>
    internal void winLevel() {

        Debug.Log("[Player] PLayer WIN");
        PlayBoneAnimation(PLAYER_ANIMATION_IDLE);

        Level.getInstance().WinLevel();
        boneAnimation.wrapMode = WrapMode.Once;

        myRigidBody.isKinematic = true;

        try {

            //for a smooth face at the end
            Vector3 positionToGo = Level.getInstance().getEndDoor().gameObject.transform.position;
            iTween.MoveTo(gameObject, iTween.Hash("time", 1, "position", positionToGo, "easeType","easeInOutQuad"));

        } catch(Exception e) {
        }

    }

	public void playSoundVictory(){
			playSound(audioSound.winLevel);
		}


    private float yLimitLevel { get; set; }

		
		public AudioSoundPlayer audioSound;
		[Serializable]
		public class AudioSoundPlayer {
			public AudioClip redGemCollected;
			public AudioClip gemCollected;
			public AudioClip keyCollected;
			public AudioClip playerDeath;
			public AudioClip winLevel;
			
		}

    /// <summary>
    /// Plays the death sound and a camera shake, stops the trail and unhooks. It then raises OnDead
    /// and schedules disablePlayerIn for the length of the death animation.
    /// </summary>
    public void killPlayer(IObject killer) {

			playSound(audioSound.playerDeath);
        shakeCamera();

        if (trailParticle != null)
            trailParticle.Stop();

        if (hook != null) {
            unHook();
        }


        Debug.Log("[Player]Kill PLayer:" + OnDead);
        // Comes after unHook, which plays the fly animation, so death is the animation that stays.
        PlayBoneAnimation(PLAYER_ANIMATION_DEATH);
        boneAnimation.wrapMode = WrapMode.Once;

        if (OnDead != null) {
            OnDead(this, killer);
        }

        // Started by name so reset's StopCoroutine("disablePlayerIn") can cancel it.
        StartCoroutine("disablePlayerIn", boneAnimation[PLAYER_ANIMATION_DEATH].length);

        // Has to follow unHook, which sets isKinematic back to false.
        myRigidBody.isKinematic = true;

			Instantiate(effectDeathPrefab , getPosition(defaultZ + 0.3f),Quaternion.identity);

    }

    /// <summary>
    /// Hides the renderer, then waits the death animation's length plus timeWaitMoreForDeath. It
    /// then raises OnRemoved, deactivates the object, makes the renderer visible again and restarts
    /// the level with overideStartLevel set to false.
    /// </summary>
    IEnumerator disablePlayerIn(float time) {

        renderer.enabled = false;

        Debug.Log("[Player]Disable for :" + time);
        yield return new WaitForSeconds(time);

        yield return new WaitForSeconds(timeWaitMoreForDeath);

        Debug.Log("[Player]Disable ...");
        destroyPlayer();
        Debug.Log("[Player]Done");
        renderer.enabled = true;
        Level.getInstance().restart(overideStartLevel: false);
    }

    /// <summary>
    /// Does not destroy anything: it raises OnRemoved and deactivates the object, and reset's
    /// SetActive(true) brings it back.
    /// </summary>
    public void destroyPlayer() {

        Debug.Log("[Player]DestroyPlayer:" + (OnRemoved != null));
        
        if (OnRemoved != null) {
            OnRemoved(this);
        }

        gameObject.SetActive(false);
    }


    /// <summary>
    /// Plays nothing if there is no AudioSource or the clip is null.
    /// </summary>
    public void playSound(AudioClip clip) {
        if (audio != null && clip != null) {
				
            audio.PlayOneShot(clip);
        }
    }

    public delegate void OnCollectDelegate( Player p, Gem gems);

    /// <summary>
    /// Private; subscribers go through addListenerGem and removeListenerGem.
    /// </summary>
    private event OnCollectDelegate OnCollectGems;

    /// <summary>
    /// Plays the red or normal gem sound and swallows any exception from it. It flags a combo on
    /// the level for Combo gems and notifies listeners before asking the level to remove the gem.
    /// </summary>
    public void collect(Gem gems) {

			try{
				playSound(gems.isRed ? audioSound.redGemCollected: audioSound.gemCollected);
			} catch(Exception e) {}

			Level level = Level.getInstance();

			if(gems is Combo)
				level.setGemsCombo(true);
			
			if (OnCollectGems != null) {
				OnCollectGems(this, gems);
			}
			
			level.remove(gems);

    }

    public void addListenerGem(OnCollectDelegate delegateGem) {
        OnCollectGems += delegateGem;
    }

    public void removeListenerGem(OnCollectDelegate delegateGem) {
        OnCollectGems -= delegateGem;
    }

    /// <summary>
    /// Terrain contact starts dust at the saved rate and switches to the slide animation, but only
    /// when the player is flying, so other animations are not overridden.
    /// </summary>
    public void OnCollisionEnter(Collision collision) {
		
		Debug.Log("player collide:" + collision.collider.name);
		
        if (collision.collider.tag.Equals("Terrain")) {

            Debug.Log("player collide HIT TERRAIN:" + collision.collider.name);

				if(dust != null) {
					dust.Play();
					dust.emissionRate = dustRate;
				}
				
				if(current_animation == PLAYER_ANIMATION_FLY)
            	CrossFadeBoneAnimation(PLAYER_ANIMATION_SLIDE, 0.2f);

        }


    }

    /// <summary>
    /// Leaving terrain zeroes the dust emission and goes back from slide to fly, mirroring
    /// OnCollisionEnter.
    /// </summary>
    private void OnCollisionExit(Collision collision) {

        if (collision.collider.tag.Equals("Terrain")) {

				if(dust != null)
            		dust.emissionRate = 0;

            Debug.Log("player Leave HIT TERRAIN:" + collision.collider.name);
            if (current_animation == PLAYER_ANIMATION_SLIDE)
                CrossFadeBoneAnimation(PLAYER_ANIMATION_FLY, 0.2f);


        }


    }

    /// <summary>
    /// While hooked, the player is a trigger, so touching something reverses the orbit direction.
    /// Passable takeables and hooks do not reverse it. Blocks, takeables the player cannot pass
    /// through and every other collider do.
    /// </summary>
    public void OnTriggerEnter(Collider other) {

        Debug.Log("player collide:" + other.collider.name);

        IObject iobject = other.gameObject.GetComponent<IObject>();

        bool ok = true;
        if (other.gameObject.GetComponent<global::Block>()) {
            ok = true;
        } else if (iobject != null && iobject is ITakeable) {
            ok = !(iobject as ITakeable).playerCanGoThrow();
            Debug.Log("ok:?" + ok);
        } else if (iobject is Hook) {
            ok = false;
        }
        
        Debug.Log("Player enter with : " + other.name + "   ok:" + ok);

        if (hook != null && ok)
            isClockWise = !isClockWise;

    }

    /// <summary>
    /// Waits one frame, then sets the trail's time if the trail still exists.
    /// </summary>
    private IEnumerator resetTrailTime(TrailRenderer currentTrailRenderer, float trailTime) {
        yield return null;
        if (currentTrailRenderer != null) {
            currentTrailRenderer.time = trailTime;
        }
    }

    /// <summary>
    /// Cross-fades and records the animation in current_animation, which the collision handlers
    /// check.
    /// </summary>
    private void CrossFadeBoneAnimation(int playerAnimationID, float time = 0.2f) {

        current_animation = playerAnimationID;
        boneAnimation.CrossFade(playerAnimationID, time);

    }

    /// <summary>
    /// Looks up the bone animation component if it has not been cached yet, then records and plays
    /// the animation.
    /// </summary>
    public void PlayBoneAnimation(int playerAnimationID) {
		if(boneAnimation == null)
			boneAnimation = GetComponent<SmoothMoves.BoneAnimation>();
			
			current_animation = playerAnimationID;
        boneAnimation.Play(playerAnimationID);
    }

    internal void takeKey() {
        playSound(audioSound.keyCollected);
    }

    /// <summary>
    /// Freezes the player: input and Update logic stop, physics stops and the trail stops; unwait
    /// reverses this.
    /// </summary>
    internal void wait() {
        playerIsActive = false;
        myRigidBody.isKinematic = true;

			Debug.LogError("WAIT");
        if (trailParticle != null)
            trailParticle.Stop();

			Debug.LogError("WAIT2");
    }

    /// <summary>
    /// Also makes the renderer visible, which the death sequence hides.
    /// </summary>
    internal void unwait() {

			Debug.Log("name player:" + name);

        playerIsActive = true;
        myRigidBody.isKinematic = false;
        myRigidBody.WakeUp();
			
        if (trailParticle != null)
            trailParticle.Play();
		renderer.enabled = true;
    }

    internal void bump() {
        PlayBoneAnimation(PLAYER_ANIMATION_FLY);
    }


    /// <summary>
    /// Shakes the main camera by 0.17 on x and y for half a second.
    /// </summary>
    private void shakeCamera() {

        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("time", 0.5f, "amount", new Vector3(0.17f, 0.17f, 0)));
    }
}
