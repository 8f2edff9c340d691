using System.Collections.Generic;

/// <summary>
/// The friends of this session that can help to continue an infinite mode game (game over popup).
/// </summary>
public class MLPUInfiniteModeGOScrollController : MLPUIScrollController<MLPFriendListElementData, MLPUIContinueFriendElement>
{
	public override void LoadData()
	{
		base.LoadData();

		List<MLPSocialPlayer> friends = Singleton<MLPContinueManager>.Instance.SessionAvaiablesFriends;
		if (friends != null)
		{
			foreach (MLPSocialPlayer friend in friends)
			{
				Data.Add(new MLPFriendListElementData(friend));
			}
		}
	}
}
