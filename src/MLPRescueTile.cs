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
		UnityEngine.Animator animator = GetComponentInChildren<UnityEngine.Animator>();
		if (animator != null)
		{
			animator.SetTrigger(ColorTile.TRIGGER_TAP_FAIL);
		}
	}
}
