/*
 * Toggles a linked HookActivate when the player touches it. executeOn is reached through
 * ITakeable's contact handlers and does not call the base, so the button stays in place and can be
 * pressed again.
 */
using UnityEngine;

using SmoothMoves;
using Assets.Script.Item;


    public class ButtonPlayer : ITakeable, ITrigger
    {
		public HookActivate activeable;

        public override void executeOn(Player target)
        {
			activate(true);
		}

        public void setActiveable(HookActivate activeable)
        {
			this.activeable = activeable;
		}
		public void activate(bool activate){
            Debug.Log("Activate:" + activeable + "<" + activeable.hookActivated);
            if (! activeable.isActivated ()) {
				activeable.activate (this);
			}
            else
            {
				activeable.deactivate (this);
			}
		}
       
    }
