namespace Match3.Scripts.Game.HUD
{
	/// <summary>
	/// The level HUD's namespace, imported by MLPAnalyticsManager. The HUD scripts (MLPHud*) are named
	/// without it everywhere else, so they stay in the global namespace and this holds nothing of its own.
	/// </summary>
	public static class HudNamespace
	{
	}
}
