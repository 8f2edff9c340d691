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

	/// <summary>
	/// The rule that fills the board with new tiles (by the level's tiles probabilities unless it names a tile).
	/// </summary>
	public TileSpawnRule SpawnRule = new TileSpawnRule();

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

	protected BoardData Board
	{
		get
		{
			return Match3BoardGameLogic.Instance.BoardData;
		}
	}

	/// <summary>
	/// Creates the board pieces of the board data by its layout and places them on screen.
	/// </summary>
	public virtual void SetupBoard(BoardData board)
	{
		tileCounters.Clear();
		for (int row = 0; row < board.NumRows; row++)
		{
			for (int col = 0; col < board.NumColumns; col++)
			{
				BoardPieceType pieceType;
				if (board.GetLayoutPieceType(row, col, out pieceType))
				{
					Match3BoardPiece boardPiece = board.Provider.GetBoardPiece(pieceType);
					boardPiece.name = string.Format("[{0},{1}]", row, col);
					boardPiece.transform.parent = cachedTransform;
					boardPiece.transform.localPosition = new Vector3(col * horizontalTileDistance, -row * verticalTileDistance, 0f);
					boardPiece.BoardPosition = new BoardPosition(row, col);
					boardPiece.Board = board;
					boardPiece.BoardRenderer = this;
					board[row, col] = boardPiece;
				}
			}
		}
	}

	/// <summary>
	/// Puts a new tile on every board piece that may hold one and has none, then tells that the board is set up.
	/// </summary>
	public virtual void PopulateBoard()
	{
		Board.ApplyActionToAll(delegate(Match3BoardPiece boardPiece) {
			if (!boardPiece.IsEmpty && boardPiece.Tile == null)
			{
				AttachTileToBoardAt(boardPiece, SpawnRule.SpawnNewTile(true, boardPiece, null), true, true, true);
			}
		}, true);

		if (OnBoardFinishedSetup != null)
		{
			OnBoardFinishedSetup(this);
		}
	}

	/// <summary>
	/// The tiles fall down their columns onto the board pieces left free, and new tiles fill the board pieces left at the top.
	/// </summary>
	public virtual void DropAndSpawnTiles()
	{
		BoardData board = Board;
		for (int col = 0; col < board.NumColumns; col++)
		{
			int freeRow = -1;
			for (int row = board.NumRows - 1; row >= 0; row--)
			{
				Match3BoardPiece boardPiece = board[row, col];
				if (boardPiece == null || boardPiece.IsEmpty)
				{
					continue;
				}
				if (boardPiece.Tile == null)
				{
					if (freeRow < 0)
					{
						freeRow = row;
					}
				}
				else if (freeRow >= 0)
				{
					DefaultTile tile = boardPiece.Tile;
					boardPiece.Tile = null;
					AttachTileToBoardAt(board[freeRow, col], tile, false, true, false);
					freeRow = NextFreeRow(board, freeRow, col);
				}
			}
			for (int row = freeRow; row >= 0; row = NextFreeRow(board, row, col))
			{
				AttachTileToBoardAt(board[row, col], SpawnRule.SpawnNewTile(false, board[row, col], null), false, true, true);
			}
		}
	}

	/// <summary>
	/// The next board piece up the column that may hold a tile (-1: none).
	/// </summary>
	protected int NextFreeRow(BoardData board, int row, int col)
	{
		for (row--; row >= 0; row--)
		{
			if (board[row, col] != null && !board[row, col].IsEmpty)
			{
				return row;
			}
		}
		return -1;
	}

	/// <summary>
	/// Puts a tile on the board piece at the given row and column.
	/// </summary>
	public virtual void AttachTileToBoardAt(int row, int col, DefaultTile tile, bool isBoardSetup)
	{
		AttachTileToBoardAt(Board[row, col], tile, isBoardSetup, true, false);
	}

	/// <summary>
	/// Puts a tile on a board piece.
	/// </summary>
	public virtual void AttachTileToBoardAt(Match3BoardPiece boardPiece, DefaultTile tile, bool isBoardSetup, bool resetPosition, bool updateTileCounter)
	{
		if (tile.cachedTransform == null)
		{
			tile.InitComponent();
		}
		tile.cachedTransform.parent = cachedTransform;
		if (resetPosition)
		{
			tile.cachedTransform.position = boardPiece.transform.position;
		}
		if (updateTileCounter)
		{
			IncrementTileCounter(tile.TileType, tile.TileColor);
		}
		boardPiece.Tile = tile;
		tile.BoardPiece = boardPiece;
		tile.Board = boardPiece.Board;
		tile.BoardRenderer = this;
		tile.InitTile();
	}

	/// <summary>
	/// Creates a tile of the given type and colour on the board piece at the given position.
	/// </summary>
	public virtual DefaultTile SpawnSpecificTileAt(BoardPosition position, TileType tileType, TileColorType tileColor)
	{
		// The level holds one colourless tile that destroys a colour: it is given the colour asked for.
		DefaultTile tile = Board.Provider.GetTile<DefaultTile>(tileType, tileType == TileType.CHANGE_COLOR ? TileColorType.None : tileColor);
		if (tile != null)
		{
			AttachTileToBoardAt(Board[position.row, position.col], tile, false, true, true);
			if (tile is DestroyTilesByColor && tileColor != TileColorType.None)
			{
				((DestroyTilesByColor)tile).SetDestroyColor(tileColor);
			}
		}
		return tile;
	}
}
