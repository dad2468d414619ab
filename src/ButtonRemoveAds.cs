/*
 * Destroys the remove-ads button once ShopManager reports the game as paid. Otherwise it wires the
 * tk2d click to a BillingManager purchase of ShopManager.gameShopID and unwires it on destroy.
 */
using UnityEngine;

public class ButtonRemoveAds : MonoBehaviour
{
    // Use this for initialization
    public void Awake()
    {
		if (ShopManager.PlayerHasPaidTheGame ()) {
			Destroy(gameObject);
		}
    }

    public void Start()
    {
		if(!ShopManager.PlayerHasPaidTheGame()){

            GetComponent<tk2dUIItem>().OnClick += WantToBuy;
		}
    }

    public void WantToBuy()
    {
        BillingManager.purchase(ShopManager.gameShopID);
    }

    public void OnDestroy()
    {
        GetComponent<tk2dUIItem>().OnClick -= WantToBuy;
    }
}
