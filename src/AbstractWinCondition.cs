using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the win conditions of a level: the goals to reach.
/// </summary>
public class AbstractWinCondition : MonoBehaviour
{
	/// <summary>
	/// Raised when a win condition has changed (the bool forces the HUD to update at once).
	/// </summary>
	public static event Action<AbstractWinCondition, bool> OnConditionUpdated;

	/// <summary>
	/// Number of objectives left to reach.
	/// </summary>
	public virtual int GetObjectivesLeft()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Number of objectives left, for each win condition this one is made of.
	/// </summary>
	public virtual List<int> GetObjectivesLeftByWinCondition()
	{
		List<int> result = new List<int>();
		result.Add(GetObjectivesLeft());
		return result;
	}

	/// <summary>
	/// Whether destroying the tile counts for this condition.
	/// </summary>
	public virtual bool IsTileBelong(DefaultTile tile)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Changes the number of objectives (level tweaks from the config server).
	/// </summary>
	public virtual void Tweak(int value)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Reaches all objectives at once (debug).
	/// </summary>
	public virtual void Complete()
	{
		throw new NotImplementedException();
	}

	protected void RaiseOnConditionUpdated(bool forceUpdate)
	{
		if (OnConditionUpdated != null)
		{
			OnConditionUpdated(this, forceUpdate);
		}
	}
}
