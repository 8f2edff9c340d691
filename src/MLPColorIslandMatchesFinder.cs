using System;
using System.Collections.Generic;

/// <summary>
/// The game's matches finder: finds the islands of tiles of the same colour.
/// </summary>
public class MLPColorIslandMatchesFinder : AbstractMatchesFinder
{
	/// <summary>
	/// Whether the finder shows the player the matches found (hints). Off during the tutorials.
	/// </summary>
	public bool HelpEnabled = true;

	public override bool FindMatches()
	{
		throw new NotImplementedException();
	}

	public override List<MatchData> FindMatchesFromTile(DefaultTile piece)
	{
		throw new NotImplementedException();
	}

	public override bool CheckMatch(DefaultTile tileA, DefaultTile tileB)
	{
		return tileA != null && tileB != null && tileA.TileColor != TileColorType.None && tileA.TileColor == tileB.TileColor;
	}

	public override void UpdateMatchCount(List<DefaultTile> newMatches)
	{
		throw new NotImplementedException();
	}
}
