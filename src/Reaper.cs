/*
 * An enemy that follows the player, kills on contact and returns to its start point when the level
 * resets. Start points MoverFollow at the level's player, records the start position and adds
 * itself to the level's reset list.
 */
using UnityEngine;
using Assets.Script;

public class Reaper : ITakeable, IReset {
	public Animator myAnimator;
	public Player player;

	public Vector3 startPosition;

	public float distanceSquaredAttackMode = 4;

	// Use this for initialization
	void Start () {
		this.mover = this.GetComponent<MoverFollow>();
		this.player = Level.getInstance().player;
		this.mover.toFollow = this.player;
		this.startPosition = this.myTransform.position;

		Level.getInstance().toReset.Add(this);
		Player.instance.timeWaitMoreForDeath = 1.5f;
	}
	public override void executeOn (Player target)
	{
			this.myAnimator.SetTrigger ("hitPlayer");
			target.killPlayer (this);
		// Following stops after the kill until reset turns it back on.
		this.mover.enabled = false;
	}

		public MoverFollow mover {
				get;
				set;
		}

		public void reset ()
		{
				try{
					this.mover.enabled = true;
					this.myTransform.position = this.startPosition;

					this.myAnimator.SetTrigger("reset");
				}catch(System.Exception e){
					Debug.LogError("Reaper reset pb:"+e);
				}
		}
}
