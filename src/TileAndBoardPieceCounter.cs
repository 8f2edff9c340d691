/*
 * Counts board contents each time Match3BoardGameLogic.OnStartGame fires. It tallies board pieces
 * by type name and tiles by GameObject name across every cell, then logs both tallies.
 */
using UnityEngine;
using System.Collections.Generic;
using Match3BoardClasses;

public class TileAndBoardPieceCounter : MonoBehaviour
{

	public Dictionary<string, int> tiles;
	public Dictionary<string, int> boardPieces;

	void Start()
	{

		// Each invocation replaces both dictionaries, so the counts reflect only the board of that
		// game start.
		Match3BoardGameLogic.OnStartGame += () => {
			tiles = new Dictionary<string, int>();
			boardPieces = new Dictionary<string, int>();

			BoardData bd = Match3BoardGameLogic.Instance.BoardData;

			//go count
			for(int r = 0; r < Match3BoardGameLogic.Instance.BoardData.NumRows; r++)
			{
				for(int c = 0; c < Match3BoardGameLogic.Instance.BoardData.NumColumns; c++)
				{
					Match3BoardPiece boardPiece = bd[r,c];
					
					// Empty cells are counted in neither dictionary.
					if(boardPiece != null)
					{
						
						// board pieces
						if(boardPieces.ContainsKey(boardPiece.boardPieceType.ToString()))
						{
							boardPieces[boardPiece.boardPieceType.ToString()] = boardPieces[boardPiece.boardPieceType.ToString()] + 1;
						}
						else
						{
							boardPieces.Add(boardPiece.boardPieceType.ToString(), 1);
						}

						//tiles
						if(boardPiece.Tile != null)
						{
	
							// Keyed by GameObject name, so tiles sharing a name are counted
							// together.
							if(tiles.ContainsKey(boardPiece.Tile.name))
							{
								tiles[boardPiece.Tile.name] = tiles[boardPiece.Tile.name] + 1;
							}
							else
							{
								tiles.Add(boardPiece.Tile.name, 1);
							}

						}
					}
				}
			}


			string boardDebug = "Pieces: \n";
			foreach (var piece in boardPieces) {
				boardDebug += piece.Key + " - " + piece.Value + "\n"; 
			}
			// Each summary is one line per key, written as "key - count".
			Debug.LogError(boardDebug);

			string tilesDebug = "Tiles: \n";
			foreach (var tile in tiles) {
				tilesDebug += tile.Key + " - " + tile.Value + "\n"; 
			}
			Debug.LogError(tilesDebug);
	


		};

	}
	
}
