/*
 * Shows a loading bar that starts empty on enable and fills by 0.01 per frame, about 100 frames.
 * It then opens the success or failed popup depending on buySuccess.
 */
using UnityEngine;
using UnityEngine.UI;
using HOTween;

public class MLPUIBuyingPopUp : MLPUIManager
{
	public Image loadingImage;
	
	public bool buySuccess;
	
	protected override void OnEnable ()
	{
		base.OnEnable ();
		
		loadingImage.fillAmount = 0;
	}
	
	private void Update()
	{
		if(loadingImage.fillAmount < 1)
		{
			loadingImage.fillAmount += 0.01f;
		}
		else if(buySuccess)
		{
			ShowSuccessPopUp();
		}
		else
		{
			ShowFailedPopUp();
		}
	}

	protected void ShowFailedPopUp()
	{
		ShowPopUp(MLPPopUpType.BuyFailed, true, false);
	}

	protected void ShowSuccessPopUp()
	{
		ShowPopUp(MLPPopUpType.BuySuccess, true, false);
	}
}
