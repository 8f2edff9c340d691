using System;
using System.Collections.Generic;

/// <summary>
/// A special tile that destroys its row or its column.
/// </summary>
public class DestroyLineTile : DefaultTile
{
	/// <summary>
	/// Raised when a line tile goes off.
	/// </summary>
	public static event Action<DefaultTile> OnComboRaised;

	public override List<DefaultTile> GetAffectedTiles(int depth)
	{
		if (tileType == TileType.SPECIAL_ROW)
		{
			return GetTilesAround(0, 0, -Board.NumColumns, Board.NumColumns);
		}
		return GetTilesAround(-Board.NumRows, Board.NumRows, 0, 0);
	}

	/// <summary>
	/// The tile goes off: it is destroyed with the tiles it affects.
	/// </summary>
	public override void Destroy()
	{
		GoOff(OnComboRaised);
	}
}
