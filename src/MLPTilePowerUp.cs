using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A power up the player aims at a tile of the board: it destroys that tile with the tiles around it
/// (a square, its row or its column), or every tile of the tile's colour.
/// </summary>
public class MLPTilePowerUp : BasicPowerUp
{
	/// <summary>
	/// Rows above and below the tile destroyed with it (-1: the whole column).
	/// </summary>
	public int RowsAround;

	/// <summary>
	/// Columns left and right of the tile destroyed with it (-1: the whole row).
	/// </summary>
	public int ColumnsAround;

	/// <summary>
	/// Destroys every tile of the colour of the tile instead.
	/// </summary>
	public bool SameColor;

	/// <summary>
	/// The tile the power up is aimed at.
	/// </summary>
	protected DefaultTile targetTile;

	/// <summary>
	/// The player aims the power up at a tile: it is used on it.
	/// </summary>
	public virtual void TapTile(DefaultTile tile)
	{
		if (targetTile != null || tile == null || tile.BoardPiece == null || !CanBeUsed())
		{
			return;
		}
		targetTile = tile;
		affectedTiles = GetAffectedTiles(tile);
		effectPosition = tile.transform;
		StartPowerUpEffects();
	}

	/// <summary>
	/// The tiles the power up destroys when aimed at this tile.
	/// </summary>
	protected virtual List<DefaultTile> GetAffectedTiles(DefaultTile tile)
	{
		List<DefaultTile> result = new List<DefaultTile>();
		int row = tile.BoardPiece.BoardPosition.row;
		int col = tile.BoardPiece.BoardPosition.col;
		tile.Board.ApplyActionToAll(delegate(Match3BoardPiece boardPiece) {
			DefaultTile other = boardPiece.Tile;
			if (other == null || other.IsDestroying || !other.IsDestructible || !boardPiece.AllowTileDestroy)
			{
				return;
			}
			bool affected;
			if (SameColor)
			{
				affected = other.TileColor == tile.TileColor;
			}
			else
			{
				affected = (RowsAround < 0 || Mathf.Abs(boardPiece.BoardPosition.row - row) <= RowsAround) &&
					(ColumnsAround < 0 || Mathf.Abs(boardPiece.BoardPosition.col - col) <= ColumnsAround);
			}
			if (affected)
			{
				result.Add(other);
			}
		}, true);
		return result;
	}

	protected override void DoPowerUp()
	{
		ApplyPowerUp();
		base.DoPowerUp();
	}

	/// <summary>
	/// What the power up does to the board.
	/// </summary>
	protected virtual void ApplyPowerUp()
	{
		foreach (DefaultTile tile in affectedTiles)
		{
			if (tile != null)
			{
				tile.Destroy();
			}
		}
	}

	/// <summary>
	/// Once done, the tiles fall onto the board pieces left free and the game goes on.
	/// </summary>
	protected override void FinishUsingPowerUp()
	{
		base.FinishUsingPowerUp();
		Match3BoardGameLogic.Instance.TryCheckStableBoard();
	}
}
