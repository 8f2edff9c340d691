using System.Collections.Generic;

/// <summary>
/// The ranking of the friends' scores in one level, the player included.
/// </summary>
public class MLPUILevelScoresScrollController : MLPUIScrollController<LevelScoreElementData, MLPUILevelScoresElement>
{
	public int MaxFriends = 10;

	protected int levelId;

	public void Init(MLPUILevelScoresElement elementPrefab, int levelId)
	{
		this.levelId = levelId;
		Init(elementPrefab);
	}

	public override void LoadData()
	{
		base.LoadData();

		MLPSocialPlayer player = Singleton<MLPSocialManager>.Instance.GetPlayer(MLPSocialNetwork.Facebook);
		if (player == null)
		{
			player = Singleton<MLPSocialManager>.Instance.GetPlayer(MLPSocialNetwork.FakeNetwork);
		}

		LoadAsyncData(player, Singleton<MLPSocialManager>.Instance.GetLevelRanking(MLPSocialNetwork.Facebook, levelId));
	}

	/// <summary>
	/// Fills the data with the friends' scores and the player's, best first.
	/// </summary>
	public void LoadAsyncData(MLPSocialPlayer player, List<MLPSocialPlayer> levelFriends)
	{
		Data = new List<LevelScoreElementData>();
		bool playerAdded = false;

		if (levelFriends != null)
		{
			for (int i = 0; i < levelFriends.Count && i < MaxFriends; i++)
			{
				MLPSocialPlayer friend = levelFriends[i];
				if (friend != null)
				{
					playerAdded |= player != null && friend.Id == player.Id;
					Data.Add(new LevelScoreElementData(friend, friend.GetLevelScore(levelId), player));
				}
			}
		}

		if (!playerAdded && player != null && player.GetLevelScore(levelId) > 0)
		{
			Data.Add(new LevelScoreElementData(player, player.GetLevelScore(levelId), player));
		}

		Data.Sort();

		for (int i = 0; i < Data.Count; i++)
		{
			Data[i].ElementIndex = i;
		}
	}
}
