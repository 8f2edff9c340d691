/*
 * Shows a friend-invite popup built around a friend list controller: enabling it reinitialises the
 * list, the toggle selects or clears every friend, and the invite button sends the invites only
 * after the closing animation ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPUIInviteFriendsPopUp : MLPUIManager
{
	public MLPFriendListController InviteFriendsController;
	public Toggle SelectAllButton;
	
	public override void Init ()
	{
		if(InviteFriendsController != null)
		{
			InviteFriendsController.Init(null);
		}
		base.Init ();
	}

	#region MonoBehaviour functions
	protected override void OnEnable ()
	{
		base.OnEnable ();
		Init ();
	}
	#endregion

	public override void ClosePopUp ()
	{
		base.ClosePopUp ();
		this.AnimationFinishedCallback = Animator => {
			Dismiss(false);
		};
	}

	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.InviteFriends;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.InviteFriendsLandscape;
	}

	public void InviteButton()
	{
		if(animator != null)
		{
			animator.enabled = true;
			animator.SetTrigger(TRIGGER_ANIM_OUT);
		}
		this.ClosePopUp ();
		// ClosePopUp sets a dismiss-only callback; this later assignment replaces it, so when the
		// close animation ends the invites go out first and then the popup dismisses.
		this.AnimationFinishedCallback = Animator => {
			InviteAll ();
			Dismiss(false);
		};
	}
	
	public void InviteAll()
	{
		if(InviteFriendsController != null)
		{
			InviteFriendsController.InviteAll();
		}
	}

	public void SelectAll()
	{
		if(InviteFriendsController != null && SelectAllButton != null)
		{
			InviteFriendsController.SelectAll(SelectAllButton.isOn);
		}
	}
}
