using UnityEngine;

/// <summary>
/// One friend that can help to continue an infinite mode game: the friend's avatar.
/// </summary>
public class MLPUIContinueFriendElement : MLPUIScrollElementController<MLPFriendListElementData>
{
	public MLPFriendAvatarController Avatar;

	public override void Init(MLPFriendListElementData data)
	{
		base.Init(data);

		if (Avatar != null && data != null)
		{
			Avatar.Init(data.Friend);
		}
	}
}
