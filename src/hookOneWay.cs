/*
 * A hook that sets the player's swing direction: after the base activation it copies clockwise
 * into Player.instance.isClockWise.
 */
using Assets.Script.Item;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class HookOneWay : Hook
{
	public bool clockwise;
	public override void activate()
    {
		base.activate();
		Player.instance.isClockWise = clockwise;
	}
	public override void deactivate()
    {
		StopCoroutine("updateTarget");
		base.deactivate();
	}
}
