/// <summary>
/// The animations of the HUD characters (ponies and bosses).
/// </summary>
public enum HUDAnimationType
{
	Idle,
	IdleWorried,
	Break,
	Happy,
	Worried,
	Win,
	Lose,
	SpecialStart,
	SpecialEnd
}
