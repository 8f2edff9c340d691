using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's input: the player taps a tile to destroy its island.
/// </summary>
public class MLPTileTapInput : AbstractTileInput
{
	/// <summary>
	/// Raised when a tapped tile makes no match.
	/// </summary>
	public static event Action<DefaultTile> OnTapTileFail;

	/// <summary>
	/// A tap on the screen (FingerGestures' tap recognizer): the tile, or board piece, it selected.
	/// </summary>
	void OnTap(TapGesture gesture)
	{
		if (gesture.Selection == null)
		{
			return;
		}
		DefaultTile tile = gesture.Selection.GetComponent<DefaultTile>();
		Match3BoardPiece boardPiece = gesture.Selection.GetComponent<Match3BoardPiece>();
		if (tile == null && boardPiece != null)
		{
			tile = boardPiece.Tile;
		}
		TapTile(tile);
	}

	/// <summary>
	/// The player taps a tile: its island is matched (a special tile goes off); a tile without a match only shows the failed tap.
	/// </summary>
	public virtual void TapTile(DefaultTile tile)
	{
		Match3BoardGameLogic logic = Match3BoardGameLogic.Instance;
		if (tile == null || tile.IsDestroying || disableCounter > 0 || logic == null || !logic.CanPlay())
		{
			return;
		}

		// A power up selected in the HUD is aimed at the tile instead.
		PowerUpProvider powerUps = logic.BoardData.PowerUpProvider;
		if (powerUps != null && powerUps.currentPowerUp != null)
		{
			MLPTilePowerUp tilePowerUp = powerUps.currentPowerUp as MLPTilePowerUp;
			if (tilePowerUp != null)
			{
				tilePowerUp.TapTile(tile);
			}
			return;
		}

		if (tile.TileType == TileType.NORMAL)
		{
			List<MatchData> matches = logic.MatchesFinder.FindMatchesFromTile(tile);
			if (matches.Count == 0)
			{
				if (OnTapTileFail != null)
				{
					OnTapTileFail(tile);
				}
				return;
			}
			logic.NewMove();
			matches[0].rule.RaiseMatchActions(matches[0].tiles);
		}
		else
		{
			logic.NewMove();
			tile.Destroy();
		}
		logic.TryCheckStableBoard();
	}
}
