using System;
using System.Collections.Generic;
using UnityEngine;
using Match3BoardClasses;
using Match3.Scripts.Game.Control.Board;

/// <summary>
/// Builds the board on screen from the board data and places the tiles on it.
/// </summary>
public class Match3BoardRenderer : MonoBehaviour
{
	/// <summary>
	/// Raised when the board has been built.
	/// </summary>
	public static event Action<Match3BoardRenderer> OnBoardFinishedSetup;

	public float horizontalTileDistance = 1f;
	public float verticalTileDistance = 1f;

	[HideInInspector]
	public Transform cachedTransform;

	/// <summary>
	/// Number of tiles put on the board, by type and colour.
	/// </summary>
	protected Dictionary<TileCounterKey, int> tileCounters = new Dictionary<TileCounterKey, int>();

	protected virtual void Awake()
	{
		cachedTransform = transform;
	}

	/// <summary>
	/// Counts one more tile of the given type and colour on the board.
	/// </summary>
	public void IncrementTileCounter(TileType tileType, TileColorType tileColor)
	{
		TileCounterKey key = new TileCounterKey(tileType, tileColor);
		int count = 0;
		tileCounters.TryGetValue(key, out count);
		tileCounters[key] = count + 1;
	}

	/// <summary>
	/// Puts a tile on the board piece at the given row and column.
	/// </summary>
	public virtual void AttachTileToBoardAt(int row, int col, DefaultTile tile, bool isBoardSetup)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Puts a tile on a board piece.
	/// </summary>
	public virtual void AttachTileToBoardAt(Match3BoardPiece boardPiece, DefaultTile tile, bool isBoardSetup, bool resetPosition, bool updateTileCounter)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Creates a tile of the given type and colour on the board piece at the given position.
	/// </summary>
	public virtual DefaultTile SpawnSpecificTileAt(BoardPosition position, TileType tileType, TileColorType tileColor)
	{
		throw new NotImplementedException();
	}
}
