using System;
using UnityEngine;
using Match3BoardClasses;

/// <summary>
/// A cell of the board, holding (or not) a tile.
/// </summary>
public class Match3BoardPiece : MonoBehaviour
{
	/// <summary>
	/// Raised when the tile of a board piece has been destroyed.
	/// </summary>
	public static event Action<Match3BoardPiece, DefaultTile> OnTileDestroyed;

	/// <summary>
	/// Raised when the tile of a board piece has been removed from the board (without destroying it).
	/// </summary>
	public static event Action<Match3BoardPiece, DefaultTile> OnTileRemoved;

	public BoardPieceType boardPieceType;

	/// <summary>
	/// An empty board piece is a hole in the board: it never holds a tile.
	/// </summary>
	public bool IsEmpty;

	/// <summary>
	/// Whether the tile on this board piece may be destroyed.
	/// </summary>
	public bool AllowTileDestroy = true;

	public BoardPosition BoardPosition;

	[HideInInspector]
	public BoardData Board;

	[HideInInspector]
	public Match3BoardRenderer BoardRenderer;

	[HideInInspector]
	public DefaultTile Tile;

	/// <summary>
	/// Whether a booster may be spawned on this board piece: it holds a tile that may be destroyed.
	/// </summary>
	public bool CanSpawnBooster()
	{
		return !IsEmpty && AllowTileDestroy && Tile != null && Tile.IsDestructible && !Tile.IsDestroying;
	}

	public void RaiseOnTileDestroyed(DefaultTile tile)
	{
		if (OnTileDestroyed != null)
		{
			OnTileDestroyed(this, tile);
		}
	}

	public void RaiseOnTileRemoved(DefaultTile tile)
	{
		if (OnTileRemoved != null)
		{
			OnTileRemoved(this, tile);
		}
	}
}
