/*
 * Shows the credits pop-up, clearing any leftover close callback on Init and dismissing it when
 * its close animation finishes.
 */
using UnityEngine;

public class MLPUICredits : MLPUIManager
{	
	public override void Init ()
	{
		base.Init ();
		
		AnimationFinishedCallback = null;
	}
	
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
}
