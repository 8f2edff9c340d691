using UnityEngine;

/// <summary>
/// Knows whether the board is stable: nothing locks it (a power up, a boss, an animation...).
/// </summary>
public class StabilityChecker : Singleton<StabilityChecker>
{
	protected int lockCounter;
	protected bool boardLocked;

	protected StabilityChecker()
	{
	}

	/// <summary>
	/// Locks the board until UnlockBoard.
	/// </summary>
	public void LockBoard()
	{
		boardLocked = true;
	}

	public void UnlockBoard()
	{
		boardLocked = false;
		// What waited for the board goes on now: tiles fall and the game checks its end.
		if (IsStable() && Match3BoardGameLogic.Instance != null)
		{
			Match3BoardGameLogic.Instance.TryCheckStableBoard();
		}
	}

	/// <summary>
	/// One more action running on the board.
	/// </summary>
	public void IncreaseLock()
	{
		lockCounter++;
	}

	/// <summary>
	/// One action less running on the board.
	/// </summary>
	public void DecreaseLock()
	{
		lockCounter = Mathf.Max(0, lockCounter - 1);
	}

	public bool IsStable()
	{
		return !boardLocked && lockCounter == 0;
	}
}
