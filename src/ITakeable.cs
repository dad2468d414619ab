/*
 * Base for items the player picks up on contact. Both trigger entry and collision entry look for a
 * Player on the other object and call executeOn. By default executeOn deactivates the item, and
 * overrides that call base are removed the same way.
 */
using Assets.Script;
using UnityEngine;

    public class ITakeable : IObject
    {

        public bool playerCanGoThrowItem = false;

        public void OnTriggerEnter(Collider other)
        {

            if (other.gameObject.GetComponent<Player>() != null)
            {
                executeOn(other.gameObject.GetComponent<Player>());
            }
        }

        private void OnCollisionEnter(Collision other)
        {
            if (other.gameObject.GetComponent<Player>() != null)
            {
                executeOn(other.gameObject.GetComponent<Player>());
            }
        }

        public virtual void executeOn(Player target)
        {
            Debug.Log("executeOn");
            remove();
        }

        public virtual void remove()
        {
            gameObject.SetActive(false);
        }

        internal bool playerCanGoThrow()
        {
            return playerCanGoThrowItem;
        }
    }
