using System;
using UnityEngine;

/// <summary>
/// Win condition: destroy a number of layers laid over the board.
/// </summary>
public class DestroyLayerWinCondition : AbstractWinCondition
{
	public int MinLayersToDestroy;

	protected int layersDestroyed;

	public override int GetObjectivesLeft()
	{
		return Mathf.Max(0, MinLayersToDestroy - layersDestroyed);
	}

	public override bool IsTileBelong(DefaultTile tile)
	{
		return false;
	}

	public override void Tweak(int value)
	{
		MinLayersToDestroy = value;
		RaiseOnConditionUpdated(true);
	}

	public override void Complete()
	{
		layersDestroyed = MinLayersToDestroy;
		RaiseOnConditionUpdated(true);
	}
}
