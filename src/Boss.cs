/*
 * Runs the boss fight. Hits on the left or right weak spot cost health and make both arms recoil
 * before they resume attacking. The boss registers with the level for resets and starts its arms
 * two seconds after the level moves from cinematic to start. At zero health it stops the arms and
 * sets off a chain of explosions, then wins the level.
 */
using UnityEngine;
using Assets.Script;
using System.Collections;

public class Boss : IObject,IReset{
	//bras
	public BossArm armLeft;
	public BossArm armRight;


	//weakSpot
	public int health;
	protected int health_start;
	protected Vector3 startPosition;
	

	public WeakSpot weakSpot_bottom;
	public WeakSpot weakSpot_left;
	public WeakSpot weakSpot_right;

	//prefab
	public GameObject prefabExplosion;

	/// <summary>
	/// Must run before startBoss, which restores health from the value cached here.
	/// </summary>
	public void init(){
		startPosition = transform.position;
		health_start = health;
		weakSpot_left.OnTakeDamage += takeDamage;
		weakSpot_right.OnTakeDamage += takeDamage;
	}
	
	void armChanged(BossArm arm,BossArm.StateArm newState,BossArm.StateArm oldState){
		if(armLeft.stateArm.Equals(armRight.stateArm)){
			changeState(newState,oldState);
		}
	}

	public void  changeState(BossArm.StateArm newState,BossArm.StateArm oldState){

	}

	public void OnDestroy(){
		try{
			weakSpot_right.OnTakeDamage -= takeDamage;
			weakSpot_left.OnTakeDamage -= takeDamage;
		}catch(System.Exception e){
			Debug.LogError("[Boss]error destroy:"+e);
		}
		
	}


	/// <summary>
	/// Each hit on a living boss costs one health, and hitting one eye reopens the other if it is closed.
	/// </summary>
	public void takeDamage(WeakSpot spot,Player player){
		if(health <= 0){
			return;
		}
		health--;

		//allumer l'autre spot
		if(spot.Equals(weakSpot_left) && weakSpot_right.state.Equals(WeakSpot.StateEye.CLOSE)){
			weakSpot_right.OpenEye();
		}
		
		if(spot.Equals(weakSpot_right) && weakSpot_left.state.Equals(WeakSpot.StateEye.CLOSE)){
			weakSpot_left.OpenEye();
		}

		//dead
		checkAlive();


		if(health > 0){
			armLeft.TakeDamage();
			armRight.TakeDamage();
		}
	}

	void checkAlive(){
		if(health <= 0){
			kill();
		}
	}

	/// <summary>
	/// Spawns 10 explosions at random points within radius 5 of the boss, 0.1 to 0.3 s apart, so
	/// the win comes roughly 1 to 3 s after death.
	/// </summary>
	public IEnumerator ExplodeRoutine(){
		Vector3 positionBoss = getPosition().toVector3(defaultZ-0.2f);
		int nbExplosion = 10;
		float radiusExplosion = 5;
		for(int i = 0 ; i < nbExplosion ; i++){
			Vector3 positionExplosion = Random.insideUnitCircle.toVector3(0) * radiusExplosion + positionBoss;
			Instantiate(prefabExplosion,positionExplosion,Quaternion.identity);
			yield return new WaitForSeconds(Random.Range(0.1f,0.3f));
		}

		Level.getInstance().WinLevel();
	}

	public void kill(){
		// Cancels a pending startBossRoutine so the arms are not told to attack after death.
		StopAllCoroutines();
		Player.instance.wait();
		StartCoroutine("ExplodeRoutine");
		armLeft.Stop();
		armRight.Stop();

	}
	
	/* reset
	 * */
	public void reset(){
		gameObject.SetActive(true);
		StopCoroutine("ExplodeRoutine");
		armLeft.reset();
		armRight.reset();
		weakSpot_left.Reset();
		weakSpot_right.Reset();
		if(weakSpot_bottom){
			weakSpot_bottom.Reset();
		}

	}

	void Start () {
		Level.getInstance().toReset.Add(this);
		Level.getInstance().OnStateChanged += levelStateChanged;
		init();
	}

	void levelStateChanged(Level level,Level.LevelState newState,Level.LevelState oldState){
		// Only the CINEMATIC to START transition starts the fight; other state changes are
		// ignored.
		if(newState.Equals(Level.LevelState.START) && oldState.Equals(Level.LevelState.CINEMATIC)){
			startBoss();
		}
	}

	public void startBoss(){
		health = health_start;
		StartCoroutine(startBossRoutine());
	}

	public IEnumerator startBossRoutine(){
		yield return new WaitForSeconds(2);
		armLeft.Attack();
		armRight.Attack();
	}
}
