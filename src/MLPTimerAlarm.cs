using System;
using UnityEngine;

/// <summary>
/// A saved start time under a PlayerPrefs key: tells the milliseconds gone since it was last reset
/// (since 1970 when it never was).
/// </summary>
public class MLPTimerAlarm
{
	protected string key;

	public MLPTimerAlarm(string key)
	{
		this.key = key;
	}

	/// <summary>
	/// Milliseconds since the last ResetTime.
	/// </summary>
	public long CheckTime()
	{
		long start = 0;
		long.TryParse(PlayerPrefs.GetString(key, "0"), out start);

		return GetNowMilliseconds() - start;
	}

	/// <summary>
	/// Starts counting again from now.
	/// </summary>
	public void ResetTime()
	{
		PlayerPrefs.SetString(key, GetNowMilliseconds().ToString());
	}

	protected static long GetNowMilliseconds()
	{
		return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
	}
}
