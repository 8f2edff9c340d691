/*
 * Inbox popup that initializes its inbox controller before the base popup and offers select-all
 * and accept-all actions. AcceptAllAction closes first and calls AcceptAll only after the close
 * animation, while AcceptAll itself accepts through the controller and dismisses at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MLPUIInboxPopUp : MLPUIManager
{
    public MLPInboxController InboxController;
    public Toggle SelectAllButton;

	protected List<InboxElementData> inboxElements;
	
	public class InboxElementData {
        public string name;

		public RectTransform InboxElementGraphic; 

        public InboxElementData(string name)
        {
            this.name = name;
        }
    }
	
	
	public override void Init()
	{
		// The controller is optional; without it Init only runs the base setup.
		if(InboxController != null)
		{
			InboxController.Init();
		}
		
		base.Init();
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		Init();
	}
	
	protected override MLPPopUpType GetPortraitType()
    {
        return MLPPopUpType.Inbox;
    }
    protected override MLPPopUpType GetLandscapeType()
    {   
        return MLPPopUpType.InboxLandscape;
    }
    
    
    public void AcceptAllAction()
    {
    	ClosePopUp();
    	
		AnimationFinishedCallback = (uimanager) =>
		{
			AcceptAll();
		};
    }
    
	public void AcceptAll()
	{
		if(InboxController != null)
		{
			InboxController.AcceptAll();
		}

		Dismiss(true);
	}
	
	public void SelectAll()
	{
		if(InboxController != null && SelectAllButton != null)
		{
			// Passes the toggle's current state, and does nothing unless both the controller and
			// the toggle are assigned.
			InboxController.SelectAll(SelectAllButton.isOn);
		}
	}
}
