namespace MyLittlePony
{
	/// <summary>
	/// Game events the MLPAnalyticsManager can bind to; none is bound yet.
	/// </summary>
	public enum MLPAnalyticsEventType
	{
	}
}
