using System;
using System.Collections.Generic;
using Match3BoardClasses;

/// <summary>
/// The game's matches finder: finds the islands of tiles of the same colour.
/// </summary>
public class MLPColorIslandMatchesFinder : AbstractMatchesFinder
{
	/// <summary>
	/// Whether the finder shows the player the matches found (hints). Off during the tutorials.
	/// </summary>
	public bool HelpEnabled = true;

	/// <summary>
	/// Finds every island of the board that a rule matches.
	/// </summary>
	public override bool FindMatches()
	{
		matchAdvancedData.Clear();
		List<DefaultTile> visited = new List<DefaultTile>();
		boardData.ApplyActionToAll(delegate(Match3BoardPiece boardPiece) {
			if (boardPiece.Tile != null && !visited.Contains(boardPiece.Tile))
			{
				List<DefaultTile> island = GetIsland(boardPiece.Tile);
				visited.AddRange(island);
				MatchRuleBase rule = GetRule(island);
				if (rule != null)
				{
					CollectNewFoundMatch(island, rule);
				}
			}
		}, true);

		if (MatchesFound())
		{
			RaiseOnBoardMatchesFound();
		}
		return MatchesFound();
	}

	/// <summary>
	/// The match of the island of the tile (the tile first); empty when no rule matches it.
	/// </summary>
	public override List<MatchData> FindMatchesFromTile(DefaultTile piece)
	{
		List<MatchData> result = new List<MatchData>();
		List<DefaultTile> island = GetIsland(piece);
		MatchRuleBase rule = GetRule(island);
		if (rule != null)
		{
			MatchData match = new MatchData();
			match.rule = rule;
			match.tiles = island;
			result.Add(match);
		}
		return result;
	}

	public override bool CheckMatch(DefaultTile tileA, DefaultTile tileB)
	{
		return tileA != null && tileB != null && tileA.TileType == TileType.NORMAL && tileB.TileType == TileType.NORMAL &&
			tileA.TileColor != TileColorType.None && tileA.TileColor == tileB.TileColor;
	}

	/// <summary>
	/// Forgets the matches found before that share a tile with the new ones.
	/// </summary>
	public override void UpdateMatchCount(List<DefaultTile> newMatches)
	{
		matchAdvancedData.RemoveAll(delegate(MatchData match) {
			return match.tiles.Exists(delegate(DefaultTile tile) { return newMatches.Contains(tile); });
		});
	}

	/// <summary>
	/// The tiles of the same colour joined to the tile through their sides, the tile first.
	/// </summary>
	protected List<DefaultTile> GetIsland(DefaultTile tile)
	{
		List<DefaultTile> island = new List<DefaultTile>();
		island.Add(tile);
		for (int i = 0; i < island.Count; i++)
		{
			BoardPosition position = island[i].BoardPiece.BoardPosition;
			AddToIsland(island, tile, position.row - 1, position.col);
			AddToIsland(island, tile, position.row + 1, position.col);
			AddToIsland(island, tile, position.row, position.col - 1);
			AddToIsland(island, tile, position.row, position.col + 1);
		}
		return island;
	}

	protected void AddToIsland(List<DefaultTile> island, DefaultTile tile, int row, int col)
	{
		Match3BoardPiece boardPiece = boardData.GetBoardPiece(row, col);
		if (boardPiece != null && boardPiece.Tile != null && !boardPiece.Tile.IsDestroying && !island.Contains(boardPiece.Tile) && CheckMatch(tile, boardPiece.Tile))
		{
			island.Add(boardPiece.Tile);
		}
	}

	/// <summary>
	/// The island rule with the most tiles that the island reaches (null: none, the island is no match).
	/// </summary>
	protected MatchRuleBase GetRule(List<DefaultTile> island)
	{
		MatchRuleIsland result = null;
		if (!CheckMatch(island[0], island[0]))
		{
			return null;
		}
		foreach (MatchRuleBase rule in rules)
		{
			MatchRuleIsland islandRule = rule as MatchRuleIsland;
			if (islandRule != null && island.Count >= islandRule.MinTiles && (result == null || islandRule.MinTiles > result.MinTiles))
			{
				result = islandRule;
			}
		}
		return result;
	}
}
