/*
 * Shows one special offer: a price label taken from the store data for SpecialOffer, and an owned
 * or not-available state that swaps the buy button for an overlay. BuyItem only raises the static
 * OnItemOfferPurchase event with the offer, and subscribers do the purchase. UpdateOfferItem is
 * public, so the display can be refreshed after the offer's state changes.
 */
using UnityEngine;using System.Collections;
using UnityEngine.UI;

public class MLPOfferItem : MonoBehaviour {
	
	public const string GET_IT = "UI_BUY_POWERUP_GETITBTN";
	
	public Text PriceText;
	public Text OwnedItem;
	
	public GameObject Overlay;
	public GameObject ButtonBuy;
	
	public MLPSpecialOffersController.SpecialOffers SpecialOffer;

	public static event System.Action<MLPSpecialOffersController.SpecialOffers> OnItemOfferPurchase;

	void Awake()
	{
		string priceBuy = string.Empty;

		MLPStoreItemData store = null;
		switch (SpecialOffer)
		{
			case MLPSpecialOffersController.SpecialOffers.StarterPack:
				store = MLPStoreManager.Instance.GetStarterPack();
				break;
			case MLPSpecialOffersController.SpecialOffers.MoreLives:
				store = MLPStoreManager.Instance.GetMoreLivesInApp();
				break;
			case MLPSpecialOffersController.SpecialOffers.UnlockPowerUps:
				store = MLPStoreManager.Instance.GetUnlockPowerUpsInApp();
				break;
		}
		
		// An empty price string falls back to the localized GET_IT text.
		if (string.IsNullOrEmpty(store.PriceString))
		{
			priceBuy = SmartLocalization.LanguageManager.Instance.GetTextValue(GET_IT);
		}
		else
		{
			priceBuy = store.PriceString;
		}
		
		if (PriceText != null)
		{
			PriceText.text = priceBuy;
		}

		UpdateOfferItem();
	}

	public void BuyItem()
	{
		// With no subscribers the event is null, so this check keeps BuyItem from throwing.
		if (OnItemOfferPurchase != null)
		{
			OnItemOfferPurchase(SpecialOffer);
		}
	}

	public void UpdateOfferItem()
	{
		// An offer counts as owned when its Show check returns false. For example, once
		// IsMoreLivesBought is true, ShowMoreLives returns false, so the owned label and overlay
		// appear and the buy button hides.
		bool ownedSpecialOffer = false;
		switch (SpecialOffer)
		{
			case MLPSpecialOffersController.SpecialOffers.StarterPack:
				ownedSpecialOffer = !ShowStarterPack();
				break;
			case MLPSpecialOffersController.SpecialOffers.MoreLives:
				ownedSpecialOffer = !ShowMoreLives();
				break;
			case MLPSpecialOffersController.SpecialOffers.UnlockPowerUps:
				ownedSpecialOffer = !ShowUnlockPowerUps();
				break;
		}
		
		OwnedItem.gameObject.SetActive(ownedSpecialOffer);
		
		Overlay.SetActive(ownedSpecialOffer);
		ButtonBuy.SetActive(!ownedSpecialOffer);
		
		string ownedString = SmartLocalization.LanguageManager.Instance.GetTextValue("UI_PROFILE_OWNED");
		if (SpecialOffer == MLPSpecialOffersController.SpecialOffers.StarterPack)
		{
			// A starter pack that is neither available nor unlocked shows "not available" instead
			// of "owned".
			if (!MLPUIUtils.IsStarterPackAvailable() && !MLPPlayerManager.Instance.HasStarterPackUnlocked())
			{
				ownedString = SmartLocalization.LanguageManager.Instance.GetTextValue("UI_PROFILE_NOTAVAILABLE");
			}
		}
		
		OwnedItem.text = ownedString;
	}
	
	public bool ShowStarterPack()
	{
		bool result = false;
		
		if (MLPUIUtils.IsStarterPackEnabled())
		{
			int count = MLPPlayerManager.Instance.PlayerData.BaseBorder;
			// The starter pack is offered only when it is enabled and BaseBorder is exactly -1.
			// Any other value counts as owned.
			result = (count == -1);
		}
		
		return result;
	}
	
	public bool ShowMoreLives()
	{
		return !MLPMoreLivesController.IsMoreLivesBought();
	}

	public bool ShowUnlockPowerUps()
	{
		return !MLPPlayerManager.Instance.HasPowerUpsUnlocked();
	}
}
