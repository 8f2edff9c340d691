using UnityEngine;

/// <summary>
/// An int kept in the player prefs under a key, cached once read.
/// </summary>
public class PreferencesInt
{
	protected string key;
	protected int value;
	protected bool loaded;

	public PreferencesInt(string key)
	{
		this.key = key;
	}

	/// <summary>
	/// The value (0 if never set).
	/// </summary>
	/// <param name="reload">Read it again from the player prefs.</param>
	public int GetValue(bool reload)
	{
		if (reload || !loaded)
		{
			value = PlayerPrefs.GetInt(key, 0);
			loaded = true;
		}
		return value;
	}

	public void SetValue(int newValue)
	{
		value = newValue;
		loaded = true;
		PlayerPrefs.SetInt(key, newValue);
		PlayerPrefs.Save();
	}
}
