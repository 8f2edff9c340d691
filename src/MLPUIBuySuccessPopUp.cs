/*
 * Shows the purchase-success popup on enable. Dismiss always passes false and no callback to the
 * base and ignores its own arguments, and ClosePopUp dismisses right after the base close step.
 */
using UnityEngine;
using UnityEngine.UI;
using HOTween;

public class MLPUIBuySuccessPopUp : MLPUIManager
{
	#region UnityLifeCircle
	
	protected override void OnEnable ()
	{
		base.OnEnable();
		
		Init();
	}
	
	#endregion
	
	public override void Dismiss(bool clearQueue = false, System.Action<MLPAnimatorCallbackReceiver> DismissCallback = null)
	{
		base.Dismiss(false, null);
	}
	
	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.BuySuccess;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.BuySuccessLandscape;
	}
	
	public override void ClosePopUp()
	{
		base.ClosePopUp();
		
		Dismiss(false, null);
	}
}
