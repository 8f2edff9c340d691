/*
 * Profile popup showing the player's avatar, name, total score, power-up and booster lists, and
 * special offers. Buttons that lead to another popup close this one and open the next from
 * AnimationFinishedCallback, which also deactivates this object. Purchases of the
 * more-lives-forever pack and the power-up unlock instead show a buying overlay. The overlay
 * blocks the back button until a store success, failure or cancel event hides it. Store and offer
 * subscriptions are added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MLPUIProfilePopUp : MLPUIManager {
    /// <summary>
    /// Localization key for the name shown when no Facebook player is logged in.
    /// </summary>
    protected const string YOU_KEY = "UI_BEAT_FRIEND_YOU";

    // REFERENCES
    public RectTransform PowerUpTab;
    public RectTransform BoosterTab;
    public RectTransform PowerUpTabSelected;
    public RectTransform BoosterTabSelected;
    public RectTransform PowerUpsList;
    public RectTransform BoostersList;
    
    

    public MLPUIAvatarController Avatar;
    public Text PlayerName;
    public Text TotalScore;
    public RectTransform StarterPackButton;
    public RectTransform MoreLivesButton;

    public Text StarterPackPrice;
    public Text MoreLivesForeverPrice;

    public GameObject PrevOfferButton;
    public GameObject NextOfferButton;

    public GameObject BuyingOverlay;

    public MLPSpecialOffersController OffersController;
    public RectTransform AvatarPlusButton;

    protected bool MoreLivesShowed;
    

    #region Init
    public override void Init() {
        base.Init();

        // Clears any overlay left over from an earlier purchase, since Init runs on every enable.
        this.ShowBuyingOverlay(false);

        // Avatar, and OffersController further down, are used without null checks, so both must be
        // assigned.
        this.Avatar.Init();
        if(PowerUpsList != null) {
            ScrollRect scroll = PowerUpsList.GetComponentInChildren<ScrollRect>();
            if(scroll != null) {
                // Zero scrolls the power-up list back to its left end.
                scroll.horizontalNormalizedPosition = 0;
            }
        }
        if(PlayerName != null) {
            string finalName = string.Empty;
            // The Facebook first name is used when the player is logged in; otherwise the
            // localized YOU_KEY text is used. A null result leaves the label unchanged.
            if(Singleton<MLPSocialManager>.Instance.IsLoggedIn(MLPSocialNetwork.Facebook)) {
                MLPSocialPlayer player = Singleton<MLPSocialManager>.Instance.GetPlayer(MLPSocialNetwork.Facebook);
                finalName = player.FirstName;
            }
            else {
                finalName = SmartLocalization.LanguageManager.Instance.GetTextValue(YOU_KEY);
            }

            if(finalName != null) {
                PlayerName.text = finalName;
            }
        }
        if(TotalScore != null) {
            // The "##,#" pattern adds group separators for the current culture, so 1234567 shows
            // as 1,234,567 in English. A score of 0 gives an empty string, because every digit
            // placeholder is optional.
            TotalScore.text = Singleton<MLPPlayerManager>.Instance.GetTotalScore().ToString("##,#");
        }

        MoreLivesShowed = false;

        this.OffersController.UpdateOffers();

        if(this.AvatarPlusButton != null) {
            // The plus button on the avatar appears only while the starter pack is available.
            AvatarPlusButton.gameObject.SetActive(MLPUIUtils.IsStarterPackAvailable());
        }
    }
    #endregion

    #region Buttons
    protected override void OnEnable() {
        base.OnEnable();

        // Each += here is undone in OnDisable; if they were left unmatched, one purchase would run
        // a handler once per extra subscription.
        MLPStoreManager.OnStoreItemBuySuccess += this.HandleOnStoreItemBuySuccess;
        MLPStoreManager.OnStoreItemBuyFailed += this.HandleOnStoreItemBuyFailed;
        MLPStoreManager.OnStoreItemBuyCancelled += this.HandleOnStoreItemBuyCancelled;
        MLPOfferItem.OnItemOfferPurchase += MLPOfferItem_OnItemOfferPurchase;
        this.Init();
    }

    protected override void OnDisable() {
        MLPStoreManager.OnStoreItemBuySuccess -= this.HandleOnStoreItemBuySuccess;
        MLPStoreManager.OnStoreItemBuyFailed -= this.HandleOnStoreItemBuyFailed;
        MLPStoreManager.OnStoreItemBuyCancelled -= this.HandleOnStoreItemBuyCancelled;
        MLPOfferItem.OnItemOfferPurchase -= MLPOfferItem_OnItemOfferPurchase;
        base.OnDisable();
    }

    /**
     * Handles the buy action for offer items in the offers controller
     */
    private void MLPOfferItem_OnItemOfferPurchase( MLPSpecialOffersController.SpecialOffers offerItem ) {
        // Any offer not listed in the switch is ignored, since there is no default case.
        switch(offerItem) {
            case MLPSpecialOffersController.SpecialOffers.StarterPack: 
                BuyStarterPack();
                break;
            case MLPSpecialOffersController.SpecialOffers.MoreLives:
                BuyMoreLivesForeverPack();
                break;
            case MLPSpecialOffersController.SpecialOffers.UnlockPowerUps:
                BuyUnlockPowerUps();
                break;
        }
    }

    /**
     * Closes the popup
     */
    public override void ClosePopUp() {
        base.ClosePopUp();

        this.ShowBuyingOverlay(false);
    }

    /**
     * Ignores the back button while a purchase is in progress
     */
    public override void BackButtonAction(bool thereArePopUpsInQueue) {
        // activeInHierarchy is false when the overlay or any of its parents is inactive, so back
        // is handled normally unless the overlay is actually showing.
        if(BuyingOverlay == null || !BuyingOverlay.activeInHierarchy) {
            base.BackButtonAction(thereArePopUpsInQueue);
        }
    }
    #endregion

    #region Orientation
    protected override MLPPopUpType GetPortraitType() {
		return MLPPopUpType.Profile;
	}

	protected override MLPPopUpType GetLandscapeType() {
		return MLPPopUpType.ProfileLandscape;
	}
	#endregion

    #region Buy
    /**
     * Buys a power up
     */
    public void BuyPowerUp(String powerupId) {
        Debug.Log("[MLPProfilePopUp] Buy PU " + powerupId);
        this.ClosePopUp();
        // Runs once the close animation finishes: the static StoreElementToBuy is set before the
        // BuyItem popup is shown, and then this popup's object is deactivated.
        this.AnimationFinishedCallback = (uiManager) => {
            MLPUIBuyItemPopUp.StoreElementToBuy = Singleton<MLPStoreManager>.Instance.GetItem(powerupId);
            MLPUIManager.ShowCorrectPopUp(MLPPopUpType.BuyItem, MLPPopUpType.BuyItemLandscape, false);
            gameObject.SetActive(false);
        };
    }

    /**
     * Buys a booster
     */
    public void BuyBooster(String boosterId) {
        Debug.Log("[MLPProfilePopUp] Buy Booster " + boosterId);
        this.ClosePopUp();
        this.AnimationFinishedCallback = (uiManager) => {
            gameObject.SetActive(false);
            MLPUIBuyItemPopUp.StoreElementToBuy = Singleton<MLPStoreManager>.Instance.GetItem(boosterId);
            MLPUIManager.ShowCorrectPopUp(MLPPopUpType.BuyItem, MLPPopUpType.BuyItemLandscape, false);
        };
    }

    /**
     * Buys coins popup
     */
    public void BuyCoins() {
        Debug.Log("[MLPProfilePopUp] Buy Coins");
        this.ClosePopUp();
        this.AnimationFinishedCallback = (uiManager) => {
            gameObject.SetActive(false);
            MLPUIManager.ShowCorrectPopUp(MLPPopUpType.BuyCoinsPortrait, MLPPopUpType.BuyCoinsLandscape, false);
        };
    }

    /**
     * Buys lives popup
     */
    public void BuyLives() {
        //Check infinite lives
        if(Singleton<MLPLivesManager>.Instance.haveInfiniteLives) {
            // With infinite lives the lives popup is not needed, so the button does nothing.
            return;
        }
        //Only if not full lives
        if(Singleton<MLPPlayerManager>.Instance.PlayerData.Lives < Singleton<MLPPlayerManager>.Instance.PlayerData.MaxLives) {
            // Reached only when lives are below the maximum; for example, 3 of 5 opens the lives
            // popup, while 5 of 5 does nothing.
            Debug.Log("[MLPProfilePopUp] Buy Lives");
            this.ClosePopUp();
            this.AnimationFinishedCallback = (uiManager) => {
                gameObject.SetActive(false);
                MLPUIManager.ShowCorrectPopUp(MLPPopUpType.LivesPopUp, MLPPopUpType.LivesPopUpLandscape, false);
            };
        }
    }

    /**
    * Buys the starter pack
    */
    public void BuyStarterPack() {
        Debug.Log("[MLPProfilePopUp] Buy Starter Pack");
        // Does nothing when the starter pack is unavailable. When it is available but already
        // unlocked, the avatar selection opens instead of the starter-pack popup.
        if(MLPUIUtils.IsStarterPackAvailable()) {
            if(!Singleton<MLPPlayerManager>.Instance.PlayerData.StarterPack_Unlocked) {
                // Get starting border
                int startingBorder = Singleton<MLPPlayerManager>.Instance.PlayerData.BaseBorder;

                this.ClosePopUp();
                this.AnimationFinishedCallback = (uiManager) => {
                    gameObject.SetActive(false);
                    MLPUIManager.ShowCorrectPopUp(MLPPopUpType.StarterPack, MLPPopUpType.StarterPackLandscape, false);
                };
            }
            else {
                this.ChangeAvatar();
            }
        }
    }

    /**
    * Buys the more lives forever pack
    */
    public void BuyMoreLivesForeverPack() {
        Debug.Log("[MLPProfilePopUp] Buy More Lives Forever Pack");

        if(!MLPMoreLivesController.IsMoreLivesBought()) {
            MLPStoreItemData itemData = Singleton<MLPStoreManager>.Instance.GetMoreLivesInApp();
            if(itemData != null) {
                // The overlay is shown before BuyItem and stays up until one of the store
                // receivers below hides it.
                this.ShowBuyingOverlay(true);
                Singleton<MLPStoreManager>.Instance.BuyItem(itemData.Id, false, MLPAnalyticsData.MLPStoreAnalyticsData.StoreSource.Live);
            }
        }
    }

    /**
    * Buys the power ups unlock
    */
    public void BuyUnlockPowerUps() {
        if(!Singleton<MLPPlayerManager>.Instance.HasPowerUpsUnlocked()) {
            MLPStoreItemData itemData = Singleton<MLPStoreManager>.Instance.GetUnlockPowerUpsInApp();
            if(itemData != null) {
                this.ShowBuyingOverlay(true);
                // Follows the same flow as the more-lives pack, tagged with the PowerUp store
                // source; nothing happens if power-ups are already unlocked or the store has no
                // unlock item.
                Singleton<MLPStoreManager>.Instance.BuyItem(itemData.Id, false, MLPAnalyticsData.MLPStoreAnalyticsData.StoreSource.PowerUp);
            }
        }
    }

    /**
    * Changes the avatar
    */
    public void ChangeAvatar() {
        Debug.Log("[MLPProfilePopUp] Change Avatar");
        this.ClosePopUp();
        // The avatar selection popup is opened after this popup's object has been deactivated.
        this.AnimationFinishedCallback = (uiManager) => {
            gameObject.SetActive(false);
            MLPUIManager.ShowCorrectPopUp(MLPPopUpType.SelectAvatar, MLPPopUpType.SelectAvatarLandscape, false);
        };
    }
    #endregion

    #region Visibility
    public void ShowPowerUps() {
        Debug.Log("[MLPProfilePopUp] Show Power Ups");
        // The lists switch only when both are assigned; each tab object is toggled under its own
        // null check.
        if(BoostersList != null && PowerUpsList != null) {
            PowerUpsList.gameObject.SetActive(true);
            BoostersList.gameObject.SetActive(false);
        }

        if(BoosterTab != null) {
            BoosterTab.gameObject.SetActive(true);
        }

        if(BoosterTabSelected != null) {
            BoosterTabSelected.gameObject.SetActive(false);
        }

        if(PowerUpTab != null) {
            PowerUpTab.gameObject.SetActive(false);
        }

        if(PowerUpTabSelected != null) {
            PowerUpTabSelected.gameObject.SetActive(true);
        }
    }

    public void ShowBoosters() {
        Debug.Log("[MLPProfilePopUp] Show Boosters");
        // The reverse of ShowPowerUps: the booster list, the selected booster tab and the plain
        // power-up tab are shown, and their counterparts are hidden.
        if(BoostersList != null && PowerUpsList != null) {
            PowerUpsList.gameObject.SetActive(false);
            BoostersList.gameObject.SetActive(true);
        }

        if(BoosterTab != null) {
            BoosterTab.gameObject.SetActive(false);
        }

        if(BoosterTabSelected != null) {
            BoosterTabSelected.gameObject.SetActive(true);
        }

        if(PowerUpTab != null) {
            PowerUpTab.gameObject.SetActive(true);
        }

        if(PowerUpTabSelected != null) {
            PowerUpTabSelected.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Buying Overlay
    public void ShowBuyingOverlay(bool show) {
        if(BuyingOverlay != null) {
            BuyingOverlay.SetActive(show);
            // The overlay must carry an Animator, because GetComponent's result is used directly;
            // the animator runs only while the overlay is shown.
            BuyingOverlay.GetComponent<Animator>().enabled = show;
        }
    }
    #endregion

    #region Receivers
    /**
    * Callback for purchase events
    */
    protected virtual void HandleOnStoreItemBuySuccess(String itemId, bool continuable, MLPStoreManager.BuyType buyType) {
        Debug.Log("[MLPUIProfilePopUp] HandleOnStoreItemBuySuccess");
        // Offers are refreshed only when the item id is non-empty and a controller is assigned;
        // the overlay is hidden either way.
        if(!String.IsNullOrEmpty(itemId) && this.OffersController != null) {
            this.OffersController.UpdateOffers();
        }
        this.ShowBuyingOverlay(false);
    }

    /**
    * Callback for purchase events that are cancelled by user
    */
    protected virtual void HandleOnStoreItemBuyCancelled(
        String error
    )
    {
        // Cancellation and failure only hide the overlay, which lets the back button work again.
        this.ShowBuyingOverlay(false);
        Debug.Log("[MLPUIProfilePopUp] HandleOnStoreItemBuyCancelled");
    }

    /**
    * Callback for purchase events that had an error
    */
    protected virtual void HandleOnStoreItemBuyFailed(String error) {
        this.ShowBuyingOverlay(false);
        Debug.Log("[MLPUIProfilePopUp] HandleOnStoreItemBuyFailed");
    }
    #endregion
}
