using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Verifies the purchases the billing service reports before they count as paid.
/// A purchase is kept as pending in the player prefs until it is verified, so a purchase
/// interrupted by the app closing is verified on the next start.
/// </summary>
public class MLPInAppVerification : Singleton<MLPInAppVerification>
{
	protected const string PREF_PENDING_PURCHASES = "pref_pending_purchases";
	protected const string NODE_PRODUCT_ID = "productId";

	/// <summary>
	/// Raised for each verified purchase: transaction, is a real (new and valid) purchase, state, from restore.
	/// </summary>
	public static event Action<StoreTransactionData, bool, MLPAnalyticsManager.StoreTracker.PurchaseState, bool> OnPurchaseVerified;

	protected MLPInAppVerification()
	{
	}

	/// <summary>
	/// Verifies a purchase and raises OnPurchaseVerified.
	/// </summary>
	/// <param name="transaction">The purchase.</param>
	/// <param name="fromRestore">The purchase comes from restoring purchases.</param>
	/// <param name="newPurchase">The purchase was just made (not an old one found again).</param>
	/// <param name="isPending">The purchase comes from the pending list.</param>
	public void VerifyPurchase(StoreTransactionData transaction, bool fromRestore, bool newPurchase, bool isPending)
	{
		if (transaction == null)
		{
			return;
		}

		PendingStoreTransactionData pending = transaction as PendingStoreTransactionData;
		if (!isPending || pending == null)
		{
			pending = new PendingStoreTransactionData(transaction);
			pending.FromRestore = fromRestore;
			pending.NewPurchase = newPurchase;
			pending.LevelID = Singleton<MLPPlayerManager>.Instance.GetCurrentLevel().ToString();
			pending.DiscordMode = MLPGameConfig.Instance != null && MLPGameConfig.Instance.IsInfiniteMode();
			AddPending(pending);
		}

		bool valid = IsValid(pending);
		MLPAnalyticsManager.StoreTracker.PurchaseState state;
		if (pending.FromRestore)
		{
			state = valid ? MLPAnalyticsManager.StoreTracker.PurchaseState.Restored : MLPAnalyticsManager.StoreTracker.PurchaseState.RestoredFailed;
		}
		else
		{
			state = valid ? MLPAnalyticsManager.StoreTracker.PurchaseState.Success : MLPAnalyticsManager.StoreTracker.PurchaseState.Failed;
		}
		Debug.Log("[MLPInAppVerification] Purchase " + pending.productIdentifier + " verified: " + state);

		RemovePending(pending);

		if (OnPurchaseVerified != null)
		{
			OnPurchaseVerified(pending, pending.NewPurchase && valid, state, pending.FromRestore);
		}
	}

	/// <summary>
	/// Verifies the purchases left pending by an earlier run.
	/// </summary>
	public void VerifyPendingPurchases()
	{
		List<PendingStoreTransactionData> pendings = LoadPending();
		Debug.Log("[MLPInAppVerification] Pending purchases: " + pendings.Count);
		foreach (PendingStoreTransactionData pending in pendings)
		{
			VerifyPurchase(pending, pending.FromRestore, pending.NewPurchase, true);
		}
	}

	/// <summary>
	/// A purchase is valid when the billing receipt is a json object naming the product bought.
	/// </summary>
	protected bool IsValid(StoreTransactionData transaction)
	{
		bool valid = false;
		if (!string.IsNullOrEmpty(transaction.originalJson) && !string.IsNullOrEmpty(transaction.productIdentifier))
		{
			try
			{
				JSONNode receipt = JSON.Parse(transaction.originalJson);
				valid = receipt != null && transaction.productIdentifier.Equals((string)receipt[NODE_PRODUCT_ID]);
			}
			catch (Exception e)
			{
				Debug.LogWarning("[MLPInAppVerification] Bad receipt: " + e.Message);
			}
		}
		return valid;
	}

	protected List<PendingStoreTransactionData> LoadPending()
	{
		List<PendingStoreTransactionData> result = new List<PendingStoreTransactionData>();
		string json = PlayerPrefs.GetString(PREF_PENDING_PURCHASES, string.Empty);
		if (!string.IsNullOrEmpty(json))
		{
			JSONArray array = JSON.Parse(json).AsArray;
			if (array != null)
			{
				for (int i = 0; i < array.Count; i++)
				{
					PendingStoreTransactionData pending = PendingStoreTransactionData.FromJson(array[i]);
					if (pending != null)
					{
						result.Add(pending);
					}
				}
			}
		}
		return result;
	}

	protected void SavePending(List<PendingStoreTransactionData> pendings)
	{
		JSONArray array = new JSONArray();
		foreach (PendingStoreTransactionData pending in pendings)
		{
			array.Add(JSON.Parse(pending.ToJson()));
		}
		PlayerPrefs.SetString(PREF_PENDING_PURCHASES, array.ToString());
		PlayerPrefs.Save();
	}

	protected void AddPending(PendingStoreTransactionData pending)
	{
		List<PendingStoreTransactionData> pendings = LoadPending();
		pendings.Add(pending);
		SavePending(pendings);
	}

	protected void RemovePending(PendingStoreTransactionData pending)
	{
		List<PendingStoreTransactionData> pendings = LoadPending();
		pendings.RemoveAll(delegate(PendingStoreTransactionData other)
		{
			return other.productIdentifier == pending.productIdentifier
				&& other.transactionIdentifier == pending.transactionIdentifier;
		});
		SavePending(pendings);
	}
}
