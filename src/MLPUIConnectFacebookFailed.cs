/*
 * Shows the failed-connection result pop-up; when it is closed, it is dismissed once the close
 * animation ends.
 */
using UnityEngine;

public class MLPUIConnectFacebookFailed : MLPUIManager
{
	protected override void OnEnable ()
	{
		base.OnEnable ();
		Init ();
	}

	public override void ClosePopUp ()
	{
		base.ClosePopUp ();

		AnimationFinishedCallback = (uimanager)=>
		{
			Dismiss();
		};
	}
	
	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.ConnectFacebookFailed;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.ConnectFacebookFailedLandscape;
	}
}
