using UnityEngine;

/// <summary>
/// The "invite friends" button of a popup: opens the invite friends popup from it.
/// </summary>
public class MLPInviteButtonController : MonoBehaviour
{
	protected MLPUIManager owner;
	protected Animator ownerAnimator;

	public void Init(MLPUIManager owner, Animator animator)
	{
		this.owner = owner;
		this.ownerAnimator = animator;
	}

	/// <summary>
	/// Button: shows the invite friends popup over the owner popup (or alone).
	/// </summary>
	public void InviteFriends()
	{
		if (owner != null)
		{
			owner.ShowPopUp(MLPPopUpType.InviteFriends, MLPPopUpType.InviteFriendsLandscape);
		}
		else
		{
			MLPUIManager.ShowCorrectPopUp(MLPPopUpType.InviteFriends, MLPPopUpType.InviteFriendsLandscape);
		}
	}
}
