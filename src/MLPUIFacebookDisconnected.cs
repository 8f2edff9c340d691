/*
 * Notice shown after logout; closing it reloads the current scene at once, without waiting for the
 * close animation.
 */
using UnityEngine;

public class MLPUIFacebookDisconnected : MLPUIManager
{
	protected override void OnEnable ()
	{
		base.OnEnable ();
		Init ();
	}

	public override void ClosePopUp ()
	{
		base.ClosePopUp ();
		
		MLPLoadingManager.Instance.ReloadScene ();
	}
	
	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.FacebookDisconnected;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.FacebookDisconnectedLandscape;
	}
}
