/*
 * Confirmation pop-up for logging out. Disconnect logs out of Facebook, optionally resets age-gate
 * settings, closes this pop-up and, after the close animation, dismisses it and opens the
 * disconnected notice.
 */
using UnityEngine;

public class MLPUIDisconnectionSure : MLPUIManager
{
	/// <summary>
	/// Static flag; when true, Disconnect switches to child mode and clears stored age preferences,
	/// and it is reset to false after every Disconnect.
	/// </summary>
	public static bool ResetAgeGate = false; 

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
		return MLPPopUpType.DisconnectionSure;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.DisconnectionSureLandscape;
	}

	public 	void Disconnect ()
	{
		// Se desconecta de facebook
		MLPSocialManager.Instance.Logout (MLPSocialNetwork.Facebook);

		if(ResetAgeGate)
		{
			// Se reinican los parametros de edad
			MLPAgeGateManager.Instance.ChangeChildMode(true);
			MLPAgeGateManager.Instance.CleanAgePref();
		}

		ResetAgeGate = false;

		ClosePopUp();

		// Replaces the Dismiss callback that ClosePopUp has just set.
		AnimationFinishedCallback = (uimanager) => {
			Dismiss(true);
			ShowDisconnected();
		};
	}

	protected void ShowDisconnected ()
	{
		ShowPopUp (MLPPopUpType.FacebookDisconnected, MLPPopUpType.FacebookDisconnectedLandscape);
	}
}
