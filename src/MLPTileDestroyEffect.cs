using System;

/// <summary>
/// The game's destroy effect of the tiles destroyed together by a special tile.
/// </summary>
public class MLPTileDestroyEffect : AbstractDestroyTileEffect
{
	public override void DestroyTile(DefaultTile tile, Action<AbstractDestroyTileEffect, DefaultTile> onDestroyTileFinished = null)
	{
		throw new NotImplementedException();
	}
}
