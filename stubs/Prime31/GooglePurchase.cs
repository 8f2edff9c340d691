// Stand-in for Prime31's Google Play billing plugin (Prime31): a purchase of a product.
namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string orderId;
		public string purchaseToken;
		public string developerPayload;
		public string originalJson;
		public string signature;

		public override string ToString()
		{
			return "[GooglePurchase] productId: " + productId + ", orderId: " + orderId;
		}
	}
}
