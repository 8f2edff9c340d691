/*
 * Handles the more-lives-forever purchase for a popup that owns the button, price text and buying
 * overlay and passes them in. The owner forwards OnEnable, OnDisable and ClosePopUp to it.
 * OnEnable subscribes to the store's success, failure and cancel events and to offer purchases.
 * The overlay is shown while a purchase runs and hidden on any of those outcomes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MLPUINoMoreLivesPurchaseBanner {
	protected const string YOU_KEY = "UI_BEAT_FRIEND_YOU";

	public RectTransform MoreLivesButton;
	public Text MoreLivesForeverPrice;
	public GameObject BuyingOverlay;

	protected bool MoreLivesShowed;

	/// <summary>
	/// Only stores the references; nothing is shown or subscribed until the owner calls OnEnable.
	/// </summary>
	public MLPUINoMoreLivesPurchaseBanner( RectTransform MoreLivesButton, Text MoreLivesForeverPrice, GameObject BuyingOverlay ) {
		this.MoreLivesButton = MoreLivesButton;
		this.MoreLivesForeverPrice = MoreLivesForeverPrice;
		this.BuyingOverlay = BuyingOverlay;
	}

	public void Init() {
		ShowBuyingOverlay( false );
	}

	public void OnEnable() {
		// Each += must be matched by the -= in OnDisable, or handlers pile up across enables and
		// run more than once per event.
		MLPStoreManager.OnStoreItemBuySuccess += HandleOnStoreItemBuySuccess;
		MLPStoreManager.OnStoreItemBuyFailed += HandleOnStoreItemBuyFailed;
		MLPStoreManager.OnStoreItemBuyCancelled += HandleOnStoreItemBuyCancelled;
		MLPOfferItem.OnItemOfferPurchase += MLPOfferItem_OnItemOfferPurchase;
		Init();
	}

	public void OnDisable() {
		MLPStoreManager.OnStoreItemBuySuccess -= HandleOnStoreItemBuySuccess;
		MLPStoreManager.OnStoreItemBuyFailed -= HandleOnStoreItemBuyFailed;
		MLPStoreManager.OnStoreItemBuyCancelled -= HandleOnStoreItemBuyCancelled;
		MLPOfferItem.OnItemOfferPurchase -= MLPOfferItem_OnItemOfferPurchase;
	}

	/**
	* Closes the popup
	*/
	public void ClosePopUp() {
		ShowBuyingOverlay( false );
	}

	#region Buy
	/**
	* Buys the more lives forever pack
	*/
	public void BuyMoreLivesForeverPack() {
		Debug.Log( "[MLPProfilePopUp] Buy More Lives Forever Pack" );

		// Skips the purchase when the pack is already owned or the store returns no matching
		// in-app item, and the overlay then stays hidden.
		if ( !MLPMoreLivesController.IsMoreLivesBought() ) {
			MLPStoreItemData itemData = Singleton<MLPStoreManager>.Instance.GetMoreLivesInApp();
			if ( itemData != null ) {
				ShowBuyingOverlay( true );
				Singleton<MLPStoreManager>.Instance.BuyItem( itemData.Id, false, MLPAnalyticsData.MLPStoreAnalyticsData.StoreSource.Live );
			}
		}
	}

	/**
	 * Handles the buy action for offer items in the offers controller
	 */
	private void MLPOfferItem_OnItemOfferPurchase( MLPSpecialOffersController.SpecialOffers offerItem ) {
		// Only the MoreLives offer is acted on here; every other offer falls through without
		// effect.
		switch ( offerItem ) {
			case MLPSpecialOffersController.SpecialOffers.MoreLives:
				BuyMoreLivesForeverPack();
				break;
			default:
				break;
		}
	}
	#endregion

	#region Buying Overlay
	public void ShowBuyingOverlay( bool show ) {
		// Null-checked, because the owner may pass no overlay.
		if ( BuyingOverlay != null ) {
			BuyingOverlay.SetActive( show );
		}
	}
	#endregion


	#region Receivers
	/**
	* Callback for purchase events
	*/
	protected virtual void HandleOnStoreItemBuySuccess( String itemId, bool continuable, MLPStoreManager.BuyType buyType ) {
		ShowBuyingOverlay( false );
	}

	/**
	* Callback for purchase events that are cancelled by user
	*/
	protected virtual void HandleOnStoreItemBuyCancelled( 
		String error
	)
	{
		ShowBuyingOverlay(false);
		Debug.Log("[MLPUIProfilePopUp] HandleOnStoreItemBuyCancelled");
	}

	/**
    * Callback for purchase events that had an error
    */
    protected virtual void HandleOnStoreItemBuyFailed(String error) {
		ShowBuyingOverlay(false);
	}
	#endregion
}
