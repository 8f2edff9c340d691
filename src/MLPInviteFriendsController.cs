using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Row data for one friend in the invite list. ElementGraphic stays null until ShowScrollElements
/// creates the row.
/// </summary>
public class InviteFriendsElementData : System.IComparable
{
    /// <summary>
    /// Reference to the ElementGraphic game object
    /// </summary>
    public RectTransform ElementGraphic;

    /// <summary>
    /// Profile image to be show on the Inbox
    /// </summary>
    public Image image;
    
    /// <summary>
    /// Friend FirstName
    /// </summary>
    public string Name = string.Empty;

    /// <summary>
    /// The message to be shown to the player to accept the request
    /// </summary>
    public string Message = string.Empty;

    public MLPSocialPlayer Friend;

    #region CONSTRUCTOR	
    /// <summary>
    /// Gets a new instance of type InviteFriendsElementData
    /// </summary>
    public InviteFriendsElementData(string name, MLPSocialPlayer friend)
    {
        // Message stays empty with this constructor. LoadScrollElements only uses this one, so
        // invite rows show no message.
        this.Name = name;
        this.Friend = friend;
    }

    /// <summary>
    /// Gets a new instance of type InviteFriendsElementData
    /// </summary>
    public InviteFriendsElementData(string name, MLPSocialPlayer friend, string message)
        : this(name, friend)
    {
        this.Message = message;
    }

    #endregion

    /// <summary>
    /// Compares the entry name to the other
    /// </summary>
    public int CompareTo(object other)
    {
        // Rows where either Name is null compare as equal (0). Any object that is not
        // InviteFriendsElementData makes this instance sort first (-1).
        int result = 0;
        if (other != null && other is InviteFriendsElementData)
        {
            InviteFriendsElementData favoriteComparer = (InviteFriendsElementData)other;            
            if (this.Name != null && favoriteComparer.Name != null)
            {
                // Culture-aware string comparison, e.g. "Ana" against "Bob" gives a negative
                // value.
                result = this.Name.CompareTo(favoriteComparer.Name);
            }
        }
        else
        {
            result = -1;
        }
        return result;
    }
}

public class MLPInviteFriendsController : MonoBehaviour {
	
	#region PUBLIC_MEMBERS
	
	/// <summary>
	/// ScrollView where the messages is shown
	/// </summary>
	public ScrollRect ScrollView;
	
	/// <summary>
	/// Scroll element used to inbox messages
	/// </summary>
	public RectTransform ScrollElementPrefab;
	
	#endregion
	
	
	
	#region PROTECTED_MEMBERS
	
	/// <summary>
	/// Data for all shown scroll elements
	/// </summary>
	protected List<InviteFriendsElementData> scrollElements;
	
	#endregion
	
	
	
	#region PUBLIC_METHODS
	
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public void Init()
	{	
		// The order matters: old rows are removed, data is reloaded, new rows are built, and the
		// scroll returns to the top.
		CleanScroll();
		LoadScrollElements();
		ShowScrollElements();
		ResetScrollPosition();
	}
	
	/// <summary>
	/// Resets the scroll position to the begginning
	/// </summary>
	public void ResetScrollPosition()
	{
		if (ScrollView != null) {
			// For vertical scrolling, 1 is the top of the content and 0 the bottom.
			ScrollView.verticalNormalizedPosition = 1f;
		}
	}

	
	#endregion
	
	
	#region PROTECTED_METHODS

    /// <summary>
    /// Cleans the scroll, removing all hardcoded elements inside the prefab
    /// </summary>
    protected void CleanScroll() {
        // Child 0 is always kept. Only the children after it are destroyed.
        if (ScrollView.content != null && ScrollView.content.transform.childCount > 1)
        {
            // The loop walks backwards so the remaining indexes stay valid. Destroy is deferred to
            // the end of the frame, so childCount does not drop during the loop.
            for (var i = ScrollView.content.transform.childCount - 1; i >= 1; i--)
            {
                Destroy(ScrollView.content.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Loads the scroll elements from the SocialManager
    /// </summary>
    protected void LoadScrollElements() {
        scrollElements = new List<InviteFriendsElementData>();
        List<MLPSocialPlayer> friends = Singleton<MLPSocialManager>.Instance.GetFriends(MLPSocialNetwork.Facebook);
        if (friends != null && friends.Count > 0) {
            foreach (MLPSocialPlayer friend in friends)
            {
                string name = friend.FirstName;
                scrollElements.Add(new InviteFriendsElementData(name, friend));
            }
        }
    }

	/// <summary>
	/// Show all elements on ScrollView
	/// </summary>
	protected void ShowScrollElements() {

        if (ScrollView != null && scrollElements != null)
        {
            // Rows are built from the last friend to the first, and SetParent appends each new
            // row. The on-screen order is therefore the reverse of scrollElements, shown after the
            // kept child 0.
            for (int i = scrollElements.Count - 1; i >= 0; i--)
            {
                InviteFriendsElementData elemnetData = scrollElements[i];
                RectTransform inboxElementGraphic = (RectTransform)GameObject.Instantiate(ScrollElementPrefab);
                inboxElementGraphic.name = elemnetData.Name;
                inboxElementGraphic.SetParent(ScrollView.content);
                // SetParent keeps the world transform by default, so the scale is reset to keep
                // the prefab's size under the content.
                inboxElementGraphic.localScale = Vector3.one;
                // SelectAll and IsChecked find the row's Toggle only through this reference.
                elemnetData.ElementGraphic = inboxElementGraphic;
                ShowScrollElement(elemnetData, inboxElementGraphic);
            }
        }
	}

    /// <summary>
    /// Shows an element information on the given Inbox element
    /// </summary>
    protected void ShowScrollElement(InviteFriendsElementData elementData, RectTransform inboxElementGraphic)
    {
        if (elementData != null && inboxElementGraphic != null)
        {
            // Set Name
            Text nameText = inboxElementGraphic.FindChild("ElementName").GetComponent<Text>();
            if (nameText != null)
            {
                nameText.text = elementData.Name;
            }

            // Set Message
            Text messageText = inboxElementGraphic.FindChild("ElementMessage").GetComponent<Text>();
            if (messageText != null)
            {
                messageText.text = elementData.Message;
            }
        }
    }

    /// <summary>
    /// Selects all elements to invite firends
    /// </summary>
    public void SelectAll(bool isOn)
    {
        Debug.Log("[MLPInviteFriendsController] Selecting All");
        if (scrollElements != null) {
            foreach (InviteFriendsElementData element in scrollElements)
            {
                // Entries whose row was never built are skipped.
                if (element != null && element.ElementGraphic != null) {
                    Toggle toggle = element.ElementGraphic.GetComponentInChildren<Toggle>();
                    if (toggle != null)
                    {
                        toggle.isOn = isOn;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Invites all selected friends
    /// </summary>
    public void InviteAll()
    {
        Debug.Log("[MLPInboxController] Accept All");
        List<string> inviteFriends = new List<string>();
        List<InviteFriendsElementData> checkedElements = GetCheckedElements();
        foreach (InviteFriendsElementData element in checkedElements)
        {
            Debug.Log("[MLPInboxController] Accept Request: " + element.Name);
            // Checked rows with no Friend add no ID. InviteFriends is still called, even with an
            // empty list.
            if (element.Friend != null)
            {
                inviteFriends.Add(element.Friend.FBUserID);
            }
        }
        Singleton<MLPSocialManager>.Instance.InviteFriends(MLPSocialNetwork.Facebook, inviteFriends);
    }

    /// <summary>
    /// Sends a request for the specified friend
    /// </summary>
    protected void InviteFriends(InviteFriendsElementData friend)
    {
        if (friend != null)
        {
            MLPSocialRequest request = new MLPSocialRequest();
            Singleton<MLPSocialManager>.Instance.SendRequest(MLPSocialNetwork.Facebook, request);
        }
    }

    /// <summary>
    /// Results follow the order of scrollElements. Never returns null.
    /// </summary>
    protected List<InviteFriendsElementData> GetCheckedElements()
    {
        List<InviteFriendsElementData> result = new List<InviteFriendsElementData>();
        if (scrollElements != null)
        {
            foreach (InviteFriendsElementData element in scrollElements)
            {
                if (IsChecked(element))
                {
                    result.Add(element);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns if the elements is checked
    /// </summary>
    protected bool IsChecked(InviteFriendsElementData elementData)
    {
        bool result = false;
        // Rows without a built graphic or a Toggle count as unchecked.
        if (elementData != null && elementData.ElementGraphic != null) {
            Toggle toggle = elementData.ElementGraphic.GetComponentInChildren<Toggle>();
            if (toggle != null) { 
                result = toggle.isOn;
            }
        }
        return result;
    }

	#endregion
}
