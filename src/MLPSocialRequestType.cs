/// <summary>
/// What a social request carries.
/// </summary>
public enum MLPSocialRequestType
{
	AskForLives,
	LifeReceived
}
