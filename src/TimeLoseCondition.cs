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

	/// <summary>
	/// The time runs while the game goes on (started, not paused nor over).
	/// </summary>
	protected virtual void Update()
	{
		Match3BoardGameLogic logic = Match3BoardGameLogic.Instance;
		if (TimeLeft <= 0f || logic == null || !logic.IsStarted || logic.isPaused || logic.IsGameOver)
		{
			return;
		}
		TimeLeft -= UnityEngine.Time.deltaTime;
		if (TimeLeft <= 0f)
		{
			TimeLeft = 0f;
			if (OnTimeOver != null)
			{
				OnTimeOver(this);
			}
			logic.TryCheckStableBoard();
		}
	}

	public override bool IsLost()
	{
		return TimeLeft <= 0f;
	}

	public override void Tweak(int value)
	{
		MaxTime = value;
		TimeLeft = value;
	}
}
