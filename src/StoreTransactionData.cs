/// <summary>
/// A purchase as the billing service reports it.
/// </summary>
public class StoreTransactionData
{
	public string productIdentifier;
	public string transactionIdentifier;
	public string originalJson;
	public string signature;
}
