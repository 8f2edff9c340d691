using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One friend of a friend list: the friend's name and avatar, and a toggle to select the friend.
/// </summary>
public class MLPUIFriendListElement : MLPUIScrollElementController<MLPFriendListElementData>
{
	public Toggle Selector;
	public Text NameText;
	public MLPFriendAvatarController Avatar;

	public override void Init(MLPFriendListElementData data)
	{
		base.Init(data);

		if (data != null && data.Friend != null)
		{
			if (NameText != null)
			{
				NameText.text = data.Friend.FirstName;
			}

			if (Avatar != null)
			{
				Avatar.Init(data.Friend);
			}
		}
	}
}
