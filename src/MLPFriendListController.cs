/*
 * Builds the sorted data for a scrollable friend list from the Facebook lists held by
 * MLPSocialManager, and acts on the element views under Scroll. LoadData picks friends, invitable
 * friends or both according to ListType, wraps each player in MLPFriendListElementData and sorts
 * them by first name through its CompareTo. SelectAll, GetCheckedElements and InviteAll work on
 * the element components found under Scroll at call time, reading or setting each one's Toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MLPFriendListElementData : MLPUIScrollElementData
{
	public MLPSocialPlayer Friend;

	public MLPFriendListElementData(MLPSocialPlayer friend)
	{
		Friend = friend;
	}

	/// <summary>
	/// Orders by FirstName with string comparison, so Sort gives ascending names; a null or
	/// non-friend argument returns -1, which places this entry first.
	/// </summary>
	public override int CompareTo (object other)
	{
		var returnValue = 0;

		if (other != null && other is MLPFriendListElementData)
		{
			var otherToComp = (MLPFriendListElementData)other;

			returnValue = Friend.FirstName.CompareTo(otherToComp.Friend.FirstName);
		}
		else
		{
			returnValue = -1;
		}

		return returnValue;
	}
}

public class MLPFriendListController : MLPUIScrollController<MLPFriendListElementData, MLPUIFriendListElement>
{
	public MLPFriendListType ListType;

	public override void LoadData()
	{
		base.LoadData ();

		// Data is replaced on each call, so reloading never piles up old entries; both source
		// lists are fetched even when ListType needs only one.
		Data = new List<MLPFriendListElementData>();

		List<MLPSocialPlayer> copyList = new List<MLPSocialPlayer>();
		List<MLPSocialPlayer> tempFriendList = MLPSocialManager.Instance.GetFriends(MLPSocialNetwork.Facebook);
		List<MLPSocialPlayer> tempInvitableFriendList = MLPSocialManager.Instance.GetInvitableFriends(MLPSocialNetwork.Facebook);

		switch (ListType)
		{
			case MLPFriendListType.Friends:
				if (tempFriendList != null)
				{
					copyList.AddRange(tempFriendList);
				}
				break;
			case MLPFriendListType.InvitableFriends:
				if (tempInvitableFriendList != null)
				{
					copyList.AddRange(tempInvitableFriendList);
				}
				break;
			// Friends come before invitable friends in copyList, but the sort below merges them by
			// name.
			case MLPFriendListType.AllFriends:
				if (tempFriendList != null)
				{
					copyList.AddRange(tempFriendList);
				}
				if (tempInvitableFriendList != null)
				{
					copyList.AddRange(tempInvitableFriendList);
				}
				break;
			// A ListType not handled above leaves Data empty.
			default:
				copyList = null;
				break;
		}

		if (copyList != null)
		{
			foreach (MLPSocialPlayer friend in copyList)
			{
				var data = new MLPFriendListElementData(friend);
				Data.Add(data);
			}

			Data.Sort();
		}
	}

	public void SelectAll(bool isOn)
	{
		Debug.Log("[MLPFriendsListController] Selecting All");

		// GetComponentsInChildren without includeInactive skips inactive elements, so only active
		// views are toggled.
		MLPUIFriendListElement[] tempArray = Scroll.GetComponentsInChildren<MLPUIFriendListElement>();

		if (tempArray != null)
		{
			foreach (MLPUIFriendListElement element in tempArray)
			{
				if (element != null)
				{
					// Falls back to any child Toggle when Selector is not assigned; elements with
					// neither are left as they are, here and in IsChecked.
					Toggle selector = element.Selector;
					if (selector == null)
					{
						selector = element.GetComponentInChildren<Toggle>();
					}

					if (selector != null)
					{
						selector.isOn = isOn;
					}
				}
			}
		}
	}

	public void InviteAll()
	{
		Debug.Log("[MLPFriendsListController] Invite All");

		List<MLPUIFriendListElement> tempList = GetCheckedElements();

		List<string> idList = new List<string>();

		foreach (MLPUIFriendListElement element in tempList)
		{
			Debug.Log("[MLPFriendsListController] Inviting Friend: " + element.Data.Friend.Id);

			idList.Add(element.Data.Friend.Id);
		}

		// The list is sent even when nothing is checked, as an empty id list.
		MLPSocialManager.Instance.InviteFriends(MLPSocialNetwork.Facebook, idList);
	}

	public List<MLPUIFriendListElement> GetCheckedElements()
	{
		MLPUIFriendListElement[] tempArray = Scroll.GetComponentsInChildren<MLPUIFriendListElement>();
		
		List<MLPUIFriendListElement> tempList = new List<MLPUIFriendListElement>();
		
		if (tempArray != null)
		{
			foreach (MLPUIFriendListElement element in tempArray)
			{
				bool isChecked = IsChecked(element);

				if (isChecked)
				{
					tempList.Add(element);
				}
			}
		}

		return tempList;
	}

	protected bool IsChecked(MLPUIFriendListElement element)
	{
		bool isChecked = false;

		if (element != null)
		{
			Toggle selector = element.Selector;
			if (selector == null)
			{
				selector = element.GetComponentInChildren<Toggle>();
			}
			
			if (selector != null)
			{
				isChecked = selector.isOn;
			}
		}
		
		return isChecked;
	}
}
