using UnityEngine;

/// <summary>
/// Base of the player's input on the tiles. The input is off while anything has disabled it.
/// </summary>
public abstract class AbstractTileInput : MonoBehaviour
{
	protected static AbstractTileInput instance;

	/// <summary>
	/// Number of callers that have disabled the input and not yet enabled it again.
	/// </summary>
	protected int disableCounter;

	public static AbstractTileInput Instance
	{
		get
		{
			return instance;
		}
	}

	protected virtual void Awake()
	{
		instance = this;
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public virtual void DisableInput()
	{
		disableCounter++;
	}

	public virtual void EnableInput()
	{
		disableCounter = Mathf.Max(0, disableCounter - 1);
	}

	/// <summary>
	/// Enables the input whatever disabled it.
	/// </summary>
	public virtual void ResetLock()
	{
		disableCounter = 0;
	}

	/// <summary>
	/// Enables the input and forgets the touch in progress.
	/// </summary>
	public virtual void ResetInput()
	{
		ResetLock();
	}
}
