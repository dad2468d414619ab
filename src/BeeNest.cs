/*
 * Drives a group of bee objects that chase the player when the player comes close and fly back to
 * the nest once the player is far away. Each frame Update compares the squared player distance
 * with two squared radii to switch between ASSAULT and GO_HOME. On entering ASSAULT, beginAssault
 * tops up the bees list from the prefab and scatters the bees around the nest. updateBee then
 * moves each bee, and its index in the list picks its target.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BeeNest : IObject {
	public enum StateBeeNest{
		SLEEPING,
		ASSAULT,
		GO_HOME
	}
	public Player player;
	public int nbBee=3;
	public float radiusSquaredAssault;
	public float radiusSquaredLeaveAlone;
	public float speedBee = 1;
	public GameObject beePrefab;
	public List<GameObject> bees ;

	public StateBeeNest stateBeeNest;
	public float distanceDebug;


	// Use this for initialization

		public void Start ()
		{
				this.player = Player.instance;
		}

	
	// Update is called once per frame
	void Update () {

		// Player.instance may not exist yet at Start, so the lookup is retried each frame and the
		// update is skipped until a player is found.
		if(this.player==null){
			this.player = Player.instance;
		}
		if(this.player==null){
			return;
		}
			//get distance
			float squaredDistance = this.distanceSquared(this.player);


			if(squaredDistance>radiusSquaredLeaveAlone && this.stateBeeNest.Equals(StateBeeNest.ASSAULT)){
					this.stateBeeNest = StateBeeNest.GO_HOME;
			}

			// The check fires only on the change into ASSAULT, so the bees are spawned and
			// scattered once per attack, not every frame.
			if(squaredDistance<radiusSquaredAssault && !this.stateBeeNest.Equals(StateBeeNest.ASSAULT)){

					this.stateBeeNest = StateBeeNest.ASSAULT;
					this.beginAssault();
			}



			//update bees
			int indice = 0;



				foreach(GameObject go in this.bees ){
					this.updateBee(go,indice);
					indice++;
				}


	}

	private void updateBee (GameObject go, int indice)
	{
			if(this.stateBeeNest.Equals(StateBeeNest.ASSAULT)){
					
					Vector2 beePosition = this.getPosition (go);
					Vector2 offset;
					//L'ideal serait d'avoir une methode pour determiner un cone
					if(indice==0){
						offset = new Vector2(1,0);
					}else if(indice==1){
						offset = new Vector2(-1,-0.5f);
					}else if(indice==2){
						offset = new Vector2(-1,0.5f);
					}else{
						offset = new Vector2();
					}



					Vector2 playerPosition = this.player.getPosition();


					playerPosition+=offset;

					Vector2 direction = (playerPosition-beePosition).normalized;

					// Normalising and then scaling by deltaTime gives a steady speed of speedBee
					// units per second at any distance.
					direction*=Time.deltaTime*this.speedBee;

					go.transform.position += direction.toVector3(0.0f);


			}else if(stateBeeNest.Equals(StateBeeNest.GO_HOME)){

					Vector2 beePosition = this.getPosition (go);

					Vector2 homePosition = this.getPosition();

					Vector2 direction = (homePosition-beePosition).normalized;
					
					direction*=Time.deltaTime*this.speedBee;

					go.transform.position += direction.toVector3(0.0f);



			}
	}

	private Vector2 getPosition (GameObject go)
	{
		Vector3 position = go.transform.position;
			return new Vector2(position.x,position.y);
	}

	private void beginAssault ()
	{
			while(bees.Count<this.nbBee){
					GameObject go = (GameObject)Instantiate(this.beePrefab);
					bees.Add(go);
			}

		int indice = 0;

		
		foreach(GameObject go in this.bees ){
			go.SetActive(true);
			
			go.transform.position =setPositionFor(indice++,nbBee);
		}
	}

	private Vector3 setPositionFor (int indice, int count)
	{
		Vector2 nestPosition = getPosition();
		// Each bee is placed at a random point within ±1 unit of the nest on x and y, at z -0.1.
		return new Vector3(nestPosition.x+2.0f*(UnityEngine.Random.value -0.5f),nestPosition.y+2.0f*(UnityEngine.Random.value -0.5f),-0.1f);
	}
}
