/// <summary>
/// Which friends a MLPFriendListController shows.
/// </summary>
public enum MLPFriendListType
{
	Friends,
	InvitableFriends,
	AllFriends
}
