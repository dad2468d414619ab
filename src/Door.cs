/*
 * Level exit that wins the level when the player touches it while open. open sets the flag, plays
 * the door animation once and spawns a particle effect. executeOn only checks the flag and never
 * hides the door. reset closes the door again, stops and rewinds both animations, and destroys the
 * last spawned effect.
 */
using System.Collections;

using Assets.Script;

using UnityEngine;

    public class Door : ITakeable, IReset
    {
        public ParticleSystem effectPrefab;
        public ParticleSystem currentEffect;
		public bool doorIsOpen;
		public bool hideFirst = true;
		public bool objectIsHidden = true;
		void IReset.reset()
        {
			doorIsOpen = false;
			Debug.LogError("RESET THE FUCKING DOOR");
			GetComponent<SmoothMoves.BoneAnimation>().animation.Stop ();
			GetComponent<SmoothMoves.BoneAnimation> ().animation.Rewind ();
			animation.Rewind ();
			animation.Stop();
			// The coroutine plays for one frame and then stops, so the rewound start pose is
			// applied rather than left frozen where Stop held it.
			StartCoroutine("rewind");
			if(currentEffect != null){
				Destroy(currentEffect.gameObject);
			}

		}

        public override void executeOn(Player target)
        {

            if (doorIsOpen)
            {
                target.winLevel();
            }
        }

		internal void open ()
        {
			doorIsOpen = true;
			animation.Play ();
			animation.wrapMode = WrapMode.Once;
			displayEffect ();
		}

        public bool isHidden()
        {
			return objectIsHidden;
		}

        public void displayEffect()
        {
            Vector3 effectPos = getPosition();
            // The particles are placed 0.3 toward negative z from the door rather than at the
            // door's own depth.
            effectPos.z = transform.position.z - 0.3f;
            currentEffect = (ParticleSystem)Instantiate(effectPrefab, effectPos, Quaternion.identity);
        }

        public IEnumerator rewind(){
		
			animation.Play();
			yield return new WaitForEndOfFrame ();
			animation.Stop ();
			
		}
    }
