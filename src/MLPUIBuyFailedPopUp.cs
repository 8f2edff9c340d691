/*
 * Shows the purchase-failed popup on enable and dismisses it right after the base close step, with
 * BuyFailed and BuyFailedLandscape as its portrait and landscape types.
 */
using UnityEngine;
using UnityEngine.UI;
using HOTween;

public class MLPUIBuyFailedPopUp : MLPUIManager
{	
	#region UnityLifeCircle
	
	protected override void OnEnable ()
	{
		base.OnEnable();

		Init();
	}
	
	#endregion

	public override void ClosePopUp ()
	{
		base.ClosePopUp ();
		
		Dismiss(false, null);
	}
	
	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.BuyFailed;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.BuyFailedLandscape;
	}
		
	public void Purchase()
	{
	}
}
