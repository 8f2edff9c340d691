/// <summary>
/// Whether the achievements service signs in by itself; stored as an int in PlayerPrefs (-1 when never chosen).
/// </summary>
public enum AutoLoginState
{
	Undefined = -1,
	Disabled = 0,
	Enabled = 1
}
