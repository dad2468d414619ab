/*
 * Runs the character shop screen. Whether the game was bought and whether a Facebook share
 * happened are kept in static flags backed by StoredInformation, so other code can read them
 * without a shop instance. Start wires the buttons, lays out one icon per character in a grid,
 * selects the current character and sets up the pay button. Selecting an icon moves the highlight
 * and fills the lock reason, preview and description. Equipping stores the character id in
 * GameData.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Shop;
using Assets.Script.LevelSaving;


public class ShopManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. Buy and ShareFB refresh the screen only while it is
    /// set.
    /// </summary>
    public static ShopManager instance;
    /// <summary>
    /// In-memory flags: true skips the storage read, while false falls back to StoredInformation.
    /// </summary>
    protected static bool playerHasPaidTheGame;
    protected static bool HaveShareFB;

    public static readonly string gameShopID = "unlock_content";
    protected static readonly string keyBOOL = "shop_unlock_content";
    protected static readonly string keyFBShare = "shop_shareFB";

    private static string keyNumberUnlock = "key_numberUnlocked";
    
   

	//PAY
	[System.SerializableAttribute]
	public class PayStuff{
	
		public tk2dUIItem button_paying;
	
		protected ShopManager shopManager;
		/// <summary>
		/// Call once: it shows or hides the button and then subscribes clicked_BuyGame to it.
		/// </summary>
		public void init(bool playerPaid, ShopManager shopManager)
		{
            this.shopManager = shopManager;
			Update(playerPaid);
			button_paying.OnClick+=shopManager.clicked_BuyGame;
		}
		
		public void Update(bool playerPaid)
		{
			if(playerPaid)
			{
				hide();
			}
			else
			{
				show();
			}
		}
		
		public void hide()
		{
			button_paying.gameObject.SetActive(false);
		}
		
		public void show()
		{
			button_paying.gameObject.SetActive(true);
		}
		
		/// <summary>
		/// Shrinks the button to zero over 0.7s and waits the same time before deactivating it.
		/// hidePayStuff starts this as a coroutine.
		/// </summary>
		public IEnumerator buyRoutine()
		{
            float timeAnimation = 0.7f;
			iTween.ScaleTo(button_paying.gameObject,iTween.Hash("scale",default(Vector3),
			                                                    "time", timeAnimation,
			                                   "easetype",iTween.EaseType.easeOutCubic));
			yield return new WaitForSeconds(timeAnimation);
			hide();
		}
	}
	public PayStuff payStuff;
    public ShopIconCharacter currentIconCharacter;

    public static bool GetHaveShareFB()
    {
        if (HaveShareFB)
            return true;
        return StoredInformation.GetBool(keyFBShare, false,true);
    }
    /// <summary>
    /// Sets the static and stored flags first, so canUnlock for Facebook characters returns true on
    /// the refresh that follows.
    /// </summary>
    public static void ShareFB()
    {
        HaveShareFB = true;
        StoredInformation.SetBool(keyFBShare, true);
        if (instance != null)
        {
            instance.notifyBuy();
        }
    }
	/// <summary>
	/// Only the gameShopID SKU is acted on; any other SKU changes nothing.
	/// </summary>
	public static void Buy(string sKU)
    {
        if (sKU == gameShopID)
        {
            playerHasPaidTheGame = true;
            StoredInformation.SetBool(keyBOOL, true);
            if (instance != null)
            {
                instance.notifyBuy();
            }
        }

	}

    public static bool PlayerHasPaidTheGame()
    {
        if(playerHasPaidTheGame)
        {
            return true;
        }

        return StoredInformation.GetBool(keyBOOL, false,true);
    }
    //==========

    public void hidePayStuff()
    {
        StartCoroutine(payStuff.buyRoutine());
    }

    public void clicked_BuyGame()
    {

        // Only asks for the purchase; the paid flag changes only through Buy.
        BillingManager.purchase(gameShopID);
    }

    public void clicked_FacebookShare()
    {

        // The share flag is recorded before login and post are requested, so it does not depend on
        // how they turn out.
        ShareFB();
        SPFacebook.instance.Login();
        SPFacebook.instance.Post("",
            "https://www.facebook.com/ExampleStudio", 
            LocalizationManager.Get(R.facebook_name),
            LocalizationManager.Get(R.facebook_caption),
            LocalizationManager.Get(R.facebook_description),
            "http://studio.example/games/skyjumper/fb/skyjumper.jpg",
            "",
            "",
            "");
    }



    public void Awake()
    {

        instance = this;
    }

    public void notifyBuy()
    {
        
        updateShop();
    }

    /// <summary>
    /// currentChara is set by the last selection; a locked character leaves the equipped id and the
    /// tick unchanged.
    /// </summary>
    public void clicked_Equiped()
    {
        if (currentChara.getUnlocked())
        {
            GameData.Instance.idCurrentCharacter = currentChara.id;
            currentIconCharacter = currentCharaIcon;
            setTick(currentCharaIcon.gameObject);
        }
    }

    [System.SerializableAttribute]
    public class ButtonShop
    {
        public tk2dUIItem button_Equip;
        public tk2dTextMesh text_infoConnection;
        public tk2dTextMesh text_lockReason;
        public GameObject lockReason;
        
        public tk2dUIItem buttonFacebook;
        
        /// <summary>
        /// Pairs with destroy, which removes exactly these two handlers.
        /// </summary>
        public void init(ShopManager shop)
        {
            button_Equip.gameObject.SetActive(true);
            button_Equip.OnClick += shop.clicked_Equiped;
            buttonFacebook.OnClick += shop.clicked_FacebookShare;
        }
        public void destroy(ShopManager shop)
        {

            button_Equip.OnClick -= shop.clicked_Equiped;
            buttonFacebook.OnClick -= shop.clicked_FacebookShare;
        }
        public void update(bool unlock, CharacterInformation characterInformation)
        {
            Debug.LogError("[TODO]update");
        }
 
    }
	
    [System.SerializableAttribute]
	public class PlayerInformationText
    {
        public tk2dTextMesh text_numberRedGem;
		


        public void init()
        {
            // Concatenating with an empty string turns the count into text; Commit makes the text
            // mesh show the change.
            text_numberRedGem.text=string.Empty+PlayerInformation.Instance().getNumberRedGemsLeft();
            text_numberRedGem.Commit();
        }

    }
    public ButtonShop buttonShop;
    public tk2dUIItem button_quit;
	public PlayerInformationText playerInformation;
	

    #region PreviewCharacter

    [System.SerializableAttribute]
    public class Preview_Character
    {
        public tk2dTextMesh text_description;
        public tk2dTextMesh text_name;
        public GameObject iconCharacterCurrent;
        public GameObject prefabCharacterIcon;
    }

    public Preview_Character previewCharacter;
    #endregion
    //Character Shop
    public List<ShopIconCharacter> characterIcons=new List<ShopIconCharacter>();
    public GameObject iconCharacterSelected;
    public GameObject prefab_exclamationMark;

    public GameObject tick;

    public tk2dTextMesh informationConnection;

    [System.SerializableAttribute]
    public class ThresoldStar
    {
        [System.SerializableAttribute]
        public class StarLimit
        {
            public float valueJump;
            public tk2dSprite star;
        }
        public List<StarLimit> starsLimit;

        
        public void update(float currentJumpForce)
        {

            for(int i=0;i<starsLimit.Count;i++)
            {
                ThresoldStar.StarLimit limit=starsLimit[i];
                // A star is full when its threshold is at or below the force. With thresholds 0.3,
                // 0.6 and 0.9 and a force of 0.5, only the first star is full.
                limit.star.SetSprite( limit.valueJump>currentJumpForce ? "CS_star_empty" : "CS_star_full") ;
                


            }
        }
    }

    public ThresoldStar thresoldStar;

    public tk2dTextMesh description;
    public GameObject preview;
    public tk2dSprite preview_lock;
    public tk2dTextMesh preview_lock_text;

    public Material defaultMaterial { get; set; }
    protected SmoothMoves.BoneAnimation previewBoneAnimation;
    
    [System.SerializableAttribute]
    public class PositionIcon
    {
        public Vector2 startPosition;
        public Vector2 spaceBetween;
        public int nbIconByLine;
        public int nbIconByColumns;
        public float defaultZ;
        public Vector3 getPositionIconFor(int indice)
        {
            int numColumn = indice % nbIconByLine;
            int numLine = indice / nbIconByLine;


            return startPosition.toVector3(0) + new Vector3(spaceBetween.x * numColumn, -spaceBetween.y * numLine, defaultZ);
        }

    }

    public PositionIcon positionIcon;
    
    /// <summary>
    /// previewBoneAnimation and defaultMaterial must be set before displayCharacters, because
    /// selecting the current character calls showPreview, which swaps defaultMaterial.
    /// </summary>
    private void Start()
    {
        buttonShop.init(this);
        playerInformation.init();

        buttonShop.lockReason.gameObject.SetActive(false);

        if(previewBoneAnimation==null)
        {
            previewBoneAnimation = preview.GetComponent<SmoothMoves.BoneAnimation>();
            
        }

        defaultMaterial=previewBoneAnimation.mMaterials[0];

        displayCharacters();
        
        button_quit.OnClick += quitShop;
	
		payStuff.init(PlayerHasPaidTheGame(),this);
        SavedNumberUnlockedCharacter();
    }

    public CharacterInformation currentChara { get; set; }
    public ShopIconCharacter currentCharaIcon { get; set; }

    /// <summary>
    /// Stores the count of characters that are unlocked or can be unlocked now; a failure leaves
    /// the stored value as it was.
    /// </summary>
    public void SavedNumberUnlockedCharacter()
    {
        try
        {
            int numberUnlocked = GetNumberOfUnlockedCharacter();
            StoredInformation.SetInt(keyNumberUnlock, numberUnlocked);
        }
        catch(Exception e)
        {

        }
    }

    /// <summary>
    /// Returns 1 when the stored read throws.
    /// </summary>
    public static int GetNumberOfUnlockedCharacterSaved()
    {
        try
        {
            return StoredInformation.GetInt(keyNumberUnlock);
        }
        catch (Exception e)
        {
            return 1;
        }
    }


    public void OnDestroy()
    {
        
        try
        {
            instance = null;
            button_quit.OnClick -= quitShop;
            buttonShop.destroy(this);
        }
        catch (Exception e)
        {
            Debug.LogError("[ShopManager] remove listener failed:" + e);
        }
    }

    private void buyMoreRedGems()
    {
        PlayerInformation.Instance().boughtRedGem(5);
        
        updateShop();
    }

    /// <summary>
    /// Reloads the character list and redraws every icon with the current paid state, so lock
    /// sprites and exclamation marks follow the latest purchase or share.
    /// </summary>
    private void updateShop()
    {
        playerInformation.init();
        GameData.Instance.characterTexturePath.Update();

        foreach (ShopIconCharacter icon in characterIcons)
        {
            icon.updateData(PlayerHasPaidTheGame());
        }

    }

    void quitShop()
    {
        Game.instance.goMap(Game.getInstance().idLevelToShowOnMAp);
    }

    
    /// <summary>
    /// Counts characters that are unlocked or meet their requirement now. For example, one
    /// AlwaysUnlock character plus one RedGem character needing 3 gems, with 5 left and payment
    /// satisfied, gives 2.
    /// </summary>
    public static int GetNumberOfUnlockedCharacter()
    {
        List<CharacterInformation> informations = GameData.Instance.characterTexturePath.characterInformation;

        int numberOfUnlocked = 0;
        foreach (CharacterInformation chara in informations)
        {
            if (chara.getUnlocked() || chara.canUnlock(PlayerHasPaidTheGame()))
                numberOfUnlocked++;
        }

        return numberOfUnlocked;
    }

    /// <summary>
    /// Icons are created in list order, so each icon's grid position matches its index in the list.
    /// The character whose id matches the equipped one is selected and ticked; if none matches,
    /// nothing is selected.
    /// </summary>
    private void displayCharacters()
    {

        int indice = 0;
		GameData.Instance.characterTexturePath.Update();
        List<CharacterInformation> characterInformations=GameData.Instance.characterTexturePath.characterInformation;
        int idSelectedChara = GameData.Instance.idCurrentCharacter;

        foreach (CharacterInformation characterInformation in characterInformations)
        {
            Vector3 position = positionIcon.getPositionIconFor(indice);
            indice++;
            GameObject charaIconGameObject = Instantiate(previewCharacter.prefabCharacterIcon) as GameObject;
            characterIcons.Add(charaIconGameObject.GetComponent<ShopIconCharacter>());
            charaIconGameObject.transform.position = position;
           

            charaIconGameObject.GetComponent<ShopIconCharacter>().setData(characterInformation , PlayerHasPaidTheGame());
            charaIconGameObject.GetComponent<ShopIconCharacter>().OnSelected += characterSelected;
            
            if (characterInformation.id == idSelectedChara)
            {
                currentChara = characterInformation;
                characterSelected(charaIconGameObject.GetComponent<ShopIconCharacter>());
                setTick(charaIconGameObject);
            }

        }

    }

    
    
    private void setTick(GameObject icon)
    {
        Debug.LogError("TODO");
        Vector3 pos=icon.gameObject.transform.position;
        pos.z=tick.transform.position.z;
        tick.transform.position=pos;
    }
    /// <summary>
    /// Stopping iTween first keeps fast clicks from stacking moves. ignoretimescale lets the
    /// highlight move even while time is paused.
    /// </summary>
    private void characterSelected(ShopIconCharacter iconCharacter)
    {

        Vector3 pos=iconCharacter.gameObject.transform.position;
        pos.z=iconCharacterSelected.transform.position.z;
        iTween.Stop(iconCharacterSelected);
        iTween.MoveTo(iconCharacterSelected,iTween.Hash("time",0.5f,"position",pos,"easeType","easeInOutQuad","ignoretimescale", true));

        currentCharaIcon = iconCharacter;
		updateDataCharacterSelected(iconCharacter.chara);
	}
	public void updateDataCharacterSelected(CharacterInformation chara)
	{
        bool unlocked=chara.getUnlocked();
        

        buttonShop.button_Equip.gameObject.SetActive(unlocked);
		buttonShop.lockReason.gameObject.SetActive(!unlocked);
        // Hidden by default and shown again only for characters locked behind Facebook.
        buttonShop.buttonFacebook.gameObject.SetActive(false);

        // Example: needToPay is set, the player has not paid, and RedGem needs 3 with 5 left. The
        // second branch is skipped and canUnlock(true) is true, so the text says to unlock the
        // game. With only 1 gem left, it falls to the message about both.
        if (!unlocked)
        {

            if(chara.wayToUnlock.Equals(WayToUnlock.Facebook))
            {
                buttonShop.text_lockReason.text = string.Empty;
                buttonShop.buttonFacebook.gameObject.SetActive(true);

            }
            else if (PlayerHasPaidTheGame() || (!chara.needToPay))
            {
                buttonShop.text_lockReason.text = LocalizationManager.getInstance().getValue(R.shop_lockreason_redgems);
            }
            else if(chara.canUnlock(true))
            {
                //unlock the game
                buttonShop.text_lockReason.text = LocalizationManager.getInstance().getValue(R.shop_lockreason_unlockgame);
            }
            else
            {
                buttonShop.text_lockReason.text = LocalizationManager.getInstance().getValue(R.shop_lockreason_both);
            }

			buttonShop.text_lockReason.Commit();
        }


        

        currentChara=chara;
        showPreview(chara);
        showInformation(chara);
        

	}

    private void showInformation(CharacterInformation characterInformation)
    {
        // The localisation key is built from name, such as "character_" + name + "_desc".
        previewCharacter.text_description.text = LocalizationManager.getInstance().getValue("character_" + characterInformation.name + "_desc");
        previewCharacter.text_description.Commit();

        
        previewCharacter.text_name.text=LocalizationManager.getInstance().getValue("character_" + characterInformation.name);
        previewCharacter.text_name.Commit();

        thresoldStar.update(characterInformation.forceUnhook);

        Debug.Log("Show information:" + characterInformation.getUnlocked());

        if (characterInformation.getUnlocked())
        {
            buttonShop.update(true, characterInformation);
		}
		else
		{
            buttonShop.update(false, characterInformation);
		}
		previewCharacter.text_name.text=LocalizationManager.getInstance().getValue("character_"+characterInformation.name);
        previewCharacter.text_name.Commit();
    }

    
    void showPreview(CharacterInformation characterInformation)
    {
        previewBoneAnimation.SwapMaterial(defaultMaterial, characterInformation.getTexturePreview());
        preview_lock.gameObject.SetActive(!characterInformation.getUnlocked());
        // The lock sprite shows the pay lock when payment is still missing and the gem lock
        // otherwise. numberToUnlock is written whatever the unlock way is.
        preview_lock.SetSprite(characterInformation.needToPay && !PlayerHasPaidTheGame() ? ShopIconCharacter.LOCK_PLAYER_PAY_PREVIEW : ShopIconCharacter.LOCK_GEM_PREVIEW);
        int numberToUnlock=characterInformation.numberToUnlock;
        preview_lock_text.text = string.Empty+numberToUnlock;
		preview_lock_text.Commit();
    }
}
