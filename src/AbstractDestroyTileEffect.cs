using System;
using UnityEngine;

/// <summary>
/// Base of the effects shown when a tile is destroyed.
/// </summary>
public abstract class AbstractDestroyTileEffect : MonoBehaviour
{
	/// <summary>
	/// Raised when the destroy effect of a tile has finished.
	/// </summary>
	public static event Action<AbstractDestroyTileEffect, DefaultTile> OnDestroyTileAnimationFinished;

	/// <summary>
	/// How long the effect lasts, in seconds.
	/// </summary>
	public float destroyDuration;

	/// <summary>
	/// Whether the effect must be instantiated for each tile (else the prefab is used as is).
	/// </summary>
	public bool instantiateRequired = true;

	/// <summary>
	/// Plays the effect on the tile and destroys it.
	/// </summary>
	public abstract void DestroyTile(DefaultTile tile, Action<AbstractDestroyTileEffect, DefaultTile> onDestroyTileFinished = null);

	protected void RaiseDestroyTileAnimationFinished(AbstractDestroyTileEffect effect, DefaultTile tile)
	{
		if (OnDestroyTileAnimationFinished != null)
		{
			OnDestroyTileAnimationFinished(effect, tile);
		}
	}
}
