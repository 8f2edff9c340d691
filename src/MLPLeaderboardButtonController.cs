using UnityEngine;

/// <summary>
/// The leaderboards button of a popup: shows the leaderboards of the achievements service.
/// </summary>
public class MLPLeaderboardButtonController : MonoBehaviour
{
	protected MLPUIManager owner;
	protected Animator ownerAnimator;

	public void Init(MLPUIManager owner, Animator animator)
	{
		this.owner = owner;
		this.ownerAnimator = animator;
	}

	/// <summary>
	/// Button: shows the leaderboards.
	/// </summary>
	public void ShowLeaderboards()
	{
		Singleton<MLPAchievementManager>.Instance.ShowLeaderboards();
	}
}
