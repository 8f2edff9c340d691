/// <summary>
/// The kinds of on-screen message; each kind has its own message prefab.
/// </summary>
public enum MLPMessageType
{
	Default
}
