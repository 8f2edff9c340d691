/*
 * Switches a profile purchase button between an unlocked look and a locked look. Enabling the
 * component subscribes it to the store's buy-success event and calls Init. Init passes the result
 * of IsButtonUnlocked to UnlockButton, and here IsButtonUnlocked always returns true. Each
 * successful purchase calls Init again, so subclasses that override IsButtonUnlocked,
 * UpdateCounterText or BuyItem are refreshed after every buy.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class MLPProfilePurchaseButton : MonoBehaviour {
	public string StoreItemId;
	public Sprite NormalSprite;
	public Sprite LockedSprite;
	public Button Button;
	public Image ButtonImage;
	public Text CounterText;
	public Text LockedMessage;
	public MLPUIProfilePopUp ParentPopUp;

	public virtual void Init() {
		UnlockButton(IsButtonUnlocked());
	}

	// UNITY
	void OnEnable() {
		MLPStoreManager.OnStoreItemBuySuccess += HandleOnStoreItemBuySuccess;
		Init();
	}

	void OnDisable() {
		// Removing the handler here pairs with the subscription in OnEnable, so a disabled button
		// gets no store events.
		MLPStoreManager.OnStoreItemBuySuccess -= HandleOnStoreItemBuySuccess;
	}

	public virtual bool IsButtonUnlocked() {
		return true;
	}

	protected virtual void ShowLockedMessage(bool show) {
		if(LockedMessage != null) {
			LockedMessage.gameObject.SetActive(show);
		}
	}

	protected virtual void UnlockButton(bool unlock) {
		// Nothing changes unless all four references are set, so a button missing either sprite
		// keeps its current state and locked message.
		if(Button != null && ButtonImage != null && NormalSprite != null && LockedSprite != null) {            
            Button.enabled = unlock;
            // Children are shown only while unlocked, so their labels and icons are hidden on top
            // of the locked sprite.
            for(int i = 0; i < Button.transform.childCount; i++)
            {
                Transform child = Button.transform.GetChild(i);
                child.gameObject.SetActive(unlock);
            }

            if(unlock) {
				ButtonImage.overrideSprite = NormalSprite;
                if(ParentPopUp == null) {
                    // The parent pop-up is looked up on the first unlock and then kept for later
                    // calls.
                    ParentPopUp = GetComponentInParent<MLPUIProfilePopUp>();
                }
                UpdateCounterText();
			} else {
				ButtonImage.overrideSprite = LockedSprite;
			}

			ButtonImage.gameObject.SetActive(true);
			ShowLockedMessage(!unlock);
		}
	}

	public virtual void BuyItem() {
	}

	protected virtual void UpdateCounterText()
	{

	}

	protected virtual void HandleOnStoreItemBuySuccess(string itemId, bool continuable, MLPStoreManager.BuyType buyType) {
		Init();
	}
}
