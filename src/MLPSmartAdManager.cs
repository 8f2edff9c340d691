using UnityEngine;

/// <summary>
/// Decides, from the "smart_ads" section of the game's config, whether interstitial ads are shown to this player.
/// </summary>
public class MLPSmartAdManager : Singleton<MLPSmartAdManager>
{
	/// <summary>
	/// PlayerPrefs key set to 1 by the analytics when the player has paid for a purchase.
	/// </summary>
	protected const string PREF_PAY_USER = "PayUser";

	/// <summary>
	/// PlayerPrefs key of this player's fixed draw (0-99) compared with the share of players who see the ads.
	/// </summary>
	protected const string PREF_USER_PERCENTAGE = "SmartAdsUserPercentage";

	protected MLPSmartAdManager() { }

	/// <summary>
	/// Whether the interstitials between games may be shown.
	/// </summary>
	public bool MustShowInterstitials()
	{
		MLPConfigManager.SmartAdsConfigData smartAds = Singleton<MLPConfigManager>.Instance.SmartAds;
		return smartAds != null && smartAds.ActivatedGameAd && IsTargetUser(smartAds);
	}

	/// <summary>
	/// Whether the interstitial on the start of the app may be shown.
	/// </summary>
	public bool MustShowInterstitialsOnStart()
	{
		MLPConfigManager.SmartAdsConfigData smartAds = Singleton<MLPConfigManager>.Instance.SmartAds;
		return smartAds != null && smartAds.ActivatedStartAd && IsTargetUser(smartAds);
	}

	/// <summary>
	/// The player has gone far enough, is not a payer (unless payers get the ads too) and falls in the share of players who see them.
	/// </summary>
	protected bool IsTargetUser(MLPConfigManager.SmartAdsConfigData smartAds)
	{
		bool levelReached = Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId() >= smartAds.MinLevelToShow;
		bool payUser = PlayerPrefs.GetInt(PREF_PAY_USER, 0) == 1;

		int userPercentage = PlayerPrefs.GetInt(PREF_USER_PERCENTAGE, -1);
		if (userPercentage < 0)
		{
			userPercentage = Random.Range(0, 100);
			PlayerPrefs.SetInt(PREF_USER_PERCENTAGE, userPercentage);
		}

		return levelReached && (!payUser || smartAds.ApplyToPayUsers) && userPercentage < smartAds.PercentageToAppear;
	}
}
