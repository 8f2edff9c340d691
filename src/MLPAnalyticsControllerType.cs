/// <summary>
/// The analytics services the MLPAnalyticsManager keeps a controller for.
/// </summary>
public enum MLPAnalyticsControllerType
{
	Flurry,
	Localytics,
	Facebook,
	DFP,
	Kochava
}
