using System;

/// <summary>
/// A normal coloured tile.
/// </summary>
public class ColorTile : DefaultTile
{
	/// <summary>
	/// Shows that the tile was tapped without a match.
	/// </summary>
	public virtual void TapFail()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Highlights the tile (a hint of a possible match).
	/// </summary>
	public virtual void Hightlight()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Stops the highlight of the tile.
	/// </summary>
	public virtual void StopHighlight()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Shows inside the tile the kind of special tile its match would create.
	/// </summary>
	public virtual void ChangeInnerImage(TileType tileType)
	{
		throw new NotImplementedException();
	}
}
