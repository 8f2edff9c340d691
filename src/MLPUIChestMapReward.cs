/*
 * Shows a chest's reward image on the map. PreConfig stores the store item id and level id in
 * static fields before the popup opens. Init sets the sprite from that store item and arranges for
 * the popup to dismiss when its animation finishes. Dismiss re-enables map selection and selects
 * the stored level.
 */
using UnityEngine;
using UnityEngine.UI;
using HOTween;

public class MLPUIChestMapReward : MLPUIManager
{
	public Image RewardImage;
	
	public static int LevelID;
	
	public static string storeItemId;
	
	#region UnityLifeCircle
	
	protected override void OnEnable ()
	{
		base.OnEnable();
		
		Init();
		
	}

	protected override void OnDisable ()
	{
		base.OnDisable();
	}
	
	#endregion

	public override void Init ()
	{
		base.Init ();

		if(animator != null)
		{
			animator.enabled = true;
		}
		
		AnimationFinishedCallback = delegate (MLPAnimatorCallbackReceiver uimanager)
		{
			Dismiss();
		};

		RewardImage.overrideSprite = GetRewardSprite();
	}
	
	public override void Dismiss (bool clearQueue = false, System.Action<MLPAnimatorCallbackReceiver> DismissCallback = null)
	{
		base.Dismiss (clearQueue, DismissCallback);
		
		Singleton<MLPMapUIManager>.Instance.EnableSelection = true;

		Singleton<MLPMapUIManager>.Instance.SelectLevel(LevelID, null);
	}
	
	protected Sprite GetRewardSprite()
	{
		Sprite rewardSprite = null;
		MLPStoreItemData chestReward = Singleton<MLPStoreManager>.Instance.GetItem(storeItemId);

		if(chestReward != null)
		{
			// The sprite stays null when the id matches no store item.
			rewardSprite = chestReward.ItemImage;
		}
		
		return rewardSprite;
	}
	
	public static void PreConfig(string itemId, int levelID)
	{
		storeItemId = itemId;
		LevelID = levelID;
	}
}
