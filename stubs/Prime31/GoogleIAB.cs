// Stand-in for Prime31's Google Play billing plugin (Prime31): the billing calls. Nothing is ever paid for.
using System.Collections.Generic;

namespace Prime31
{
	/// <summary>
	/// Answers at once through GoogleIABManager's events. A purchase ends unpaid (purchaseFailedEvent,
	/// response USER_CANCELED) unless a test has set PayForTests.
	/// </summary>
	public static class GoogleIAB
	{
		/// <summary>The store's answer when the user backs out of a purchase.</summary>
		public const int USER_CANCELED = 1;

		/// <summary>
		/// For tests only: when true, purchases are paid. Default false; never set by the game or the host.
		/// </summary>
		public static bool PayForTests;

		private static readonly List<GooglePurchase> owned = new List<GooglePurchase>();
		private static int orders;

		public static void init(string publicKey)
		{
			UnityEngine.Debug.Log("[GoogleIAB] init");
			GoogleIABManager.RaiseBillingSupported();
		}

		/// <summary>
		/// Answers the purchases bought here and not consumed. The products registered for the app, with their prices
		/// and texts, are not known here: none is answered, so the game keeps its own.
		/// </summary>
		public static void queryInventory(string[] skus)
		{
			UnityEngine.Debug.Log("[GoogleIAB] queryInventory: " + (skus == null ? 0 : skus.Length) + " skus");
			GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(owned), new List<GoogleSkuInfo>());
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			if (!PayForTests)
			{
				UnityEngine.Debug.Log("[GoogleIAB] purchaseProduct " + sku + ": not paid");
				GoogleIABManager.RaisePurchaseFailed("User canceled", USER_CANCELED);
				return;
			}
			orders++;
			GooglePurchase purchase = new GooglePurchase();
			purchase.productId = sku;
			purchase.orderId = "order." + orders;
			purchase.purchaseToken = "token." + orders;
			purchase.developerPayload = developerPayload;
			purchase.originalJson = "{\"orderId\":\"" + purchase.orderId + "\",\"productId\":\"" + sku + "\",\"purchaseToken\":\"" + purchase.purchaseToken + "\"}";
			purchase.signature = string.Empty;
			owned.Add(purchase);
			UnityEngine.Debug.Log("[GoogleIAB] purchaseProduct " + sku + ": paid");
			GoogleIABManager.RaisePurchaseSucceeded(purchase);
		}

		/// <summary>Consumes a purchase bought here; fails for a product not owned.</summary>
		public static void consumeProduct(string sku)
		{
			GooglePurchase purchase = owned.Find(delegate(GooglePurchase p) { return p.productId == sku; });
			if (purchase == null)
			{
				UnityEngine.Debug.Log("[GoogleIAB] consumeProduct " + sku + ": not owned");
				GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku);
				return;
			}
			owned.Remove(purchase);
			UnityEngine.Debug.Log("[GoogleIAB] consumeProduct " + sku);
			GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
		}
	}
}
