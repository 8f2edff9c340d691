using System;
using UnityEngine;

/// <summary>
/// Win condition: destroy a number of tiles of a type and/or colour.
/// </summary>
public class DestroyTileWinCondition : AbstractWinCondition
{
	public int MinTiles;

	public bool CheckTileType;
	public TileType TileType;

	public bool CheckTileColor;
	public TileColorType TileColor;

	/// <summary>
	/// Whether the tiles removed from the board (not destroyed) count too.
	/// </summary>
	public bool CheckRemove;

	protected int tilesDestroyed;

	protected virtual void OnEnable()
	{
		Match3BoardPiece.OnTileDestroyed += HandleOnTileDestroyed;
		Match3BoardPiece.OnTileRemoved += HandleOnTileRemoved;
	}

	protected virtual void OnDisable()
	{
		Match3BoardPiece.OnTileDestroyed -= HandleOnTileDestroyed;
		Match3BoardPiece.OnTileRemoved -= HandleOnTileRemoved;
	}

	public override int GetObjectivesLeft()
	{
		return Mathf.Max(0, MinTiles - tilesDestroyed);
	}

	public override bool IsTileBelong(DefaultTile tile)
	{
		return tile != null && (!CheckTileType || tile.TileType == TileType) && (!CheckTileColor || tile.TileColor == TileColor);
	}

	public override void Tweak(int value)
	{
		MinTiles = value;
		RaiseOnConditionUpdated(true);
	}

	public override void Complete()
	{
		tilesDestroyed = MinTiles;
		RaiseOnConditionUpdated(true);
	}

	protected virtual void HandleOnTileDestroyed(Match3BoardPiece boardPiece, DefaultTile tile)
	{
		CountTile(tile);
	}

	protected virtual void HandleOnTileRemoved(Match3BoardPiece boardPiece, DefaultTile tile)
	{
		if (CheckRemove)
		{
			CountTile(tile);
		}
	}

	protected void CountTile(DefaultTile tile)
	{
		if (IsTileBelong(tile))
		{
			tilesDestroyed++;
			RaiseOnConditionUpdated(false);
		}
	}
}
