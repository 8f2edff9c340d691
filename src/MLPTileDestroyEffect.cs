using System;

/// <summary>
/// The game's destroy effect of the tiles destroyed together by a special tile.
/// </summary>
public class MLPTileDestroyEffect : AbstractDestroyTileEffect
{
	protected DefaultTile tileToDestroy;
	protected Action<AbstractDestroyTileEffect, DefaultTile> tileFinishedAction;

	/// <summary>
	/// Shows the effect on the tile; the tile is done with once the effect has lasted its duration.
	/// </summary>
	public override void DestroyTile(DefaultTile tile, Action<AbstractDestroyTileEffect, DefaultTile> onDestroyTileFinished = null)
	{
		tileToDestroy = tile;
		tileFinishedAction = onDestroyTileFinished;
		transform.position = tile.transform.position;
		gameObject.SetActive(true);
		Invoke("FinishDestroy", destroyDuration);
	}

	void FinishDestroy()
	{
		if (tileFinishedAction != null)
		{
			tileFinishedAction(this, tileToDestroy);
		}
		RaiseDestroyTileAnimationFinished(this, tileToDestroy);
	}
}
