using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player as a social network knows it: the local user or one of the friends, with the progress (PlayerData) the network holds for it.
/// </summary>
[System.Serializable]
public class MLPSocialPlayer
{
	public string Id;
	public string Name;
	public string FirstName;
	public string LastName;
	public string FBUserID;
	public MLPPlayerData PlayerData;

	/// <summary>
	/// The picture the network gives for this player; null when there is none.
	/// </summary>
	public Sprite Avatar;

	/// <summary>
	/// The picture to show: the network picture, or else the pony the player chose (its border), or else the game's
	/// own avatar with this player's id.
	/// </summary>
	public virtual Sprite GetAvatarSprite()
	{
		Sprite sprite = Avatar;
		if (sprite == null && PlayerData != null && PlayerData.BaseBorder > MLPAvatarManager.DEFAULT_BORDER_NUM)
		{
			sprite = Singleton<MLPAvatarManager>.Instance.GetAvatarSprite(PlayerData.BaseBorder);
		}
		if (sprite == null && Id != null)
		{
			MLPFakeUserAvatarImageSet avatarSet = MLPSocialManager.Instance.UserAvatarSet;
			if (avatarSet != null)
			{
				sprite = avatarSet.GetAvatar(Id);
			}
		}
		return sprite;
	}

	/// <summary>
	/// The score of a played level, or -1 when the player has not played it.
	/// </summary>
	public float GetLevelScore(int levelId)
	{
		float score = -1;
		if (PlayerData != null)
		{
			MLPPlayerLevelData level = PlayerData.GetLevel(levelId);
			if (level != null)
			{
				score = level.Score;
			}
		}
		return score;
	}

	/// <summary>
	/// The scores of the played levels by level id, or null when there are none.
	/// </summary>
	public Dictionary<int, float> Scores()
	{
		Dictionary<int, float> scores = null;
		if (PlayerData != null && PlayerData.LevelsData != null && PlayerData.LevelsData.Count > 0)
		{
			scores = new Dictionary<int, float>();
			foreach (MLPPlayerLevelData level in PlayerData.LevelsData)
			{
				if (level != null)
				{
					scores[level.Id] = level.Score;
				}
			}
		}
		return scores;
	}

	/// <summary>
	/// The best score in the infinite (Discord) mode.
	/// </summary>
	public float GetInfiniteScore()
	{
		float score = 0;
		if (PlayerData != null)
		{
			score = PlayerData.Score_InfiniteMode;
		}
		return score;
	}
}
