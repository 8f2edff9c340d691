using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

/// <summary>
/// Google Play billing through Prime31's plugin.
/// </summary>
public class MLPStoreAndroidController : MLPStoreController
{
	/// <summary>
	/// Google's answer when the user backs out of a purchase (and the plugin's own code for it).
	/// </summary>
	protected const int RESPONSE_USER_CANCELED = 1;
	protected const int RESPONSE_IAB_USER_CANCELED = -1005;

	protected List<Action<List<StoreProductData>>> productCallbacks = new List<Action<List<StoreProductData>>>();
	protected List<Action<List<StoreTransactionData>>> restoreCallbacks = new List<Action<List<StoreTransactionData>>>();
	protected List<StoreTransactionData> ownedPurchases;
	protected Action<bool, string> purchaseCallback;
	protected bool consumePurchase;

	public override void Init(string key)
	{
		GoogleIABManager.billingNotSupportedEvent += HandleBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent += HandleQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += HandleQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent += HandlePurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += HandlePurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += HandleConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += HandleConsumePurchaseFailed;

		GoogleIAB.init(key);
	}

	protected void OnDestroy()
	{
		GoogleIABManager.billingNotSupportedEvent -= HandleBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent -= HandleQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= HandleQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent -= HandlePurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= HandlePurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent -= HandleConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent -= HandleConsumePurchaseFailed;
	}

	public override void RequestProductData(List<MLPInAppStoreItemData> items, Action<List<StoreProductData>> callback)
	{
		if (items == null)
		{
			if (callback != null)
			{
				callback(null);
			}
			return;
		}

		if (callback != null)
		{
			productCallbacks.Add(callback);
		}

		List<string> skus = new List<string>();
		foreach (MLPInAppStoreItemData item in items)
		{
			string sku = item.GetStoreID();
			if (!string.IsNullOrEmpty(sku) && !skus.Contains(sku))
			{
				skus.Add(sku);
			}
		}
		GoogleIAB.queryInventory(skus.ToArray());
	}

	public override void PurchaseProduct(MLPInAppStoreItemData item, bool consume, Action<bool, string> callback)
	{
		purchaseCallback = callback;
		consumePurchase = consume;
		GoogleIAB.purchaseProduct(item.GetStoreID(), item.Id);
	}

	/// <summary>
	/// Answers with the purchases found by the last inventory query, or queries it first.
	/// </summary>
	public override void RestorePurchases(Action<List<StoreTransactionData>> callback)
	{
		if (ownedPurchases != null)
		{
			if (callback != null)
			{
				callback(new List<StoreTransactionData>(ownedPurchases));
			}
			RaiseOnRestoreTransactionFinished(true, string.Empty);
		}
		else
		{
			if (callback != null)
			{
				restoreCallbacks.Add(callback);
			}
			GoogleIAB.queryInventory(new string[0]);
		}
	}

	#region Billing events

	protected void HandleBillingNotSupported(string error)
	{
		RaiseOnStoreBillingNotSupported(error);
	}

	protected void HandleQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		ownedPurchases = new List<StoreTransactionData>();
		if (purchases != null)
		{
			foreach (GooglePurchase purchase in purchases)
			{
				ownedPurchases.Add(ToTransaction(purchase));
			}
		}

		List<StoreProductData> products = new List<StoreProductData>();
		if (skus != null)
		{
			foreach (GoogleSkuInfo sku in skus)
			{
				StoreProductData product = new StoreProductData();
				product.productIdentifier = sku.productId;
				product.title = sku.title;
				product.description = sku.description;
				product.price = sku.price;
				product.priceString = sku.price;
				products.Add(product);
			}
		}

		if (products.Count > 0 || productCallbacks.Count > 0)
		{
			RaiseOnProductListReceived(products);
			List<Action<List<StoreProductData>>> callbacks = productCallbacks;
			productCallbacks = new List<Action<List<StoreProductData>>>();
			foreach (Action<List<StoreProductData>> callback in callbacks)
			{
				callback(products);
			}
		}

		if (restoreCallbacks.Count > 0)
		{
			List<Action<List<StoreTransactionData>>> callbacks = restoreCallbacks;
			restoreCallbacks = new List<Action<List<StoreTransactionData>>>();
			foreach (Action<List<StoreTransactionData>> callback in callbacks)
			{
				callback(new List<StoreTransactionData>(ownedPurchases));
			}
			RaiseOnRestoreTransactionFinished(true, string.Empty);
		}
	}

	protected void HandleQueryInventoryFailed(string error)
	{
		RaiseOnProductListRequestFailed(error);
		List<Action<List<StoreProductData>>> callbacks = productCallbacks;
		productCallbacks = new List<Action<List<StoreProductData>>>();
		foreach (Action<List<StoreProductData>> callback in callbacks)
		{
			callback(null);
		}

		if (restoreCallbacks.Count > 0)
		{
			restoreCallbacks.Clear();
			RaiseOnRestoreTransactionFinished(false, error);
		}
	}

	protected void HandlePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchase)
		{
			GoogleIAB.consumeProduct(purchase.productId);
		}
		else
		{
			PurchaseDone(purchase);
		}
	}

	protected void HandleConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		PurchaseDone(purchase);
	}

	protected void HandleConsumePurchaseFailed(string error)
	{
		RaiseOnConsumePurchaseFailed(error);
		EndPurchase(false, error);
	}

	protected void HandlePurchaseFailed(string error, int response)
	{
		if (response == RESPONSE_USER_CANCELED || response == RESPONSE_IAB_USER_CANCELED)
		{
			RaiseOnPurchaseCancelled(error);
		}
		else
		{
			RaiseOnPurchaseFailed(error);
		}
		EndPurchase(false, error);
	}

	#endregion

	protected void PurchaseDone(GooglePurchase purchase)
	{
		StoreTransactionData transaction = ToTransaction(purchase);
		if (!consumePurchase && ownedPurchases != null)
		{
			ownedPurchases.Add(transaction);
		}
		RaiseOnPurchaseSuccess(transaction, false);
		EndPurchase(true, string.Empty);
	}

	protected void EndPurchase(bool paid, string error)
	{
		Action<bool, string> callback = purchaseCallback;
		purchaseCallback = null;
		if (callback != null)
		{
			callback(paid, error);
		}
	}

	protected StoreTransactionData ToTransaction(GooglePurchase purchase)
	{
		StoreTransactionData transaction = new StoreTransactionData();
		transaction.productIdentifier = purchase.productId;
		transaction.transactionIdentifier = purchase.orderId;
		transaction.originalJson = purchase.originalJson;
		transaction.signature = purchase.signature;
		return transaction;
	}
}
