// Stand-in for Prime31's Google Play billing plugin (Prime31): a product of the store.
namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId;
		public string title;
		public string price;
		public string description;

		public override string ToString()
		{
			return "[GoogleSkuInfo] productId: " + productId + ", price: " + price;
		}
	}
}
