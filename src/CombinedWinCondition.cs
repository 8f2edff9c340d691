using System.Collections.Generic;

/// <summary>
/// Win condition made of several win conditions, all to reach.
/// </summary>
public class CombinedWinCondition : AbstractWinCondition
{
	public List<AbstractWinCondition> Conditions = new List<AbstractWinCondition>();

	public override int GetObjectivesLeft()
	{
		int result = 0;
		foreach (AbstractWinCondition condition in Conditions)
		{
			result += condition.GetObjectivesLeft();
		}
		return result;
	}

	public override List<int> GetObjectivesLeftByWinCondition()
	{
		List<int> result = new List<int>();
		foreach (AbstractWinCondition condition in Conditions)
		{
			result.Add(condition.GetObjectivesLeft());
		}
		return result;
	}

	public override bool IsTileBelong(DefaultTile tile)
	{
		foreach (AbstractWinCondition condition in Conditions)
		{
			if (condition.IsTileBelong(tile))
			{
				return true;
			}
		}
		return false;
	}

	public override void Complete()
	{
		foreach (AbstractWinCondition condition in Conditions)
		{
			condition.Complete();
		}
	}
}
