using System;
using UnityEngine;

/// <summary>
/// The data of a level's board: its size and board pieces, and the sets and providers the level uses
/// (tiles, borders, power ups).
/// </summary>
public class BoardData : MonoBehaviour
{
	/// <summary>
	/// Number of colours the board's tiles can have.
	/// </summary>
	public static int maxNumBoardColors;

	/// <summary>
	/// Version of the level, as sent to the analytics.
	/// </summary>
	public string version;

	public int NumRows;
	public int NumColumns;

	/// <summary>
	/// The board's shape, one string a row: each character is the BoardPieceType (as a digit) of the board
	/// piece at that column, '#' where the board has none. No layout: every board piece is Normal.
	/// </summary>
	public string[] Layout = new string[0];

	public BoardDataProvider Provider;
	public BorderSet BorderSet;
	public PowerUpSet PowerUpSet;
	public PowerUpProvider PowerUpProvider;

	protected Match3BoardPiece[,] boardPieces;

	/// <summary>
	/// The board piece at the given row and column (null where the board has none).
	/// </summary>
	public Match3BoardPiece this[int row, int col]
	{
		get
		{
			if (boardPieces == null)
			{
				return null;
			}
			return boardPieces[row, col];
		}
		set
		{
			if (boardPieces == null)
			{
				boardPieces = new Match3BoardPiece[NumRows, NumColumns];
			}
			boardPieces[row, col] = value;
		}
	}

	/// <summary>
	/// The board piece at the given row and column; null outside the board or where it has none.
	/// </summary>
	public Match3BoardPiece GetBoardPiece(int row, int col)
	{
		if (row < 0 || col < 0 || row >= NumRows || col >= NumColumns)
		{
			return null;
		}
		return this[row, col];
	}

	/// <summary>
	/// The type of the board piece the layout gives at the given row and column; false where the board has none.
	/// </summary>
	public bool GetLayoutPieceType(int row, int col, out BoardPieceType pieceType)
	{
		pieceType = BoardPieceType.Normal;
		if (Layout == null || row >= Layout.Length)
		{
			return Layout == null || Layout.Length == 0;
		}
		if (col >= Layout[row].Length || !char.IsDigit(Layout[row][col]))
		{
			return false;
		}
		pieceType = (BoardPieceType)(Layout[row][col] - '0');
		return true;
	}

	/// <summary>
	/// Applies an action to every board piece, row by row.
	/// </summary>
	/// <param name="action">The action.</param>
	/// <param name="ignoreNullPieces">If set to <c>true</c> the places without board piece are skipped; else the action gets null for them.</param>
	public void ApplyActionToAll(Action<Match3BoardPiece> action, bool ignoreNullPieces = false)
	{
		for (int row = 0; row < NumRows; row++)
		{
			for (int col = 0; col < NumColumns; col++)
			{
				Match3BoardPiece boardPiece = this[row, col];
				if (boardPiece != null || !ignoreNullPieces)
				{
					action(boardPiece);
				}
			}
		}
	}
}
