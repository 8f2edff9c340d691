/*
 * Runs a pick-a-gift pop-up. OnEnable resets the window, and SelectGift shows the chosen gift
 * sprite and asks MLPDailyRewardManager for a reward. ShowReward then displays the reward image
 * and localized message, plays the reward animation and closes the pop-up three seconds later. The
 * current local time is then stored as the last reward time.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class MLPUIDailyRewardPopUp : MLPUIManager
{
	protected const string		REWARD_NAME_FORMAT	= "Surprise! Your gift is... a {0}";
	protected const string 		TRIGGER_ANIM_REWARD = "Reward";

	public Image 			PinkiePie;
	public Image			SelectedGift;
	public Image			RewardImage;
	public RectTransform	GiftsContainer;
	public RectTransform	TextContainer;
	public Text				Message;
	public Sprite[] 		GiftImages;

	protected override void OnEnable ()
	{
		base.OnEnable ();

		ResetWindow ();
		Init ();
	}
	
	public override void Init ()
	{
		base.Init ();
		
		AnimationFinishedCallback = null;
	}
	
	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.DailyReward;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.DailyRewardLandscape;
	}

	public void SelectGift (int giftId)
	{
		// Ids other than 0, 1 or 2 leave the gift sprite unchanged but still request a reward.
		Sprite selectedGift = null;

		switch (giftId) 
		{
			case 0:
				selectedGift = GiftImages[0];
				break;
			case 1:
				selectedGift = GiftImages[1];
				break;
			case 2:
				selectedGift = GiftImages[2];
				break;
		}

		if (selectedGift != null) 
		{
			SelectedGift.sprite = selectedGift;
			SelectedGift.overrideSprite = selectedGift;
		}

		GetReward ();
	}

	protected void GetReward ()
	{
		string log = string.Empty;

		MLPStoreItemData itemDataReward = MLPDailyRewardManager.Instance.Reward (out log, true);

		// A null reward shows nothing, does not close the pop-up and does not record the reward
		// time.
		if (itemDataReward != null)
		{
			Debug.Log ("[MLPUIDailyRewardPopUp] Reward: " + itemDataReward.Id);

			ShowReward(itemDataReward);
		}
	}

	protected void ShowReward (MLPStoreItemData reward) {
		Sprite rewardSprite = reward.ItemImage;
		string name			= LanguageManager.Instance.GetTextValue (reward.Name);

		// The image and message appear only when both a sprite and a localized name exist; the
		// animation and close still run otherwise.
		if (rewardSprite != null && name != null)
		{
			RewardImage.gameObject.SetActive (true);
			RewardImage.overrideSprite = rewardSprite;
			
			Message.gameObject.SetActive (true);
			Message.text = string.Format (LanguageManager.Instance.GetTextValue("UI_DAILY_REWARD_MESSAGE"), name);
		}

		if(animator != null)
		{
			animator.enabled = true;
			animator.SetTrigger(TRIGGER_ANIM_REWARD);
			// ClosePopUp is called through Invoke by name, three seconds after the reward trigger.
			Invoke("ClosePopUp", 3.0f);
		}
		else
		{
			ClosePopUp();
		}

		// Set date time
		SetTime();
	}
	
	private void ResetWindow () {
		Message.gameObject.SetActive 	(false);
		PinkiePie.gameObject.SetActive 	(true);
		RewardImage.gameObject.SetActive 	(false);
		SelectedGift.gameObject.SetActive 	(false);
	}

	protected void SetTime ()
	{
		// DateTime.Now is the device's local time.
		System.DateTime now	= System.DateTime.Now;
		
		MLPDailyRewardManager.Instance.SetLastRewardTime (now);
	}
}
