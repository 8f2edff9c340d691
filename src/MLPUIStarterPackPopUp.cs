using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The starter pack offer: the player picks a pony and buys the pack; once it is paid, the pack is the player's
/// and the pony's border frames the player's avatar.
/// </summary>
public class MLPUIStarterPackPopUp : MLPUIManager
{
	/// <summary>
	/// The pony chosen last (its number), as the purchase's analytics read it.
	/// </summary>
	public const string PREF_AVATAR_SELECTED = "AvatarSelected";

	public MLPStarterPackAvatarSelector AvatarSelector;
	public Text PriceText;
	public GameObject BuyingOverlay;

	#region Init
	public override void Init()
	{
		base.Init();

		ShowBuyingOverlay(false);
		AvatarSelector.Init();

		MLPStoreItemData starterPack = Singleton<MLPStoreManager>.Instance.GetStarterPack();
		if (PriceText != null && starterPack != null)
		{
			PriceText.text = starterPack.PriceString;
		}
	}
	#endregion

	#region Unity
	protected override void OnEnable()
	{
		base.OnEnable();

		MLPStoreManager.OnStoreItemBuySuccess += HandleOnStoreItemBuySuccess;
		MLPStoreManager.OnStoreItemBuyFailed += HandleOnStoreItemBuyEnded;
		MLPStoreManager.OnStoreItemBuyCancelled += HandleOnStoreItemBuyEnded;
		Init();
	}

	protected override void OnDisable()
	{
		MLPStoreManager.OnStoreItemBuySuccess -= HandleOnStoreItemBuySuccess;
		MLPStoreManager.OnStoreItemBuyFailed -= HandleOnStoreItemBuyEnded;
		MLPStoreManager.OnStoreItemBuyCancelled -= HandleOnStoreItemBuyEnded;

		base.OnDisable();
	}
	#endregion

	#region Orientation
	protected override MLPPopUpType GetPortraitType()
	{
		return MLPPopUpType.StarterPack;
	}

	protected override MLPPopUpType GetLandscapeType()
	{
		return MLPPopUpType.StarterPackLandscape;
	}
	#endregion

	#region Buy
	/// <summary>
	/// Buys the starter pack with the pony chosen; when the pack is the player's already, the pony chosen becomes
	/// the player's avatar.
	/// </summary>
	public void Buy()
	{
		PlayerPrefs.SetInt(PREF_AVATAR_SELECTED, AvatarSelector.GetBorderNum());

		MLPStoreItemData starterPack = Singleton<MLPStoreManager>.Instance.GetStarterPack();
		if (Singleton<MLPPlayerManager>.Instance.HasStarterPackUnlocked())
		{
			SetAvatar();
		}
		else if (starterPack != null)
		{
			ShowBuyingOverlay(true);
			Singleton<MLPStoreManager>.Instance.BuyItem(starterPack.Id, false, MLPAnalyticsData.MLPStoreAnalyticsData.StoreSource.None);
		}
	}

	protected void HandleOnStoreItemBuySuccess(string itemId, bool continuable, MLPStoreManager.BuyType buyType)
	{
		ShowBuyingOverlay(false);

		MLPStoreItemData starterPack = Singleton<MLPStoreManager>.Instance.GetStarterPack();
		if (starterPack != null && itemId == starterPack.Id)
		{
			MLPStarterPackController.SetStarterPackBought(true);
			SetAvatar();
		}
	}

	/// <summary>
	/// Keeps the pony chosen as the player's avatar (its border) and shows it on the map's HUD.
	/// </summary>
	protected void SetAvatar()
	{
		Singleton<MLPPlayerManager>.Instance.PlayerData.BaseBorder = AvatarSelector.GetBorderNum();
		Singleton<MLPPlayerManager>.Instance.SaveData(true);
		if (MLPUIMapHud.instance != null && MLPUIMapHud.instance.Avatar != null)
		{
			MLPUIMapHud.instance.Avatar.UpdateAvatar();
		}
		ClosePopUp();
	}

	protected void HandleOnStoreItemBuyEnded(string error)
	{
		ShowBuyingOverlay(false);
	}

	protected void ShowBuyingOverlay(bool show)
	{
		if (BuyingOverlay != null)
		{
			BuyingOverlay.SetActive(show);
		}
	}
	#endregion
}
