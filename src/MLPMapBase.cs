using UnityEngine;

/// <summary>
/// A level's base on the adventure map: shows whether the level is locked, playable or completed,
/// its stars, and the map reward (chest) placed on it.
/// </summary>
public class MLPMapBase : MonoBehaviour
{
	#region Variables

	public int LevelId;
	public AudioClip clickSound;

	public TextMesh LevelNumberText;
	public GameObject NormalBase;
	public GameObject LockedBase;
	public GameObject CompletedBase;
	public MLPMapBaseStarsController StarsController;
	public MLPMapRewardController RewardController;

	#endregion

	#region Properties

	/// <summary>
	/// The level asks for more stars than the player has won in all levels.
	/// </summary>
	public bool IsLockedByStars
	{
		get
		{
			bool locked = false;
			MLPLevelData levelData = MLPLevelManager.Instance.GetLevelInfo(LevelId);
			if (levelData != null && levelData.MinStarsToUnlock > 0)
			{
				locked = GetPlayerStars() < levelData.MinStarsToUnlock;
			}
			return locked;
		}
	}

	#endregion

	#region Init

	protected void OnEnable()
	{
		MLPMapPlayer.OnArriveToMapBase += HandleOnArriveToMapBase;
	}

	protected void OnDisable()
	{
		MLPMapPlayer.OnArriveToMapBase -= HandleOnArriveToMapBase;
	}

	/// <summary>
	/// The player's mark has walked to this base: it opens when its level is the next one.
	/// </summary>
	protected void HandleOnArriveToMapBase(MLPMapPlayer mapPlayer, MLPMapBase mapBase)
	{
		if (mapBase == this)
		{
			Init();
		}
	}

	/// <summary>
	/// Shows the base as the player's progress has it: completed, playable (the next level) or locked.
	/// </summary>
	public void Init()
	{
		MLPPlayerManager playerManager = Singleton<MLPPlayerManager>.Instance;

		if (LevelId <= playerManager.GetLastCompletedLevelId())
		{
			ShowCompletedBase();
			if (StarsController != null)
			{
				StarsController.ShowStarsAnimation(playerManager.GetLevelStars(LevelId), false, false);
			}
		}
		else if (LevelId == playerManager.GetNextLevelId())
		{
			ShowNormalBase();
		}
		else
		{
			ShowLockedBase();
		}
	}

	public void SetLevelID(int levelId)
	{
		LevelId = levelId;
		name = "MapBase_" + levelId;

		if (LevelNumberText != null)
		{
			LevelNumberText.text = levelId.ToString();
		}

		Init();
	}

	#endregion

	#region Base states

	public void ShowNormalBase()
	{
		ShowBase(true, false, false);
	}

	public void ShowLockedBase()
	{
		ShowBase(false, true, false);
	}

	public void ShowCompletedBase()
	{
		ShowBase(false, false, true);
	}

	/// <summary>
	/// The level has just been completed for the first time: stars and their coins, animated.
	/// </summary>
	public void WinBase()
	{
		ShowCompletedBase();
		if (StarsController != null)
		{
			StarsController.ShowStarsAnimation(Singleton<MLPPlayerManager>.Instance.GetLevelStars(LevelId), true);
		}
	}

	/// <summary>
	/// The level has just been completed (coming back from it): the coins of its new stars, without the stars animation.
	/// </summary>
	public void WinBaseWithoutAnimation()
	{
		ShowCompletedBase();
		if (StarsController != null)
		{
			StarsController.AddCoinsWithoutStarsAnimation(Singleton<MLPPlayerManager>.Instance.GetLevelStars(LevelId), true);
		}
	}

	/// <summary>
	/// A completed level has been played again: its stars again, with the coins of any new star.
	/// </summary>
	public void ReplayBase()
	{
		WinBase();
	}

	protected void ShowBase(bool normal, bool locked, bool completed)
	{
		if (NormalBase != null)
		{
			NormalBase.SetActive(normal);
		}

		if (LockedBase != null)
		{
			LockedBase.SetActive(locked);
		}

		if (CompletedBase != null)
		{
			CompletedBase.SetActive(completed);
		}
	}

	#endregion

	#region Map reward

	public void EnableReward()
	{
		if (RewardController != null)
		{
			RewardController.EnableChest(LevelId);
		}
	}

	public bool HasMapReward()
	{
		return RewardController != null && RewardController.HasMapReward(LevelId);
	}

	/// <summary>
	/// Gives the chest's reward, once: a claimed chest is gone.
	/// </summary>
	public void ClaimMapReward()
	{
		if (HasMapReward())
		{
			RewardController.ClaimMapReward(LevelId);
		}
	}

	#endregion

	#region Helpers

	protected int GetPlayerStars()
	{
		int stars = 0;
		MLPPlayerData playerData = Singleton<MLPPlayerManager>.Instance.PlayerData;
		if (playerData != null && playerData.LevelsData != null)
		{
			foreach (MLPPlayerLevelData level in playerData.LevelsData)
			{
				if (level != null)
				{
					stars += level.Stars;
				}
			}
		}
		return stars;
	}

	#endregion
}
