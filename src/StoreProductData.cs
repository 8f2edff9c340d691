/// <summary>
/// A product as the billing service describes it.
/// </summary>
public class StoreProductData
{
	public string productIdentifier;
	public string title;
	public string description;
	public string price;
	public string priceString;
}
