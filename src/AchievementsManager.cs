/*
 * Keeps one AchievementsManager that lasts across scenes and links the achievement asset to Google
 * Play. Awake subscribes to every achievement record and listens for "achievement_updated". It
 * connects when autoConnect is set. A newly met achievement is reported only while connected, and
 * a successful result marks that record as sent, which stops later CheckAchievements passes from
 * raising it.
 */
using UnityEngine;
using System.Xml.Serialization;
using Assets.Script.LevelSaving;
using Assets.Script.Utils;

public class AchievementsManager : MonoBehaviour {

	public AchievementsData achievementData;

	public bool autoConnect = true;

	public static AchievementsManager Instance;
	
	
	public void Awake()
	{
		if(Instance!=null)
		{
			// Destroys only this component on a duplicate, and returns before it subscribes, so
			// the records are not hooked twice.
			Destroy(this);
			return;
		}
		else
		{
			Instance = this;
		}

		initAchievements();
		DontDestroyOnLoad(gameObject);
		SA_Singleton<GooglePlayManager>.instance.addEventListener("achievement_updated", OnAchivmentUpdated);


		if(autoConnect)
		{
			if(GooglePlayConnection.state !=     GPConnectionState.STATE_CONNECTED)
				SA_Singleton<GooglePlayConnection>.instance.connect();
		}


	}

	private void OnAchivmentUpdated(UnionAssets.FLE.CEvent e) {
		
		GP_GamesResult result =  e.data as GP_GamesResult;

		if(result.isSuccess)
		{
			// Looks the record up by the id Google Play returns, across both lists of the asset.
			AchievementsData.Achievement achievement = achievementData.getAchievements(result.achievementId);

			achievement.setSendedToGoogle();
		}
		
	}

	public void CheckAchievements()
	{
		achievementData.CheckAchievements();
	}

	/// <summary>
	/// Must run before CheckAchievements so that met conditions reach AchievementObtained; Awake
	/// calls it first.
	/// </summary>
	public void initAchievements()
	{
		foreach(AchievementsData.Achievement achievement in achievementData.achievementsLevels)
		{
			achievement.OnAchievements += AchievementObtained;
		}


		foreach(AchievementsData.Achievement achievement in achievementData.achievementsNumber)
		{
			achievement.OnAchievements += AchievementObtained;
		}
	}

	public void AchievementObtained(AchievementsData.Achievement achievement)
	{
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			SA_Singleton<GooglePlayManager>.instance.reportAchievementById(achievement.achievement_id);
		}
	}

}
