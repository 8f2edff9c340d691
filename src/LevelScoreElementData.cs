/// <summary>
/// One line of a score ranking: a player and its score, compared with the current player.
/// </summary>
public class LevelScoreElementData : MLPUIScrollElementData
{
	public MLPSocialPlayer Player { get; protected set; }
	public MLPSocialPlayer CurrentPlayer { get; protected set; }
	public float Score { get; protected set; }

	public LevelScoreElementData(MLPSocialPlayer player, float score, MLPSocialPlayer currentPlayer)
	{
		Player = player;
		Score = score;
		CurrentPlayer = currentPlayer;
	}

	/// <summary>
	/// True when this line is the current player's.
	/// </summary>
	public bool IsCurrentPlayer
	{
		get
		{
			return Player != null && CurrentPlayer != null && Player.Id == CurrentPlayer.Id;
		}
	}

	/// <summary>
	/// Higher scores first.
	/// </summary>
	public override int CompareTo(object other)
	{
		int result = -1;

		if (other != null && other is LevelScoreElementData)
		{
			result = ((LevelScoreElementData)other).Score.CompareTo(Score);
		}

		return result;
	}
}
