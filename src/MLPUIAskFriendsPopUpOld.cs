/*
 * Builds a two-tab friend picker: each tab holds a ScrollRect whose content gets one toggle row
 * per friend, and the user checks rows, selects all, and sends a lives request for each checked
 * row. OnEnable shows Tab1. ChangeTab clears the old and new scroll contents, picks up the tab's
 * SelectAll toggle and Status text, and calls Init. Init rebuilds the data list, instantiates the
 * rows, scrolls to the top and refreshes the status text. Checked state lives only in the row
 * toggles, so GetCheckedElements reads it back through IsChecked on each call.
 */
using UnityEngine;
using UnityEngine.UI;
using HOTween;
using System;
using System.Collections.Generic;
using JsonFx.Json;

public class MLPUIAskFriendsPopUpOld : MLPUIManager
{	
	/// <summary>
	/// UpdateStatus fills this with the checked count and then the total, e.g. 2 of 15 rows checked
	/// gives "2/15 friends selected".
	/// </summary>
	protected const string STATUS_FORMAT = "{0}/{1} friends selected";
	
	public RectTransform Tab1;
	public RectTransform Tab2;
	public RectTransform ScrollElementPrefab;

	/// <summary>
	/// Decides which fixed name list LoadScrollElements appends; SelectTab1 and SelectTab2 set it
	/// before calling ChangeTab.
	/// </summary>
	protected bool tab1Selected = true;
	
	/// <summary>
	/// These three point into the active tab and are reassigned by ChangeTab.
	/// </summary>
	protected ScrollRect CurrentScrollView;
	protected Toggle  CurrentSelectAllButton;
	protected Text CurrentStatus;
	
	/// <summary>
	/// One entry per row, rebuilt on every Init; each entry keeps its row graphic so the row's
	/// toggle can be read back.
	/// </summary>
	protected List<AskFriendsElementData> scrollElements;
	
	/// <summary>
	/// Order matters: rows need scrollElements filled first, and the status needs the rows, because
	/// checked state is read from their toggles.
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		
		LoadScrollElements();
		ShowScrollElements();
		
		ResetScrollPosition();
		UpdateStatus();
	}
	
	#region UnityLifeCircle
	
	protected override void OnEnable ()
	{
		base.OnEnable();
		
		ChangeTab(Tab1);
	}
	
	#endregion

	#region Tabs

	public void SelectTab1()
	{
		if(Tab1 != null)
		{
			tab1Selected = true;
			ChangeTab(Tab1);
		}
	}
	
	public void SelectTab2()
	{
		if(Tab2 != null)
		{
			tab1Selected = false;
			ChangeTab(Tab2);
		}
	}
	
	public void ChangeTab(RectTransform selectedTab)
	{
		if(selectedTab != null)
		{
			// Inactive children are included because CleanScroll may have deactivated this tab's
			// scroll view; only the first ScrollRect found is used.
			ScrollRect[] scrollComponents = selectedTab.GetComponentsInChildren<ScrollRect>(true);
			ScrollRect newScroll = null;
			
			if(scrollComponents != null && scrollComponents.Length > 0)
			{
				newScroll = scrollComponents[0];
			}
			
			if(newScroll != null)
			{
				// Clearing both the previous and the chosen scroll view keeps rows from an earlier
				// visit from piling up before Init adds new ones.
				CleanScroll(CurrentScrollView);
				
				CleanScroll(newScroll);
				
				CurrentScrollView = newScroll;
				// The scroll view must have children named "SelectAll" and "Status"; if either is
				// missing, GetComponent is called on null and throws.
				CurrentSelectAllButton = CurrentScrollView.transform.FindChild("SelectAll").GetComponent<Toggle>();
				CurrentStatus = CurrentScrollView.transform.FindChild("Status").GetComponent<Text>();
				
				// Turned back on here because CleanScroll deactivates a scroll view that had rows.
				CurrentScrollView.gameObject.SetActive(true);
				
				Init();
			}
		}
	}
	
	#endregion
	
	#region Data & UI
	
	public void LoadScrollElements()
	{
		// A fresh list on each call drops the old entries; their row graphics are destroyed
		// separately by CleanScroll.
		scrollElements = new List<AskFriendsElementData>();

		// Facebook friends come first, by display name; a null or empty result goes straight to
		// the fixed names.
		List<MLPSocialPlayer> socialFriends = Singleton<MLPSocialManager>.Instance.GetFriends(MLPSocialNetwork.Facebook);
		
		if(socialFriends != null && socialFriends.Count > 0)
		{
			foreach(MLPSocialPlayer player in socialFriends)
			{
				string playerName = player.PlayerData.Name;
				scrollElements.Add(new AskFriendsElementData(playerName));
			}
		}

		// Tab1 appends ten fixed names and tab2 five, so with no Facebook friends the status total
		// is 10 or 5.
		if(tab1Selected)
		{
			scrollElements.Add(new AskFriendsElementData("AmigoGenerico01"));
			scrollElements.Add(new AskFriendsElementData("AmigoGenerico02"));
			scrollElements.Add(new AskFriendsElementData("AmigoGenerico03"));
			scrollElements.Add(new AskFriendsElementData("AmigoGenerico04"));
			scrollElements.Add(new AskFriendsElementData("AmigoGenerico05"));
			scrollElements.Add(new AskFriendsElementData("AmigoGenerico06"));
			scrollElements.Add(new AskFriendsElementData("AmigoGenerico07"));
			scrollElements.Add(new AskFriendsElementData("AmigoGenerico08"));
			scrollElements.Add(new AskFriendsElementData("AmigoGenerico09"));
			scrollElements.Add(new AskFriendsElementData("AmigoGenerico10"));
		}
		else
		{
			scrollElements.Add(new AskFriendsElementData("AmigoMLP01"));
			scrollElements.Add(new AskFriendsElementData("AmigoMLP02"));
			scrollElements.Add(new AskFriendsElementData("AmigoMLP03"));
			scrollElements.Add(new AskFriendsElementData("AmigoMLP04"));
			scrollElements.Add(new AskFriendsElementData("AmigoMLP05"));
		}
	}
	
	public void ShowScrollElements()
	{
		if(CurrentScrollView != null && scrollElements != null)
		{
			for(int i = 0, count = scrollElements.Count; i < count; i++)
			{
				AskFriendsElementData elementData = scrollElements[i];
				
				RectTransform elementGraphic = Instantiate(ScrollElementPrefab) as RectTransform;
				elementGraphic.name = elementData.Name;
				elementGraphic.SetParent(CurrentScrollView.content);
				// Scale is set again after reparenting, so x and y are 1 inside the content.
				elementGraphic.localScale = new Vector3(1,1,0);
				
				// The link back to the row lets IsChecked and SelectAll find this row's toggle.
				elementData.ScrollElementGraphic = elementGraphic;
				
				ShowElement(elementData, elementGraphic);
			}
		}
	}
	
	public void ResetScrollPosition()
	{
		if(CurrentScrollView != null)
		{
			// 1 is the top of a vertical ScrollRect, so a rebuilt list starts at its first row.
			CurrentScrollView.verticalNormalizedPosition = 1;
		}
	}
	
	public void UpdateStatus()
	{
		// With an empty list the status text is left as it was.
		if(CurrentStatus != null &&
		   scrollElements != null && scrollElements.Count > 0)
		{
			List<AskFriendsElementData> checkedElements = GetCheckedElements();
			int elementsCount = scrollElements.Count;
			int checkeCount = 0;
			
			if(checkedElements != null)
			{
				checkeCount = checkedElements.Count;
			}

			CurrentStatus.text = string.Format(STATUS_FORMAT, checkeCount, elementsCount);
		}
	}
	
	public void SendSelected()
	{
		List<AskFriendsElementData> checkedElements = GetCheckedElements();
		
		if(checkedElements != null)
		{
			foreach(AskFriendsElementData elementData in checkedElements)
			{
				SendElement(elementData);
			}
		}
	}
	
	public void SelectAll()
	{
		// Copies the SelectAll toggle's current state to every row toggle, so the same call checks
		// or unchecks all; it relies on a prior ChangeTab having set the list and
		// CurrentSelectAllButton.
		foreach(AskFriendsElementData elementData in scrollElements)
		{
			if(elementData != null && elementData.ScrollElementGraphic != null)
			{
				Toggle toggle = elementData.ScrollElementGraphic.GetComponentInChildren<Toggle>();
				
				if(toggle != null)
				{
					toggle.isOn = CurrentSelectAllButton.isOn;
				}
			}
		}
		
		UpdateStatus();
	}
	
	#endregion
	
	#region Protected Methods
	
	protected void ShowElement(AskFriendsElementData elementData, RectTransform scrollElementGraphic)
	{
		if(elementData != null && scrollElementGraphic != null)
		{
			// The row's name goes into the first Text found under it.
			Text textElement = scrollElementGraphic.GetComponentInChildren<Text>();
			
			if(textElement != null)
			{
				textElement.text = elementData.Name;
			}
		}
	}
	
	protected List<AskFriendsElementData> GetCheckedElements()
	{
		// Never returns null; the list is empty when there are no rows or none is checked.
		List<AskFriendsElementData> checkeElements = new List<AskFriendsElementData>();
		
		if(scrollElements != null)
		{
			foreach(AskFriendsElementData elementData in scrollElements)
			{
				bool isChecked = IsChecked(elementData);
				
				if(isChecked)
				{
					checkeElements.Add(elementData);
				}
			}
		}
		
		return checkeElements;
	}
	
	protected bool IsChecked(AskFriendsElementData elementData)
	{
		bool isChecked = false;
		
		// A row with no graphic or no toggle counts as unchecked.
		if(elementData != null && elementData.ScrollElementGraphic != null)
		{
			Toggle toggle = elementData.ScrollElementGraphic.GetComponentInChildren<Toggle>();
			
			if(toggle != null)
			{
				isChecked = toggle.isOn;
			}
		}
		
		return isChecked;
	}
	
	protected void SendElement(AskFriendsElementData elementData)
	{
		if(elementData != null)
		{
			Debug.Log("[MLPUIAskFriendsPopUp] Asking Friend: " + elementData.Name);
			// Each Request was built in the element's constructor, so every send asks for lives
			// with an amount of "3".
			Singleton<MLPSocialManager>.Instance.SendRequest(MLPSocialNetwork.Facebook, elementData.Request);
		}
	}
	
	protected void CleanScroll(ScrollRect scrollView)
	{
		if(scrollView != null)
		{
			if(scrollView.content != null)
			{
				if(scrollView.content.childCount > 0)
				{
					// Destroy takes effect at the end of the frame, so childCount and the child
					// indexes stay stable during this loop and every child is reached.
					for(int i = 0; i < scrollView.content.childCount; i++)
					{
						Destroy(scrollView.content.GetChild(i).gameObject);
					}
					
					// Only a scroll view that had rows is deactivated; ChangeTab turns the chosen
					// one back on.
					scrollView.gameObject.SetActive(false);
				}
			}
		}
	}
	
	#endregion
	
	/// <summary>
	/// Per-row data: the shown name, the row graphic once it is created, and a preset request.
	/// </summary>
	public class AskFriendsElementData
	{
		public string Name;
		public RectTransform ScrollElementGraphic;
		public MLPSocialRequest Request;
		
		public AskFriendsElementData(string name)
		{
			Name = name;
			
			Request = new MLPSocialRequest();
			Request.Type = MLPSocialRequestType.AskForLives;
			Request.Amount = "3";
		}
	}
}
