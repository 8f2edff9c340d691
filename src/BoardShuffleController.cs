using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shuffles the board when no match is left.
/// </summary>
public class BoardShuffleController : MonoBehaviour
{
	/// <summary>
	/// Raised when the board starts to be shuffled.
	/// </summary>
	public static event Action OnBoardShuffleStarted;

	/// <summary>
	/// Most shuffles tried to get a board with a match.
	/// </summary>
	public int MaxAttempts = 20;

	/// <summary>
	/// Moves the tiles that may be moved to other board pieces until the board has a match.
	/// </summary>
	/// <returns>False when no shuffle gave a match.</returns>
	public virtual bool ShuffleBoard(BoardData board, AbstractMatchesFinder matchesFinder)
	{
		if (OnBoardShuffleStarted != null)
		{
			OnBoardShuffleStarted();
		}

		List<Match3BoardPiece> boardPieces = new List<Match3BoardPiece>();
		List<DefaultTile> tiles = new List<DefaultTile>();
		board.ApplyActionToAll(delegate(Match3BoardPiece boardPiece) {
			if (boardPiece.Tile != null && boardPiece.Tile.CanBeMovedOnReshuffle)
			{
				boardPieces.Add(boardPiece);
				tiles.Add(boardPiece.Tile);
			}
		}, true);

		for (int attempt = 0; attempt < MaxAttempts; attempt++)
		{
			for (int i = tiles.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				DefaultTile tile = tiles[i];
				tiles[i] = tiles[j];
				tiles[j] = tile;
			}
			for (int i = 0; i < tiles.Count; i++)
			{
				Match3BoardGameLogic.Instance.BoardRenderer.AttachTileToBoardAt(boardPieces[i], tiles[i], false, true, false);
			}
			if (matchesFinder.FindMatches())
			{
				return true;
			}
		}
		return false;
	}
}
