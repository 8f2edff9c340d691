// Stand-in for the Kochava attribution SDK (Kochava): each event is logged.
public static class Kochava
{
	public static void FireEvent(string eventName, string eventData)
	{
		UnityEngine.Debug.Log("[Kochava] FireEvent " + eventName + " " + eventData);
	}
}
