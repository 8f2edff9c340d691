using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Helpers shared by the popups and the HUDs.
/// </summary>
public static class MLPUIUtils
{
	public const string PREF_FIRST_DAY_PRIZE_CLAIMED = "pref_first_day_prize_claimed";

	#region Animators

	/// <summary>
	/// Waits the delay, then disables the animator (run it as a coroutine).
	/// </summary>
	public static IEnumerator DisableAnimator(Animator animator, float delay)
	{
		yield return new WaitForSeconds(delay);

		if (animator != null)
		{
			animator.enabled = false;
		}
	}

	#endregion

	#region Texts

	/// <summary>
	/// A number as the UI shows it: rounded, with group separators.
	/// </summary>
	public static string GetUINumber(float number)
	{
		return Mathf.RoundToInt(number).ToString("#,0");
	}

	/// <summary>
	/// The font size (or, with min, the smallest size) of the story texts for the current language: each language
	/// file gives it per orientation; 0 when it gives none (the text keeps its own size).
	/// </summary>
	public static int GetTextSizeByLanguage(GM3ScreenOrientation orientation, bool min = false)
	{
		string key = "STORY_TEXT_SIZE_" + (orientation == GM3ScreenOrientation.Landscape ? "LANDSCAPE" : "PORTRAIT") + (min ? "_MIN" : string.Empty);
		int size;
		if (!int.TryParse(SmartLocalization.LanguageManager.Instance.GetTextValue(key), out size))
		{
			size = 0;
		}
		return size;
	}

	#endregion

	#region First day prize

	/// <summary>
	/// True on the prize day set by the config (app_config), until the player has claimed the prize.
	/// </summary>
	public static bool MustClaimFirstDayPrize()
	{
		MLPConfigManager.AppConfigData config = Singleton<MLPConfigManager>.Instance.AppConfig;

		return config != null
			&& config.UnlockFirstDayPrize
			&& config.FirstDayPrizeDate.Date == DateTime.Now.Date
			&& PlayerPrefs.GetInt(PREF_FIRST_DAY_PRIZE_CLAIMED, 0) == 0;
	}

	/// <summary>
	/// Gives the prize of the config (its coins) and keeps it claimed.
	/// </summary>
	public static void ClaimFirstDayPrize()
	{
		Singleton<MLPPlayerManager>.Instance.AddMoney(Singleton<MLPConfigManager>.Instance.AppConfig.FirstDayPrize, true);
		PlayerPrefs.SetInt(PREF_FIRST_DAY_PRIZE_CLAIMED, 1);
	}

	#endregion

	#region Starter pack

	/// <summary>
	/// The store sells a starter pack.
	/// </summary>
	public static bool IsStarterPackAvailable()
	{
		return Singleton<MLPStoreManager>.Instance.GetStarterPack() != null;
	}

	/// <summary>
	/// The starter pack is sold and the player has not bought it yet.
	/// </summary>
	public static bool IsStarterPackEnabled()
	{
		return IsStarterPackAvailable() && !Singleton<MLPPlayerManager>.Instance.HasStarterPackUnlocked();
	}

	#endregion
}
