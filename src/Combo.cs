/*
 * A Gem variant that hands itself to the player before Gem's own collection and ignores combo
 * display requests.
 */
using Assets.Script;
using UnityEngine;

public class Combo:Gem 
{
	public override void executeOn(Player target) {
		
		target.collect(this);
		base.executeOn(target);
	}

    public override void setDisplayCombo(bool isCombo)
    {
    }
}
