/*
 * Defines the achievement records kept in a ScriptableObject asset, in two lists: one kind checks
 * a player-wide count and the other checks whether a given level is finished or unlocked. Each
 * record stores two flags in StoredInformation under its id: "ach_" once it is earned and
 * "achGoogled_" once Google Play has confirmed it. CheckAchievements re-checks every record in
 * both lists, and each record that meets its condition raises OnAchievements. Whoever subscribed
 * to that event handles the reporting, and the caller marks the record as sent after Google Play
 * confirms it.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.LevelSaving;

public class AchievementsData : ScriptableObject {

	public List<AchievementLevelUnlocked> achievementsLevels;
	public List<AchievementNumber> achievementsNumber;

	[System.Serializable]
	public class Achievement
	{
		/// <summary>
		/// Subscribers get the record that has just met its condition, so they can read its
		/// achievement_id.
		/// </summary>
		public delegate void OnAchievementsEvent(Achievement achievement);
		public event OnAchievementsEvent OnAchievements;
		protected bool sendedToGoogle;

		/// <summary>
		/// Checks the flag in memory first and falls back to the stored key, so the confirmation
		/// survives a restart even though the field does not.
		/// </summary>
		public bool isSendedToGoogle()
		{
			if(sendedToGoogle)
			{
				return true;
			}

			return StoredInformation.GetBool("achGoogled_"+achievement_id);
		}

		public void setSendedToGoogle()
		{
			sendedToGoogle = true;
			StoredInformation.SetBool("achGoogled_"+achievement_id,true);
		}

		public string achievement_name;
		public string achievement_id;

		/// <summary>
		/// The base record has no condition and never counts as earned; the subclasses override
		/// this.
		/// </summary>
		public virtual bool updateAchievements()
		{
			return false;
		}

		protected bool hasAchievement()
		{
			return StoredInformation.GetBool("ach_"+achievement_id);
		}

		/// <summary>
		/// Raises the event before the local flag is written, so subscribers run on every pass in
		/// which the condition still holds.
		/// </summary>
		protected void gotAcheviement()
		{
			OnAchievements(this);

			StoredInformation.SetBool("ach_"+achievement_id,true);
		}

	}

	public enum AchievementNumber_Type
	{
		RED_GEM,
		GEM,
		MEDAL_TIME,
		GEM_TROPHY
	}
	[System.Serializable]
	public class AchievementNumber : Achievement
	{
		/// <summary>
		/// Threshold to reach; the condition compares with &gt;=, so a value of 10 is met at
		/// exactly 10.
		/// </summary>
		public int value;

		public AchievementNumber_Type type;

		public override bool updateAchievements ()
		{
			// Skips the check only when the achievement is both earned and confirmed by Google
			// Play. An earned but unconfirmed one is re-checked and re-raised, so it is reported
			// again on each pass.
			if(hasAchievement() && isSendedToGoogle())
			{
				return true;
			}


			if(type.Equals(AchievementNumber_Type.GEM))
			{
				if(PlayerInformation.Instance().getNumberGems() >= value)
				{
					gotAcheviement();
					return true;
				}
				
				return false;
			}
			else if(type.Equals(AchievementNumber_Type.RED_GEM))
			{
				if(PlayerInformation.Instance().nbGemsRed >= value)
				{
					gotAcheviement();
					return true;
				}
				
				return false;
			}
			else if(type.Equals (AchievementNumber_Type.MEDAL_TIME))
			{
				if(PlayerInformation.Instance().getNumberMedalTime() >= value)
				{
					gotAcheviement();
					return true;
				}

				return false;
			}
			else if(type.Equals (AchievementNumber_Type.GEM_TROPHY))
			{
				if(PlayerInformation.Instance().getNumberGemTrophy () >= value)
				{
					gotAcheviement();
					return true;
				}
			

				return false;
			}
			// An enum value without a branch here never counts as earned.
			return false;

		}
	}

	[System.Serializable]
	public class AchievementLevelUnlocked : Achievement
	{

		public int idLevel;
		public enum AchievementLevelCondition
		{
			FINISH,UNLOCK
		}
		public AchievementLevelCondition condition;
		public override bool updateAchievements()
		{
			
			if(hasAchievement() && isSendedToGoogle())
			{
				return true;
			}

			// FINISH reads the level's finished flag and UNLOCK reads its unlocked flag, from the
			// player data that GameData holds for idLevel.
			bool achievement = condition.Equals(AchievementLevelCondition.FINISH) ? GameData.Instance.getLevelInfo(idLevel).getDataPlayer().finished : GameData.Instance.getLevelInfo(idLevel).getDataPlayer().unlocked;

			if(achievement)
			{
				gotAcheviement();
			}

			return achievement;
		}
	}

	/// <summary>
	/// Searches the level list first, so if both lists hold the same id the level record wins;
	/// returns null when neither list holds the id.
	/// </summary>
	public Achievement getAchievements(string achievementId)
	{
		Achievement achievement =  achievementsLevels.Find(i => i.achievement_id == achievementId);

		if(achievement != null)
		{
			return achievement;
		}
		else{
			return achievementsNumber.Find(i=> i.achievement_id == achievementId);
		}
	}
	public void CheckAchievements()
	{
		foreach(Achievement achievement in achievementsLevels)
		{
			achievement.updateAchievements();
		}

		foreach(Achievement achievement in achievementsNumber)
		{
			achievement.updateAchievements();
		}
	}
	private void AchievementObtained(Achievement achievement)
	{
		
		SA_Singleton<GooglePlayManager>.instance.reportAchievementById( achievement.achievement_id);
	}
	

	
}
