using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the platform billing controllers used by MLPStoreManager.
/// </summary>
public abstract class MLPStoreController : MonoBehaviour
{
	public event Action<List<StoreProductData>> OnProductListReceived;
	public event Action<string> OnProductListRequestFailed;
	public event Action<StoreTransactionData, bool> OnPurchaseSuccess;
	public event Action<string> OnPurchaseCancelled;
	public event Action<string> OnPurchaseFailed;
	public event Action<bool, string> OnRestoreTransactionFinished;
	public event Action<string> OnStoreBillingNotSupported;
	public event Action<string> OnConsumePurchaseFailed;

	/// <summary>
	/// Connects to the billing service with the app's licence key.
	/// </summary>
	public abstract void Init(string key);

	/// <summary>
	/// Asks the billing service for the products; the callback gets them, or null on failure.
	/// </summary>
	public abstract void RequestProductData(List<MLPInAppStoreItemData> items, Action<List<StoreProductData>> callback);

	/// <summary>
	/// Buys a product; the callback tells whether it was paid, or the error.
	/// </summary>
	public abstract void PurchaseProduct(MLPInAppStoreItemData item, bool consume, Action<bool, string> callback);

	/// <summary>
	/// Gets the purchases the player owns.
	/// </summary>
	public abstract void RestorePurchases(Action<List<StoreTransactionData>> callback);

	#region Notifications

	protected void RaiseOnProductListReceived(List<StoreProductData> products)
	{
		if (OnProductListReceived != null)
		{
			OnProductListReceived(products);
		}
	}

	protected void RaiseOnProductListRequestFailed(string error)
	{
		if (OnProductListRequestFailed != null)
		{
			OnProductListRequestFailed(error);
		}
	}

	protected void RaiseOnPurchaseSuccess(StoreTransactionData transaction, bool fromRestore)
	{
		if (OnPurchaseSuccess != null)
		{
			OnPurchaseSuccess(transaction, fromRestore);
		}
	}

	protected void RaiseOnPurchaseCancelled(string error)
	{
		if (OnPurchaseCancelled != null)
		{
			OnPurchaseCancelled(error);
		}
	}

	protected void RaiseOnPurchaseFailed(string error)
	{
		if (OnPurchaseFailed != null)
		{
			OnPurchaseFailed(error);
		}
	}

	protected void RaiseOnRestoreTransactionFinished(bool result, string error)
	{
		if (OnRestoreTransactionFinished != null)
		{
			OnRestoreTransactionFinished(result, error);
		}
	}

	protected void RaiseOnStoreBillingNotSupported(string error)
	{
		if (OnStoreBillingNotSupported != null)
		{
			OnStoreBillingNotSupported(error);
		}
	}

	protected void RaiseOnConsumePurchaseFailed(string error)
	{
		if (OnConsumePurchaseFailed != null)
		{
			OnConsumePurchaseFailed(error);
		}
	}

	#endregion
}
