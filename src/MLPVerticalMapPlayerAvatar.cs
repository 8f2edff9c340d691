/// <summary>
/// The player's avatar on the vertical (zones) map, with its arrow pointing at the player's zone.
/// </summary>
public class MLPVerticalMapPlayerAvatar : MLPFriendAvatarController
{
}
