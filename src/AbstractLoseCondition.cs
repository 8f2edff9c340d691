using System;
using UnityEngine;

/// <summary>
/// Base of the lose conditions of a level (moves, time...).
/// </summary>
public abstract class AbstractLoseCondition : MonoBehaviour
{
	/// <summary>
	/// Raised when the player has made a move.
	/// </summary>
	public static event Action OnNewMove;

	/// <summary>
	/// Raised when the condition has been checked and the level is lost.
	/// </summary>
	public static event Action<AbstractLoseCondition> OnLoseChecked;

	/// <summary>
	/// Changes the limit of the condition (level tweaks from the config server).
	/// </summary>
	public abstract void Tweak(int value);

	/// <summary>
	/// Whether the limit of the condition has been reached.
	/// </summary>
	public abstract bool IsLost();

	/// <summary>
	/// The player has made a move.
	/// </summary>
	public virtual void NewMove()
	{
		if (OnNewMove != null)
		{
			OnNewMove();
		}
	}

	/// <summary>
	/// Tells that the level is lost.
	/// </summary>
	public void RaiseOnLoseChecked()
	{
		if (OnLoseChecked != null)
		{
			OnLoseChecked(this);
		}
	}
}
