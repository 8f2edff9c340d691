using System;

/// <summary>
/// The game's rescue tile.
/// </summary>
public class MLPRescueTile : RescueTile
{
	/// <summary>
	/// Shows that the tile was tapped without effect.
	/// </summary>
	public virtual void TapFail()
	{
		throw new NotImplementedException();
	}
}
