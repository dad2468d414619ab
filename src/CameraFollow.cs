/*
 * Moves the camera smoothly toward the followed player, or toward the player's hook when one is
 * set. Each physics step it then clamps the camera, first to a zone around the player and then to
 * the level bounds. Start measures half the visible world size, and fixProblem widens the level
 * bounds so the camera always fits inside them. setLevel and setBackground are called from outside
 * to supply the bounds, the player and a background sprite sized to cover the view.
 */
using UnityEngine;
using Assets.Script.Utils;
using System;

public class CameraFollow : IObject {

	public Player follow;
	public Vector2 acceleration = Vector2.zero;

	public Vector2 cameraSizeHalf;
	public Rect limitLevel;
	public Rect limitPlayer;

	public float ratioZonePlayerSizeCamera = 0.6f;
	public float limitMax = 2.0f;
	public float accelerationMax;
	public float ratioSpeed = 1.0f;
	public float speedCamera = 1.0f;
	public Level level;

	public GameObject background = null;
	public void Start()
	{

		float zCam = Mathf.Abs(transform.position.z);

		Vector3 min = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, zCam));
		Vector3 max = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, zCam));


		// Half the visible width and height at the camera's own depth, found from the viewport
		// corners; the clamps below use these half sizes.
		cameraSizeHalf = new Vector2((Mathf.Abs(min.x -max.x)*0.5f),(Mathf.Abs(min.y -max.y)*0.5f));

		// With a ratio of 0.6 and a half-height of 5, the player zone is 3 units tall.
		limitPlayer.height = cameraSizeHalf.y * ratioZonePlayerSizeCamera;
		limitPlayer.width = cameraSizeHalf.x * ratioZonePlayerSizeCamera;

		fixProblem();

	}


	public void fixProblem()
	{
		// If the camera is wider than the level, the level is widened to the camera's width. For
		// example, a half-width of 8 against a width of 10 gives 16. Without this, the right-edge
		// and left-edge clamps could not both hold.
		if(cameraSizeHalf.x * 2 > limitLevel.width)
		{
			limitLevel.width = cameraSizeHalf.x*2;
		}
		
		if(cameraSizeHalf.y * 2 > limitLevel.height)
		{
			limitLevel.height = cameraSizeHalf.y*2;
		}
	}
	void FixedUpdate()
	{
		updateCamera();
	}
	public void updateCamera()
	{
		float s= speedCamera;

		// Picks up the level's player lazily, so the camera can exist before a level has been set.
		if(follow == null)
		{
			if(Level.getInstance() != null)
			{
				follow = Level.getInstance().player;
			}
		}

		if(follow == null)
		{
			return;
		}

		Vector2 targetPosition;

		if(follow.hook != null)
		{
			 // The follow is half as fast while hooked.
			 s*=0.5f;
			 targetPosition =follow.hook.getPosition();

		}
		else
		{
			targetPosition = follow.getPosition();
				//secondly we apply a tendence to the velocity of the player
			targetPosition += follow.myRigidBody.velocity.toVector2()*ratioSpeed;
		}
	

		Vector2 pos = getPosition();

		Vector2 dif = (targetPosition - pos);

		if(dif.magnitude > 0.1f)
		{
			// Closes a fraction of the gap each step: a gap of 4 at speed 1 and deltaTime 0.02
			// moves 0.08. Gaps of 0.1 or less are left alone to stop jitter.
			pos += dif * s * Time.deltaTime;
		}

	
		// The zone is centred on the player's real position, not on the lead target.
		limitPlayer.x = follow.getPosition().x-(limitPlayer.width*0.5f);
		limitPlayer.y = follow.getPosition().y-(limitPlayer.height*0.5f);
		//top
		if(pos.y + cameraSizeHalf.y < limitPlayer.yMin)
		{
			pos.y = limitPlayer.yMin - cameraSizeHalf.y;
		}
		//botton
		if(pos.y - cameraSizeHalf.y > limitPlayer.yMax)
		{
			pos.y =  limitPlayer.yMax + cameraSizeHalf.y;

		}
		//left
		if(pos.x + cameraSizeHalf.x < limitPlayer.xMax)
		{
			pos.x =  limitPlayer.xMax - cameraSizeHalf.x;
		}
		//right
		if(pos.x - cameraSizeHalf.x > limitPlayer.xMin)
		{
			pos.x = limitPlayer.xMin + cameraSizeHalf.x;
		}



		// The level clamp comes after the player-zone clamp, so the level bounds win when the two
		// disagree.
		if(pos.x + cameraSizeHalf.x > limitLevel.xMax)
		{
			pos.x = limitLevel.xMax - cameraSizeHalf.x;
		}
		else if(pos.x - cameraSizeHalf.x < limitLevel.x)
		{
			pos.x = limitLevel.x + cameraSizeHalf.x;

		}


		if(pos.y + cameraSizeHalf.y > limitLevel.yMax)
		{
			pos.y = limitLevel.yMax - cameraSizeHalf.y;
		}
		else if(pos.y - cameraSizeHalf.y < limitLevel.y)
		{
			pos.y = limitLevel.y + cameraSizeHalf.y;
		}



		myTransform.position = pos.toVector3(defaultZ);
	}

	internal void setLevel(Level level)
	{
		this.level = level;
		limitLevel = this.level.getLimitLevel();
		follow = level.player;
		fixProblem();
	}

	internal void setBackground(GameObject background)
	{
		if(this.background != null)
		{
			UnityEngine.Object.Destroy(this.background);
		}

		this.background = background;
		background.transform.parent = this.transform;

		// Z of 40 in local space places the background behind the scene.
		background.transform.localPosition = new Vector3(0.0f,0.0f,40.0f);

	
		try{
			tk2dSprite spriteBackground = background.GetComponent<tk2dSprite>();
			
			Bounds boundsBackground = spriteBackground.GetBounds();

			Camera cameraSelected = Camera.main;

			float zCam = Mathf.Abs(spriteBackground.gameObject.transform.position.z - cameraSelected.transform.position.z);

			Vector3 min = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, zCam));
			Vector3 botton = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, zCam));
			Vector3 left = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, zCam));

			float width = Mathf.Abs(botton.x - min.x);

			float height = Mathf.Abs(botton.y - left.y);


			// Takes the larger of the two ratios so the sprite covers the view on both axes. For a
			// view of 20×12 and a sprite of 10×10 the ratios are 2 and 1.2, so both become 2 and
			// the scale is 2.1 after the 0.1 margin.
			float percentHeight = height / boundsBackground.size.y;

			float percentWidth = width / boundsBackground.size.x;

			if(percentHeight > percentWidth)
			{
				percentWidth = percentHeight;
			}
			else
			{
				percentHeight = percentWidth;
			}
			
			this.background.transform.localScale = new Vector3(percentWidth+0.1f,percentHeight+0.1f,1.0f);
		}
		catch(Exception e)
		{
			Debug.LogError("fail to set background:"+e);
		}
	}

	public void setPositionCamera(Vector2 vector2)
	{
		// Snaps the camera to the position and then applies one update, so the clamps take effect
		// at once.
		this.myTransform.position = vector2.toVector3(defaultZ);

		updateCamera();
	}
}
