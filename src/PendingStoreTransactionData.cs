using SimpleJSON;

/// <summary>
/// A purchase waiting for its verification, with where the player was when it was made.
/// It is kept in the player prefs until verified.
/// </summary>
public class PendingStoreTransactionData : StoreTransactionData
{
	protected const string NODE_PRODUCT_ID = "product_id";
	protected const string NODE_TRANSACTION_ID = "transaction_id";
	protected const string NODE_ORIGINAL_JSON = "original_json";
	protected const string NODE_SIGNATURE = "signature";
	protected const string NODE_LEVEL_ID = "level_id";
	protected const string NODE_DISCORD_MODE = "discord_mode";
	protected const string NODE_FROM_RESTORE = "from_restore";
	protected const string NODE_NEW_PURCHASE = "new_purchase";

	public string LevelID;
	public bool DiscordMode;
	public bool FromRestore;
	public bool NewPurchase;

	public PendingStoreTransactionData()
	{
	}

	public PendingStoreTransactionData(StoreTransactionData transaction)
	{
		productIdentifier = transaction.productIdentifier;
		transactionIdentifier = transaction.transactionIdentifier;
		originalJson = transaction.originalJson;
		signature = transaction.signature;
	}

	public string ToJson()
	{
		JSONClass node = new JSONClass();
		node[NODE_PRODUCT_ID] = productIdentifier ?? string.Empty;
		node[NODE_TRANSACTION_ID] = transactionIdentifier ?? string.Empty;
		node[NODE_ORIGINAL_JSON] = originalJson ?? string.Empty;
		node[NODE_SIGNATURE] = signature ?? string.Empty;
		node[NODE_LEVEL_ID] = LevelID ?? string.Empty;
		node[NODE_DISCORD_MODE] = DiscordMode.ToString();
		node[NODE_FROM_RESTORE] = FromRestore.ToString();
		node[NODE_NEW_PURCHASE] = NewPurchase.ToString();
		return node.ToString();
	}

	public static PendingStoreTransactionData FromJson(JSONNode jsonData)
	{
		PendingStoreTransactionData data = null;
		if (jsonData != null)
		{
			data = new PendingStoreTransactionData();
			data.productIdentifier = jsonData[NODE_PRODUCT_ID];
			data.transactionIdentifier = jsonData[NODE_TRANSACTION_ID];
			data.originalJson = jsonData[NODE_ORIGINAL_JSON];
			data.signature = jsonData[NODE_SIGNATURE];
			data.LevelID = jsonData[NODE_LEVEL_ID];
			data.DiscordMode = jsonData[NODE_DISCORD_MODE].AsBool;
			data.FromRestore = jsonData[NODE_FROM_RESTORE].AsBool;
			data.NewPurchase = jsonData[NODE_NEW_PURCHASE].AsBool;
		}
		return data;
	}
}
