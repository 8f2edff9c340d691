/*
 * Holds a purchase-success flag and an empty Purchase handler for the confirmation popup that
 * BuyItem opens.
 */
using UnityEngine;
using UnityEngine.UI;
using HOTween;

public class MLPUIBuySurePopUp : MLPUIManager
{
	public bool purchaseSuccess;
	
	public void Purchase()
	{
	}
}
