/*
 * A boss eye that the player can hit. It has three states, open, closed and dead, and each state
 * shows its own sprite. While open, its pupil tracks the player. A hit on an open eye costs one
 * health and raises OnTakeDamage, and a hit in any state except dead bounces the player away. A
 * dead eye kills the player on contact. Reset restores the open state, full health and the start
 * position, which Awake records.
 */
using UnityEngine;

public class WeakSpot : ITakeable {
	public enum StateEye
	{
		OPEN,CLOSE,DEAD
	}

	public static string spriteEyeOpen = "boss_openeye";
	public static string spriteEyeClose = "boss_closedeye";
	public static string spriteEyeDead = "boss_brokeneye";

	public StateEye state;
	public tk2dSprite sprite;
	public Vector3 defaultPosition;
	public int defaultHeath = 2;
	public int health = 2;

	public delegate void OnTakeDamageEvent(WeakSpot spot,Player player);
	public event OnTakeDamageEvent OnTakeDamage;

	public Transform pupil;
	public Transform positionPupilStart;
	public float pupilRadius = 1.0f;

	public GameObject effectHitByPlayer;

	[System.Serializable]
	public class ShootBackInfo
	{
		public Transform shootBackTo;
		public float bumperForce;

		public Vector2 vectorForce;
	}

	public ShootBackInfo shootBackInfo;

	public void Awake()
	{
		base.Awake();

		sprite = GetComponent<tk2dSprite>();

		health = defaultHeath;

		defaultPosition = myTransform.position;
	}
	public void Reset()
	{
		OpenEye();
		health = defaultHeath;

		myTransform.position = defaultPosition;
	}

	public void OpenEye()
	{
		state = StateEye.OPEN;
		sprite.SetSprite(spriteEyeOpen);

		if(pupil != null)
		{
			pupil.gameObject.SetActive(true);
		}
	}

	public void CloseEye()
	{
		state = StateEye.CLOSE;
		sprite.SetSprite(spriteEyeClose);

		if(pupil != null)
		{
			pupil.gameObject.SetActive(false);
		}
	}

	public void DeadEye()
	{
		state = StateEye.DEAD;
		sprite.SetSprite(spriteEyeDead);

		if(pupil != null)
		{
			pupil.gameObject.SetActive(false);
		} 
	}

	public void Update()
	{
		// The pupil is moved only while the eye is open; the close and dead states hide it.
		if(pupil && Player.instance != null && state.Equals(StateEye.OPEN))
		{
			Vector2 eyes = Player.instance.getPosition() - positionPupilStart.position.toVector2();

			if(eyes.magnitude > pupilRadius)
			{
				// Caps the offset at pupilRadius: an offset of (3,4) with a radius of 1 becomes
				// (0.6,0.8).
				eyes = eyes.normalized * pupilRadius;
			}

			Debug.DrawRay(positionPupilStart.position,eyes);

			pupil.transform.localPosition = positionPupilStart.transform.localPosition + eyes.toVector3(0);
		}
	}
	public void ShootBack(Player player)
	{
		player.myRigidBody.velocity = shootBackInfo.vectorForce * shootBackInfo.bumperForce;
		// Places the player six times vectorForce away from the eye, so the bounce does not start
		// inside it.
		player.setPosition(getPosition() + new Vector2(shootBackInfo.vectorForce.x,shootBackInfo.vectorForce.y) * 6);
		player.bump();
	}

	public override void executeOn (Player target)
	{
		if(state.Equals(StateEye.DEAD))
		{
			target.killPlayer(this);
		}
		else
		{
			// A closed eye does not take damage but still bounces the player.
			if(state.Equals(StateEye.OPEN))
			{
				takeDamage(target);
			}

			ShootBack(target);
		}
	}

	public void takeDamage(Player player)
	{
		if(OnTakeDamage != null)
		{
			// The event is raised before health drops, so handlers see the health from before the
			// hit.
			OnTakeDamage.Invoke(this,player);
		}

		health--;

		// With the default health of 2, the first hit closes the eye and the second kills it.
		// Reopening the eye between hits is left to the event's handlers or other callers.
		if(health > 0)	
		{
			CloseEye();
		}
		else
		{
			DeadEye();
		}


		iTween.ShakePosition(this.gameObject,iTween.Hash("amount",new Vector3(0.5f,0.5f),"time",1.0f));

		Instantiate(effectHitByPlayer,player.getPosition().toVector3(0),Quaternion.identity);

	}

}
