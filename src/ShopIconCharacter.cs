/*
 * Shows one clickable character icon in the shop. setData binds a CharacterInformation, subscribes
 * to the item's click, and calls updateData. updateData picks the lock overlay sprite and shows an
 * exclamation mark the first time the character is unlocked or can be unlocked. A click removes
 * the mark, shakes the icon if the character is locked, and then raises OnSelected for the shop to
 * handle.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Shop;
using Assets.Script.LevelSaving;
public class ShopIconCharacter : MonoBehaviour {
	
	public delegate void OnSelectedEvent(ShopIconCharacter iconCharacter);
	public event OnSelectedEvent OnSelected;
	
	
	public tk2dSprite prefabIcon;
	
	public bool selected;

    protected Vector3 defaultScale;

    public CharacterInformation chara;

    /// <summary>
    /// Holds the mark created by setExclamation; null means no mark is showing.
    /// </summary>
    public GameObject exclamation { get; set; }

    public GameObject prefab_exclamationMark;

    public static string LOCK_FACEBOOK = "CS_trial_lock_facebook";
    public static string LOCK_GEM = "CS_trial_lock_gem";
    public static string LOCK_GEM_PREVIEW = "CS_storelock";
    public static string LOCK_PLAYER_PAY_PREVIEW = "CS_buylock";
    public static string LOCK_PAID = "CS_trial_lock";
    public static string LOCK_PAID_GEM = "CS_paid_lock_gem";

	/// <summary>
	/// chara is assigned before updateData because updateData reads it throughout.
	/// </summary>
	public void setData(CharacterInformation chara , bool playerHasPaidTheGame)
	{
        
        GetComponent<tk2dSprite>().SetSprite(chara.idTexture);

        defaultScale = transform.localScale;

	    
        
        this.chara = chara;
		updateData(playerHasPaidTheGame);
		GetComponent<tk2dUIItem>().OnClick+=iconClicked;
		
	}

    /// <summary>
    /// Shrinks the mark's first child to zero over 0.7s. It waits 1s so the bounce can finish
    /// before the object is destroyed.
    /// </summary>
    public IEnumerator removeExclamation(GameObject exclamation)
    {
        iTween.ScaleTo(exclamation.transform.GetChild(0).gameObject,
                    iTween.Hash("scale", new Vector3(0, 0, 0),
                    "time", 0.7f,
                    "easetype", iTween.EaseType.easeOutBounce));

        yield return new WaitForSeconds(1.0f);

        Destroy(exclamation);
    }
	void iconClicked()
	{
        if (exclamation != null)
        {
            StartCoroutine(removeExclamation(exclamation));
            // Cleared at once so a second click cannot start another removal of the same object.
            exclamation = null;
        }


        if (! chara.getUnlocked())
		{
		    iTween.ShakeScale(gameObject,
              iTween.Hash("time", 0.3f,
                            "amount", new Vector3(0.13f, 0.13f, 0)));
		}
		else
		{
			selected=true;
			
		}
		// Raised for locked and unlocked characters alike, so the listener can show details for
		// any character.
		if(OnSelected!=null)
			OnSelected(this);
		
	}
	
	public void OnDestroy()
	{
		GetComponent<tk2dUIItem>().OnClick-=iconClicked;
	}


    internal void updateData(bool playerHasPaidTheGame)
    {
        StoredInformation stored = new StoredInformation();
        Debug.Log("chara:" + chara.id + " " + chara.getUnlocked());
        if (!chara.getUnlocked())
        {
            prefabIcon.gameObject.SetActive(true);

            // Example with RedGem and needToPay set: numberToUnlock 0 gives LOCK_PAID, 5 for a
            // paying player gives LOCK_GEM, and 5 otherwise gives LOCK_PAID_GEM. Other unlock
            // ways, or needToPay false, keep the overlay's current sprite.
            if (chara.wayToUnlock.Equals(WayToUnlock.Facebook))
            {
                prefabIcon.SetSprite(LOCK_FACEBOOK);
            }
            else if (chara.wayToUnlock.Equals(WayToUnlock.RedGem))
            {
                bool isFreeCharacter = chara.numberToUnlock == 0;
                if (chara.needToPay)
                {
                    if (isFreeCharacter)
                    {
                        prefabIcon.SetSprite(LOCK_PAID);
                    }
                    else if (playerHasPaidTheGame)
                    {
                        prefabIcon.SetSprite(LOCK_GEM);
                    }
                    else
                    {
                        prefabIcon.SetSprite(LOCK_PAID_GEM);
                    }
                }
            }
        }
        else
        {
            prefabIcon.gameObject.SetActive(false);
        }

        // The first-shown flag reads true until it is stored as false here, so the mark appears at
        // most once per character, even though updateData runs again on every shop refresh.
        if (chara.canUnlock(playerHasPaidTheGame) || chara.getUnlocked())
        {
            bool firstShown = stored.getBool(chara.getKeyFirstShown(), true, true);
            if (firstShown)
            {
                setExclamation();
                stored.setBool(chara.getKeyFirstShown(), false);
            }


        }



    }

    private void setExclamation()
    {
        
        Vector3 pos = gameObject.transform.position;
        pos.z =  -0.09f;


        
        
        // Stops a second mark from being created while one is still showing.
        if (exclamation != null)
        {
            return;
        }
        

        exclamation = Instantiate(prefab_exclamationMark, pos, Quaternion.identity) as GameObject;
    }
}
