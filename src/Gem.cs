/*
 * Collectible that hands itself to the player, is hidden by ITakeable's executeOn and then spawns
 * a particle effect. Awake overrides defaultZ to 0 after the base has stored the transform's z, so
 * effects appear at z 0. setCombo records combo state in isRed, and reset reactivates the object.
 */
using Assets.Script;
using UnityEngine;

    public class Gem : ITakeable, IReset
    {
        public bool isRed = false ;
        public int id;
        public ParticleSystem effectPrefab;
        public override void Awake()
        {
            base.Awake();
            defaultZ = 0;
        }

        public override void executeOn(Player target)
        {
            target.collect(this);
            base.executeOn(target);
            // This runs after the object has been deactivated. The cached transform still gives
            // its position.
            Instantiate(effectPrefab, getPosition(defaultZ), Quaternion.identity);
            

        }

		public void setCombo(bool isCombo){
			isRed = isCombo;
		}

        public virtual void setDisplayCombo(bool isCombo)
        {
        }

        public void reset()
        {
            gameObject.SetActive(true);
        }
    }
