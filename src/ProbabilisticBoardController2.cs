using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chooses the tiles that fall into the board, by the probabilities the level gives them.
/// </summary>
public class ProbabilisticBoardController2 : MonoBehaviour
{
	protected static ProbabilisticBoardController2 instance;

	public static ProbabilisticBoardController2 Instance
	{
		get
		{
			return instance;
		}
	}

	protected virtual void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Chooses a tile by the probabilities of the level's tiles data.
	/// </summary>
	/// <returns>The index of the chosen tile in the tiles data.</returns>
	/// <param name="excludedColors">Colours not to choose (null: none).</param>
	public int GetRandomTilePrefab(List<TileColorType> excludedColors)
	{
		List<LevelTilesData> tilesData = Match3BoardGameLogic.Instance.BoardData.Provider.tilesData;

		float total = 0f;
		for (int i = 0; i < tilesData.Count; i++)
		{
			if (IsAllowed(tilesData[i], excludedColors))
			{
				total += tilesData[i].probability;
			}
		}

		float value = Random.Range(0f, total);
		int result = -1;
		for (int i = 0; i < tilesData.Count; i++)
		{
			if (IsAllowed(tilesData[i], excludedColors) && tilesData[i].probability > 0f)
			{
				result = i;
				value -= tilesData[i].probability;
				if (value < 0f)
				{
					break;
				}
			}
		}
		return result;
	}

	protected bool IsAllowed(LevelTilesData data, List<TileColorType> excludedColors)
	{
		return data.tile != null && (excludedColors == null || !excludedColors.Contains(data.tile.TileColor));
	}
}
