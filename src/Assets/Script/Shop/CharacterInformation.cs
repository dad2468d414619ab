/*
 * Holds one character's shop settings: how the character is unlocked, its unlock cost and its
 * preview material. canUnlock checks whether the player meets the unlock requirement right now.
 * getUnlocked and unlock read and write a flag in PlayerPrefs under a key built from id.
 * getTexturePreview loads the preview material from Resources on first use and keeps it cached.
 */
using System;
using UnityEngine;
using Assets.Script.LevelSaving;

namespace Assets.Script.Shop
{
	[Serializable]
	public class CharacterInformation : ScriptableObject
	{
		/// <summary>
		/// Both getKey and getKeyFirstShown are built from id, so two assets with the same id share
		/// their unlocked and first-shown state.
		/// </summary>
		public int id=-1;
		public string name="unnamed";
		
		public string idTexture = "CS_avatar_";
		
		public string pathMaterial="default";
		public string shopId;
		
		/// <summary>
		/// Filled the first time getTexturePreview runs; Unity does not serialize it with the
		/// asset.
		/// </summary>
		[NonSerialized]
		protected Material materialPreview;
		
		
		
		public WayToUnlock wayToUnlock=WayToUnlock.RedGem;
		public int numberToUnlock=1;
		
	
        public  bool needToPay = true;
        public float forceUnhook=0.5f;
		

		/// <summary>
		/// The payment check comes first, so a character with needToPay set fails for a non-paying
		/// player whatever its counters are. For example, RedGem with numberToUnlock 3 and 2 red
		/// gems left returns false. Any value the switch does not list falls through to false.
		/// </summary>
		public bool canUnlock(bool playerHasPaid)
		{
            if (needToPay && !playerHasPaid)
                return false;

            switch (wayToUnlock) {
				
				case WayToUnlock.AlwaysUnlock:
                return true;

				case WayToUnlock.BlueGem:
				return PlayerInformation.Instance().getNumberGems()>=numberToUnlock;
						
				case WayToUnlock.RedGem:
				return PlayerInformation.Instance().getNumberRedGemsLeft()>=numberToUnlock;
				
				case WayToUnlock.MedalTime:
				return PlayerInformation.Instance().getNumberMedalTime()>=numberToUnlock;
		
				case WayToUnlock.GemTrophy:
				return PlayerInformation.Instance().getNumberGemTrophy()>=numberToUnlock;
				
				case WayToUnlock.Facebook:
                    return HasShareOnFB();
			}
			return false;
		}

        public static bool HasShareOnFB()
        {
            return ShopManager.GetHaveShareFB();
        }
		
		//Unlocking
		public string getKey()
		{
			return  "character_information_"+id;
		}
		/// <summary>
		/// AlwaysUnlock skips storage. Otherwise a missing key means locked and any stored value
		/// other than zero means unlocked.
		/// </summary>
		public bool getUnlocked()
		{
			if(wayToUnlock.Equals(WayToUnlock.AlwaysUnlock))
				return true;
			string key=getKey();
			
			if(PlayerPrefs.HasKey(key))
				return PlayerPrefs.GetInt(key) !=0;
			
			return false;
		}
		public void unlock()
		{
			PlayerPrefs.SetInt(getKey(),1);
		}
		
		internal Material getTexturePreview() {
			// If the load returns null, the cache stays null and the next call tries again.
			// Exceptions are logged, and the method then returns null.
			if(materialPreview==null)
			{
				try
				{
                    Debug.Log("Loading:" + pathMaterial); 
				 	materialPreview=Resources.Load("Characters/"+pathMaterial,typeof(Material)) as Material;
                     		
                    Debug.Log("Loading materialPreview:" + (materialPreview!=null));

                    Debug.Log("Loading materialPreview:" + materialPreview);
				 }
                catch (Exception e)
                {
                    Debug.LogError("Get texture preview error:" + e);
				 }
			}
			return materialPreview;
		}

        internal string getKeyFirstShown()
        {
            return "character_information_firstShown_" + id;
        }
	}
}
