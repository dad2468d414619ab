/*
 * Launches the player along the bumper's facing direction on contact. Start computes a unit vector
 * from the z rotation. bumpPlayer sets the player's rigidbody velocity to that vector times
 * bumperForce and moves the player 3 units out along it. It then plays the animation once, places
 * an effect 2 units out and plays the clip when an AudioSource exists. The nested creator saves
 * and restores only bumperForce.
 */
using UnityEngine;
using Assets.Script.LevelSaving;
using System;

    public class Bumper : IObject , ISaveable
    {
        public bool defaultValue = true;
        public Vector3 vectorForce;
        public bool updateVectorForceInGame;

        public ParticleSystem effect;

        public float bumperForce;

        public override bool needSaving()
        {
            return true;
        }

        // Use this for initialization
        public void Start()
        {
            // The direction is computed once here, so rotating the bumper later does not change
            // the push.
            vectorForce = getForceVector();
        }

        public void OnTriggerEnter(Collider other)
        {
            Player player = other.gameObject.GetComponent<Player>();
            if (player != null)
            {
                bumpPlayer(player);
            }
        }

        private void OnCollisionEnter(Collision other)
        {
            Player player = other.gameObject.GetComponent<Player>();
            if (player != null)
            {
                bumpPlayer(player);
            }
        }

        public void bumpPlayer(Player player)
        {
            if (player != null)
            {

                player.myRigidBody.velocity = vectorForce * bumperForce;
                // The player is moved to a point 3 units from the bumper's centre along the push
                // direction, keeping only x and y.
                player.setPosition(this.getPosition() + (new Vector2(vectorForce.x, vectorForce.y) * 3));
                player.bump();
                animation.Play();
                animation.wrapMode = WrapMode.Once;
                displayEffect();
                if (audio != null)
                    audio.PlayOneShot(audio.clip);
            }
        }

        public void displayEffect()
        {
            Vector3 effectPos = getPosition() + (new Vector2(vectorForce.x, vectorForce.y) * 2);
            effectPos.z = transform.position.z - 0.3f;
            Instantiate(effect, effectPos, Quaternion.identity);
        }

        public Vector3 getForceVector()
        {
            // This rotates local up by the z angle: 0° gives (0,1) and 90° gives (-1,0).
            return new Vector3(-Mathf.Sin(myTransform.eulerAngles.z * Mathf.Deg2Rad), Mathf.Cos(myTransform.eulerAngles.z * Mathf.Deg2Rad), 0);
        }
        public Vector3 getForceVectorEditor()
        {
            
            // Uses transform directly, so it works in the editor before Awake sets myTransform.
            float eulerAngleInRad = transform.eulerAngles.z * Mathf.Deg2Rad;
            return new Vector3(-Mathf.Sin(eulerAngleInRad), Mathf.Cos(eulerAngleInRad), 0);
        }

        public ICreateComponent getCreator()
        {
            return new CreateComponentBumper(this);
        }

        [Serializable]
        public class CreateComponentBumper : ICreateComponent
        {
            public float force;

            public CreateComponentBumper(Bumper bumper)
            {
                // Only the force is stored; on rebuild the direction comes from the object's
                // rotation.
                this.force = bumper.bumperForce;
            }

            public override void addOrModifyComponent(GameObject gameobject)
            {
                Bumper bumper = gameobject.GetComponent<Bumper>();
                if (bumper == null)
                {
                    bumper = gameobject.AddComponent<Bumper>();
                }
                bumper.bumperForce = force;
            }
        }
    }
