using System;

/// <summary>
/// Lose condition: a time limit, in seconds.
/// </summary>
public class TimeLoseCondition : AbstractLoseCondition
{
	/// <summary>
	/// Raised when the time is over.
	/// </summary>
	public static event Action<TimeLoseCondition> OnTimeOver;

	public float MaxTime;

	[UnityEngine.HideInInspector]
	public float TimeLeft;

	protected virtual void Awake()
	{
		TimeLeft = MaxTime;
	}

	public override void Tweak(int value)
	{
		MaxTime = value;
		TimeLeft = value;
	}
}
