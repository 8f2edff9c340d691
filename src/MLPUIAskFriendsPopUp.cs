/*
 * Lets the player pick Facebook friends from tabbed lists and ask them for lives. Enabling resets
 * CurrentTab and selects tab 0. That runs the tab's controller Init, checks every friend, and
 * refreshes the "n/m friends selected" label. Tab index 1 never switches lists and opens the
 * Facebook invite flow instead. SendSelected gathers the checked friends' ids into one AskForLives
 * request.
 */
using UnityEngine;using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class MLPUIAskFriendsPopUp : MLPUIManager
{
	protected const string STATUS_FORMAT = "{0}/{1} friends selected";

	public Toggle SelectAllButton;
	public Text CurrentStatus;
	public List<MLPFriendListController> Tabs;
	public Sprite NormalButtonSprite;
	public Sprite SelectedButtonSprite;

	protected int CurrentTab;
	protected MLPFriendListController CurrentController;

	public override void Init()
	{
		base.Init();

		// The value -1 ensures the SelectTab(0) call in OnEnable is not skipped as "already
		// current".
		CurrentTab = -1;
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		Init();
		SelectTab(0);
	}

	public override void ClosePopUp()
	{
		base.ClosePopUp ();
		
		AnimationFinishedCallback = delegate (MLPAnimatorCallbackReceiver uimanager)
		{
			Dismiss(false);
		};
	}

	protected override MLPPopUpType GetPortraitType()
	{
		return MLPPopUpType.AskFriends;
	}
	
	protected override MLPPopUpType GetLandscapeType()
	{
		return MLPPopUpType.AskFriendsLandscape;
	}

	public void SelectTab(int tabIndex)
	{
		// Tab 1 never becomes CurrentTab, so the visible list and highlighted button stay as they
		// were.
		if (tabIndex == 1)
		{
			MLPSocialManager.Instance.InviteFriends(MLPSocialNetwork.Facebook);
		}
		else if (Tabs != null && tabIndex >= 0 && tabIndex < Tabs.Count && tabIndex != CurrentTab)
		{
			CurrentTab = tabIndex;
			
			MLPFriendListController controller = Tabs[tabIndex];
			ChangeTab(controller);
		}
	}
	
	public void ChangeTab(MLPFriendListController selectedTab)
	{
		if (selectedTab != null)
		{
			if (CurrentController != null)
			{
				// Before the switch, the previous list's scroll is cleaned and its button goes
				// back to the normal sprite and outline.
				CurrentController.CleanScroll();

				SetButtonSelected(CurrentController.GetComponent<Button>(), false);
			}
			
			CurrentController = selectedTab;
			
			CurrentController.Init();
			CurrentController.SelectAll(true);
			UpdateStatus();

			SetButtonSelected(CurrentController.GetComponent<Button>(), true);
		}
	}

	public void UpdateStatus()
	{
		// The label is left unchanged when the list has no data. For example, with 3 of 10 friends
		// checked it reads "3/10 friends selected".
		if (CurrentStatus != null && CurrentController != null && CurrentController.Data != null && CurrentController.Data.Count > 0)
		{
			List<MLPUIFriendListElement> friends = CurrentController.GetCheckedElements();
			int total = CurrentController.Data.Count;
			int checkedFriends = 0;
			if (friends != null)
			{
				checkedFriends = friends.Count;
			}


			string status = string.Format(STATUS_FORMAT, checkedFriends, total);

			CurrentStatus.text = status;
		}
	}

	public void SetButtonSelected(Button button, bool selected)
	{
		if (button != null)
		{
			Outline ol = button.GetComponentInChildren<Outline>();
			if (ol != null)
			{
				// The selected and normal outline colors are entries 15 and 14 of
				// Constants.COLORS, and they pair with SelectedButtonSprite and
				// NormalButtonSprite.
				ol.effectColor = selected ? Constants.COLORS[15] : Constants.COLORS[14];
			}
			
			button.image.overrideSprite = selected ? SelectedButtonSprite : NormalButtonSprite;	
		}
	}

	public void SendSelected()
	{
		List<MLPUIFriendListElement> checkedFriends = CurrentController.GetCheckedElements();

		if (checkedFriends != null && checkedFriends.Count > 0)
		{
			Debug.LogWarning("[MLPUIAskFriendsPopUp] Inviting Friends");

			List<string> friendIds = new List<string>();

			foreach(MLPUIFriendListElement friend in checkedFriends)
			{
				friendIds.Add(friend.Data.Friend.Id);
			}

			MLPSocialManager.Instance.AskForLives(MLPSocialNetwork.Facebook, friendIds);
		}
		else
		{
			Debug.LogWarning("[MLPUIAskFriendsPopUp] No friends selected");
		}
	}

	public void SelectAll()
	{
		if (CurrentController != null && SelectAllButton != null)
		{
			CurrentController.SelectAll(SelectAllButton.isOn);
		}

		// The label is refreshed even when the controller or the toggle is missing.
		UpdateStatus();
	}
}
