/// <summary>
/// The "more lives forever" purchase, kept in the player's data.
/// </summary>
public static class MLPMoreLivesController
{
	public static bool IsMoreLivesBought()
	{
		return Singleton<MLPPlayerManager>.Instance.HasMoreLivesUnlocked();
	}

	public static void SetMoreLivesBought(bool bought)
	{
		MLPPlayerManager playerManager = Singleton<MLPPlayerManager>.Instance;
		playerManager.PlayerData.MoreLives_Unlocked = bought;
		playerManager.SaveData(true);
	}
}
