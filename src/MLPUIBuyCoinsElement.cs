using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One in-app item of the buy coins list: its amount, its price and its buy button.
/// </summary>
public class MLPUIBuyCoinsElement : MLPUIScrollElementController<BuyCoinsElementData>
{
	public static event Action<string> OnStartPurchaseProcess;

	public Text AmountText;
	public Text PriceText;

	public override void Init(BuyCoinsElementData data)
	{
		base.Init(data);

		if (data != null && data.StoreItem != null)
		{
			// The element is named after its store item, so that each pack's button can be told apart.
			gameObject.name = data.StoreItem.Id;

			if (AmountText != null)
			{
				AmountText.text = data.StoreItem.Amount.ToString();
			}

			if (PriceText != null)
			{
				PriceText.text = string.IsNullOrEmpty(data.StoreItem.PriceString) ? data.StoreItem.Price : data.StoreItem.PriceString;
			}
		}
	}

	/// <summary>
	/// Buy button: starts the purchase of the item.
	/// </summary>
	public void Buy()
	{
		if (Data != null && Data.StoreItem != null)
		{
			if (OnStartPurchaseProcess != null)
			{
				OnStartPurchaseProcess(Data.StoreItem.Id);
			}

			Singleton<MLPStoreManager>.Instance.BuyItem(Data.StoreItem.Id);
		}
	}
}
