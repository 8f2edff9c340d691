using System;
using System.Collections.Generic;

/// <summary>
/// A special tile that destroys the tiles around it.
/// </summary>
public class BombTile : DefaultTile
{
	/// <summary>
	/// Raised when a bomb goes off.
	/// </summary>
	public static event Action<DefaultTile> OnComboRaised;

	public override List<DefaultTile> GetAffectedTiles(int depth)
	{
		return GetTilesAround(-1, 1, -1, 1);
	}

	/// <summary>
	/// The tile goes off: it is destroyed with the tiles it affects.
	/// </summary>
	public override void Destroy()
	{
		GoOff(OnComboRaised);
	}
}
