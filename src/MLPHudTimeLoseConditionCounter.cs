/*
 * Shows the time left for time lose conditions as a two-digit minutes:seconds text, clamped at
 * zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MLPHudTimeLoseConditionCounter : MLPHudLoseConditionCounter
{
	protected const string TIMER_FORMAT = "{0:D2}:{1:D2}";

	public Text timeText;

	public override bool IsCorrectLoseCondition(AbstractLoseCondition loseCondition)
	{
		return base.IsCorrectLoseCondition(loseCondition) && loseCondition != null && loseCondition is TimeLoseCondition;
	}

	public override void UpdateHUD(AbstractLoseCondition loseCondition)
	{
		base.UpdateHUD(loseCondition);
		if (this.IsCorrectLoseCondition(loseCondition))
		{
			TimeLoseCondition timeLoseCondition = (TimeLoseCondition)loseCondition;
			if (this.timeText != null)
			{
				if (timeLoseCondition.TimeLeft > 0f)
				{
					this.timeText.text = this.GetTimerText(timeLoseCondition.TimeLeft);
				}
				else if (timeLoseCondition.TimeLeft <= 0f)
				{
					this.timeText.text = this.GetTimerText(0f);
				}
			}
		}
	}

	protected string GetTimerText(float seconds)
	{
		if (seconds < 0f)
		{
			seconds = 0f;
		}
		// Only the Minutes and Seconds parts are shown, and hours are dropped. For example, 125.7
		// s gives "02:05", and 3725 s also gives "02:05".
		TimeSpan timeSpan = TimeSpan.FromSeconds((double)seconds);
		string result = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
		return result;
	}
}
