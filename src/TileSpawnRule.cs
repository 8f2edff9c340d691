using System;
using System.Collections.Generic;

/// <summary>
/// A rule that creates new tiles (of a type and colour) for the board.
/// </summary>
[Serializable]
public class TileSpawnRule
{
	public TileType TileType;
	public TileColorType TileColor;

	/// <summary>
	/// Creates a new tile following the rule.
	/// </summary>
	/// <param name="isBoardSetup">Whether the board is being set up.</param>
	/// <param name="boardPiece">The board piece the tile is for, if known.</param>
	/// <param name="excludedColors">Colours the new tile must not have.</param>
	public virtual DefaultTile SpawnNewTile(bool isBoardSetup, Match3BoardPiece boardPiece, List<TileColorType> excludedColors)
	{
		BoardDataProvider provider = Match3BoardGameLogic.Instance.BoardData.Provider;
		if (TileType != TileType.NORMAL || TileColor != TileColorType.None)
		{
			return provider.GetTile<DefaultTile>(TileType, TileColor);
		}

		int index = ProbabilisticBoardController2.Instance.GetRandomTilePrefab(excludedColors);
		if (index < 0)
		{
			index = ProbabilisticBoardController2.Instance.GetRandomTilePrefab(null);
		}
		DefaultTile prefab = provider.GetTilePrebabForIndex<DefaultTile>(index);
		return provider.GetTile<DefaultTile>(prefab.TileType, prefab.TileColor);
	}
}
