/*
 * Fills an inbox scroll view with Facebook requests from the social manager and lets the player
 * accept the ones whose rows are toggled on. LoadData builds and sorts the Data list, and it shows
 * the empty-inbox text when nothing came back. SelectAll, GetCheckedElements and AcceptAll look up
 * the MLPUIInboxElement rows that are under Scroll when they are called. They read each row's
 * first child Toggle, so a row's checked state lives only in the UI and not in Data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MLPInboxController : MLPUIScrollController<MLPInboxElementData, MLPUIInboxElement> {

    public Text NoMessagesText;
 
	#region PUBLIC_METHODS

	/// <summary>
	/// Loads the data.
	/// </summary>
	public override void LoadData()
	{
		base.LoadData();
	    // Data is replaced after the base call, so anything the base left in it is discarded. If
	    // the request list is null, Data stays empty.
	    Data = new List<MLPInboxElementData>();
        List<MLPSocialRequest> requests = Singleton<MLPSocialManager>.Instance.GetRequests(MLPSocialNetwork.Facebook);
        if (requests != null) {
            foreach (MLPSocialRequest request in requests)
            {
                MLPInboxElementData newData = new MLPInboxElementData(request);
                Data.Add(newData);
            }
            // Uses the default ordering of MLPInboxElementData; Data is only sorted when a request
            // list came back.
            Data.Sort();
        }

        // Data cannot be null here, so in practice this shows the no-messages text only when the
        // request list was null or empty.
        if (Data == null || Data.Count <= 0)
        {
            NoMessagesText.gameObject.SetActive(true);
        }
        else
        {
            NoMessagesText.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Selects all elements to accept request
    /// </summary>
    public void SelectAll(bool isOn) {        
        Debug.Log("[MLPInboxController] Selecting All");
        // Rows come from the hierarchy, not from Data, so only rows currently instantiated under
        // Scroll are changed.
        MLPUIInboxElement[] elements = Scroll.GetComponentsInChildren<MLPUIInboxElement>();
        if (elements != null) {
            foreach (MLPUIInboxElement element in elements)
            {
                if (element != null) {
                    Toggle toggle = element.GetComponentInChildren<Toggle>();
                    if (toggle != null) { 
                        toggle.isOn = isOn;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Accepts all checked request
    /// </summary>
    public void AcceptAll() {
        Debug.Log("[MLPInboxController] Accept All");
        // All checked requests go to the manager in one call. With nothing checked, an empty list
        // is still sent.
        List<MLPUIInboxElement> checkedElements = GetCheckedElements();
        List<MLPSocialRequest> requests = new List<MLPSocialRequest>();
        foreach (MLPUIInboxElement item in checkedElements)
        {
            requests.Add(item.Data.Request);
        }
        Singleton<MLPSocialManager>.Instance.AcceptRequests(MLPSocialNetwork.Facebook, requests);
    }

    /// <summary>
    /// Accepts the given request
    /// </summary>
    protected void AcceptRequest(MLPSocialRequest request)
    {
        if (request != null) {
            Singleton<MLPSocialManager>.Instance.AcceptRequest(MLPSocialNetwork.Facebook, request);
        }
    }

    /// <summary>
    /// Gets all checked elemenst
    /// </summary>
    public List<MLPUIInboxElement> GetCheckedElements() {
        List<MLPUIInboxElement> result = new List<MLPUIInboxElement>();
        MLPUIInboxElement[] elements = Scroll.GetComponentsInChildren<MLPUIInboxElement>();
        if (elements != null)
        {
            foreach (MLPUIInboxElement element in elements)
            {
                if (IsChecked(element))
                {
                    result.Add(element);
                }
            }
        }
        return result;
    }

	#endregion

	#region PROTECTED_METHODS
	
    /// <summary>
    /// Returns if the elements is checked
    /// </summary>
    protected bool IsChecked(MLPUIInboxElement elementData)
    {
        // A null element, or a row without a Toggle, counts as unchecked.
        bool result = false;
        if (elementData != null) {
            Toggle toggle = elementData.GetComponentInChildren<Toggle>();
            if (toggle != null) { 
                result = toggle.isOn;
            }
        }
        return result;
    }

	#endregion
}
