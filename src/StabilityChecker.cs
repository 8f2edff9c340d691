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
