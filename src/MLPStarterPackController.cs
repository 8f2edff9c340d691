/// <summary>
/// The starter pack purchase, kept in the player's data.
/// </summary>
public static class MLPStarterPackController
{
	public static void SetStarterPackBought(bool bought)
	{
		MLPPlayerManager playerManager = Singleton<MLPPlayerManager>.Instance;
		playerManager.PlayerData.StarterPack_Unlocked = bought;
		playerManager.SaveData(true);
	}
}
