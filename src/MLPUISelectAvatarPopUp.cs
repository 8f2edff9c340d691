/// <summary>
/// The avatar chooser the profile opens: the starter pack's ponies, the one chosen framing the player's avatar (the pack
/// is bought with it when it is not the player's yet).
/// </summary>
public class MLPUISelectAvatarPopUp : MLPUIStarterPackPopUp
{
	#region Orientation
	protected override MLPPopUpType GetPortraitType()
	{
		return MLPPopUpType.SelectAvatar;
	}

	protected override MLPPopUpType GetLandscapeType()
	{
		return MLPPopUpType.SelectAvatarLandscape;
	}
	#endregion
}
