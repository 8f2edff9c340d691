using UnityEngine;

/// <summary>
/// A long kept in the player prefs (as text) under a key, cached once read.
/// </summary>
public class PreferencesLong
{
	protected string key;
	protected long value;
	protected bool loaded;

	public PreferencesLong(string key)
	{
		this.key = key;
	}

	/// <summary>
	/// The value (0 if never set).
	/// </summary>
	/// <param name="reload">Read it again from the player prefs.</param>
	public long GetValue(bool reload)
	{
		if (reload || !loaded)
		{
			long.TryParse(PlayerPrefs.GetString(key, "0"), out value);
			loaded = true;
		}
		return value;
	}
}
