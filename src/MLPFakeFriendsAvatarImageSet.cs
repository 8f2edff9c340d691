using System;

/// <summary>
/// The avatars (pony pictures by name) of the fake network's friends.
/// </summary>
[Serializable]
public class MLPFakeFriendsAvatarImageSet : MLPFakeUserAvatarImageSet
{
}
