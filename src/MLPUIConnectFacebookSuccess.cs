/*
 * Shows the successful-connection result pop-up; closing it by button or back key either reloads
 * the scene or dismisses it after the close animation.
 */
using UnityEngine;

public class MLPUIConnectFacebookSuccess : MLPUIManager
{
	protected override void OnEnable ()
	{
		base.OnEnable ();
		Init ();
	}

	public override void BackButtonAction (bool thereArePopUpsInQueue)
	{
		QuitButtons ();
	}

	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.ConnectFacebookSuccess;
	}

	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.ConnectFacebookSuccessLandscape;
	}

	public void QuitButtons ()
	{
		ClosePopUp ();

		// On the map menu the pop-up is dismissed immediately and the scene reloaded, without
		// waiting for the close animation.
		if (Application.loadedLevel == (int)MLPSceneEnum.MapMenu)
		{
			Dismiss(true);
			
			MLPLoadingManager.Instance.ReloadScene();
		}
		else
		{
			AnimationFinishedCallback = (uimanager)=>
			{
				Dismiss();
			};
		}
	}
}
