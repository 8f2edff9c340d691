/// <summary>
/// The social networks the MLPSocialManager keeps a controller for.
/// </summary>
public enum MLPSocialNetwork
{
	FakeNetwork,
	Facebook,
	GooglePlay
}
