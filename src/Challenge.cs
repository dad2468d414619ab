/*
 * Holds a playable level together with its Google Play challenge names, submits a time as a score
 * when connected, and is open while its level is not locked.
 */
using System;
using UnityEngine;
using Assets.Script.LevelSaving;
using Assets.Script.Utils;

[Serializable]
public class Challenge
{
	public LevelAll level;
	public string preview;
	public string google_challengeID;
	public string google_challengeName;
	
	public void submitGoogleTime(float time)
	{
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			// Converts seconds to whole milliseconds, truncating: 12.3456 s becomes 12345. The
			// score goes under google_challengeName, and nothing is sent while disconnected.
			SA_Singleton<GooglePlayManager>.instance.submitScore(google_challengeName, (int) (time * 1000));
		}
	}

	public bool isOpen()
	{
		return !level.levelDescription.isLocked();
	}
}
