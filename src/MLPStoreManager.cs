/*
 * Keeps a catalogue of store items, loaded from a Unity Resources asset and optionally from remote
 * JSON, in a dictionary keyed by item id. It runs purchases: in-app items go through a platform
 * store controller, and the rest are paid from the player's money balance. Awake runs Init once,
 * which loads local data and then finds or creates the controller. The controller is asked for
 * product data; when that arrives, in-app prices are refreshed and owned purchases are restored.
 * Controller and verification callbacks are turned into static events. BuyItem sets the
 * IsPurchasingAnItem lock and the Notify methods release it.
 */
#undef VERBOSE_LOG
#define DEVELOPER_LOGS

using UnityEngine;
using System;
using System.Collections.Generic;
using SmartLocalization;
using JsonFx.Json;
using SimpleJSON;

/// <summary>
/// Reached elsewhere through Singleton&lt;MLPStoreManager&gt;.Instance, which ApplyItemBought also
/// uses when it recurses into pack contents.
/// </summary>
public class MLPStoreManager : Singleton<MLPStoreManager> {

	/// <summary>
	/// Passed with OnStoreItemBuySuccess. HandleOnPurchaseVerified sends RealMoney and BuyItem
	/// sends VirtualMoney for items paid from the balance. NotifyItemBuySuccess only tracks
	/// VirtualMoney itself.
	/// </summary>
	public enum BuyType {
		RealMoney,
		VirtualMoney
	}		
	
	/// <summary>
	/// Paths given to Resources.Load in LoadLocalData. They are relative to a Resources folder and
	/// have no file extension.
	/// </summary>
	protected const string STORE_PATH = "Store/MLPStoreItemsSet";
	protected const string REWARDABLE_PATH = "Reward/MLPRewardableFilterSet";
	protected const string MAP_REWARDABLE_PATH = "Reward/MLPMapRewardableFilterSet";
	protected const string DAILY_CHALLENGE_REWARD_PATH = "Reward/MLPRewardableChallengeFilterSet";
	
	/// <summary>
	/// Top-level keys that LoadRemoteData reads; each one holds an array of item objects.
	/// </summary>
	protected const string NODE_STORE_INFO = "store_items_info";
	protected const string NODE_STORE_BOOSTER_INFO = "store_booster_items_info";
	protected const string NODE_STORE_POWERUP_INFO = "store_powerup_items_info";
	protected const string NODE_STORE_INAPP_INFO = "store_inapp_items_info";

	public const string POWERUP_SINGLE_ID = "powerup_single";
	public const string POWERUP_SQUARE_ID = "powerup_square";
	public const string POWERUP_ROW_ID = "powerup_row";
	public const string POWERUP_COLUMN_ID = "powerup_column";
	public const string POWERUP_DESTROYCOLOR_ID = "powerup_destroycolor";
	public const string POWERUP_CHANGECOLOR_ID = "powerup_changecolor";
	public const string HAVE_FREE_LIVES_PREF = "Have_free_lives";
	public const string TEST_REMOTE_JSON = "{\"store_inapp_items_info\":[{\"id\":\"coin_pack_medium\",\"name\":\"Hola\",\"description\":\"desc\",\"price\":\"0.50\",\"amount\":2,\"android_store_id\":\"juas\",\"ios_store_id\":\"jaus\",\"type\":2]}";

	/// <summary>
	/// Keys read from an item's CustomData JSON by ParsePowerUpCustomData and
	/// ParseBoosterCustomData.
	/// </summary>
	protected const string NODE_CUSTOMDATA_POWERUP_ID = "powerupId";
	protected const string NODE_CUSTOMDATA_BOOSTER_ID = "boosterId";

	/// <summary>
	/// Raised only by the Notify methods, each of which checks for subscribers first.
	/// </summary>
	public static event Action<string,bool,BuyType> OnStoreItemBuySuccess;
	public static event Action<string> OnStoreItemBuyFailed;
	public static event Action<string> OnStoreItemBuyCancelled;
	public static event Action<string> OnStoreBillingNotSupported;
	public static event Action<bool,string> OnRestoreItemsFinished; 
	private static Action<bool, string> OnLoadInAppProductsInfoFinished;
	
	/// <summary>
	/// LoadLocalData overwrites this with the asset's value, so the value set on the component only
	/// holds when the asset fails to load.
	/// </summary>
	public bool AutoConsumePurchases = false;
	
	/// <summary>
	/// Keyed by item Id and holding clones made by AddItem. It stays null until Init, and the
	/// lookup methods return null while it is null.
	/// </summary>
	protected Dictionary<string,MLPStoreItemData> StoreItems = null;
	/// <summary>
	/// Built by GetInAppItems from the asset's list, so its entries are the asset's item objects
	/// and not the clones in StoreItems. GetInAppProduct searches it to map platform product ids to
	/// items.
	/// </summary>
	protected List<MLPInAppStoreItemData> StoreInAppItems = null;
	/// <summary>
	/// Maps in-app item Id to its price truncated to a whole number; filled by InitLTVValues.
	/// </summary>
	protected Dictionary<string, int> LTVValues = null;

	//UNITY
	protected MLPStoreItemsSet itemsSet;
	protected MLPRewardableFilterSet rewardableItemsSet;
	protected MLPRewardableFilterSet mapRewardableItemsSet;
	protected MLPRewardableChallengeFilterSet rewardableChallengeFilterSet;
	
	protected MLPStoreController controller;
	
	/// <summary>
	/// Set by BuyItem and cleared by every Notify method; while it is set, BuyItem ignores new
	/// requests.
	/// </summary>
	protected bool IsPurchasingAnItem = false;
	
	/// <summary>
	/// Passed to controller.Init only when InitControllers has to create the controller itself.
	/// </summary>
	public string ANDROID_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	
	/// <summary>
	/// Guards Init so its body runs once, unless OnApplicationPause clears the flag.
	/// </summary>
	protected bool isInitialized = false;
	/// <summary>
	/// Becomes true only when the product data callback gets a non-null list. OnApplicationPause
	/// uses it to decide whether to retry.
	/// </summary>
	protected bool querySuccess = false;
	
	
	/// <summary>
	/// The collections must be created before LoadLocalData, because it only fills StoreItems when
	/// that dictionary is non-null. initControllers is passed on to decide whether controller
	/// events get subscribed.
	/// </summary>
	public void Init(bool initControllers = true) {
		
		if (!isInitialized) {
			
			isInitialized = true;
			Debug.Log("[MLPStoreManager] Init");
			
			StoreItems = new Dictionary<string, MLPStoreItemData>();
			StoreInAppItems = new List<MLPInAppStoreItemData>();			
			IsPurchasingAnItem = false;			
			
			LoadLocalData();
			
			InitControllers(initControllers);
			
		}
		
	}

	/// <summary>
	/// On resume, if the product query has not succeeded yet, the flag is cleared and Init runs
	/// again. This rebuilds the catalogue from local data and re-requests products. Passing false
	/// keeps handlers from being subscribed twice.
	/// </summary>
	public void OnApplicationPause(bool didPause) {
		if(!didPause && !querySuccess) {
			isInitialized = false;
			Init(false);
		}
	}

	#region MONOBEHAVIOUR
	
	/// <summary>
	/// The verification handler is subscribed here, not in Init, so re-running Init on resume does
	/// not add it again; OnDestroy removes it.
	/// </summary>
	void Awake() {
		
		Init(true);
		MLPInAppVerification.OnPurchaseVerified += HandleOnPurchaseVerified;
		
	}

	public override void OnDestroy() {
		base.OnDestroy();
		
		MLPInAppVerification.OnPurchaseVerified -= HandleOnPurchaseVerified;
		
		if (controller != null) {
			controller.OnProductListReceived -= HandleOnProductListReceived;
			controller.OnProductListRequestFailed -= HandleOnProductListRequestFailed; 
			controller.OnPurchaseSuccess -= HandleOnPurchaseSuccess;
			controller.OnPurchaseCancelled -= HandleOnPurchaseCancelled; 
			controller.OnPurchaseFailed -= HandleOnPurchaseFailed; 
			controller.OnRestoreTransactionFinished -= HandleOnRestoreTransactionFinished; 
			controller.OnStoreBillingNotSupported -= HandleOnStoreBillingNotSupported; 
		}
	}
	
	#endregion


	/// <summary>
	/// Uses a controller found among the child objects. If there is none, it creates a child named
	/// "storeController" with the Android controller and initialises it with ANDROID_KEY.
	/// querySuccess is reset first, so a retry that gets no product list leaves it false.
	/// </summary>
	public void InitControllers(bool initControllers = true) {
		Debug.Log("[MLPStoreManager] InitControllers");

		querySuccess = false;

		controller = GetComponentInChildren<MLPStoreController>();
		
		if(controller == null) {
			GameObject go = new GameObject();
			go.transform.parent = this.gameObject.transform;
			go.name = "storeController";
			controller = go.AddComponent<MLPStoreAndroidController>();
			controller.Init(ANDROID_KEY);
		}

		// When the store answers, prices of matching in-app items are refreshed. RestorePurchases
		// runs even when the list is null.
		controller.RequestProductData(GetInAppItems(), delegate(List<StoreProductData> _products) {
			if(_products != null){
				Debug.Log("[MLPStoreManager] request product data received" + _products.Count);
				UpdateStoreItems(_products);
				querySuccess = true;
			}
			RestorePurchases();
		});
		
		// Subscribing only on the first Init keeps each handler from running twice per event after
		// OnApplicationPause calls Init(false).
		if (initControllers) {
			controller.OnProductListReceived += HandleOnProductListReceived;		
			controller.OnProductListRequestFailed += HandleOnProductListRequestFailed;
			controller.OnPurchaseSuccess += HandleOnPurchaseSuccess;
			controller.OnPurchaseCancelled += HandleOnPurchaseCancelled;
			controller.OnPurchaseFailed += HandleOnPurchaseFailed;
			controller.OnRestoreTransactionFinished += HandleOnRestoreTransactionFinished;
			controller.OnStoreBillingNotSupported += HandleOnStoreBillingNotSupported;
			controller.OnConsumePurchaseFailed += Controller_OnConsumePurchaseFailed;
		}
		
	}

	/// <summary>
	/// A failed consume is reported like a failed purchase: NotifyItemBuyFailed releases the lock
	/// and raises OnStoreItemBuyFailed. It is tracked with an empty item id.
	/// </summary>
	private void Controller_OnConsumePurchaseFailed (string error)
	{
		Debug.Log("[MLPStoreManager] PurchaseFailed: " + error);
		NotifyItemBuyFailed(error);
		MLPAnalyticsManager.StoreTracker.TrackBuyLocalytics(string.Empty, MLPAnalyticsManager.StoreTracker.PurchaseState.ConsumePurchaseFailed, false, null, string.Empty);
	}

	private void HandleOnRestoreTransactionFinished (bool result, string error)
	{
	}

	/// <summary>
	/// The item is not known here, so tracking uses an empty id and the error text;
	/// NotifyItemBuyFailed releases the purchase lock.
	/// </summary>
	private void HandleOnPurchaseFailed (string error)
	{
		Debug.Log("[MLPStoreManager] PurchaseFailed: " + error);
		NotifyItemBuyFailed(error);
		MLPAnalyticsManager.StoreTracker.TrackBuyLocalytics(string.Empty, MLPAnalyticsManager.StoreTracker.PurchaseState.Failed, false, null, error);
	}

	/// <summary>
	/// NotifyItemBuyCancelled releases the lock, so the player can start another purchase.
	/// </summary>
	private void HandleOnPurchaseCancelled (string error)
	{
		Debug.Log("[MLPStoreManager] PurchaseCancelled: " + error);
		NotifyItemBuyCancelled(error);
		MLPAnalyticsManager.StoreTracker.TrackBuyLocalytics(string.Empty, MLPAnalyticsManager.StoreTracker.PurchaseState.Cancelled, false, null, error);
	}

	/// <summary>
	/// Maps the platform product id (AndroidStoreId) to an in-app item, then grants the matching
	/// StoreItems entry with ApplyItemBought and counts the purchase. Verification starts even when
	/// the product is unknown. The buy-success event and the lock release come later, through
	/// HandleOnPurchaseVerified.
	/// </summary>
	private void HandleOnPurchaseSuccess (StoreTransactionData transactionData, bool fromRestore)
	{
		if (transactionData != null){
			
			MLPInAppStoreItemData storeItem = GetInAppProduct(transactionData.productIdentifier);
			if(storeItem != null){
				
				string itemId = storeItem.Id;
				MLPStoreItemData storeItemData = Singleton<MLPStoreManager>.Instance.GetItem(itemId);
				ApplyItemBought(storeItemData, true);
				
				//Player count for In App Purchases
				Singleton<MLPPlayerManager>.Instance.PurchasesCounter++;
				
			}
			
			MLPInAppVerification.Instance.VerifyPurchase(transactionData, fromRestore, (!fromRestore), false);
			Debug.LogWarning("[MLPStoreManager] calling VerifyPurchases of MLPInAppVerification: " + transactionData.originalJson);
		}
	}

	private void HandleOnProductListRequestFailed (string obj)
	{
		Debug.Log("[MLPStoreManager] productListRequestFailed:  " + obj);
	}

	private void HandleOnProductListReceived (List<StoreProductData> obj)
	{
		Debug.Log("[MLPStoreManager] productListReceived:  " + obj);
	}


	private  void HandleOnStoreBillingNotSupported(string obj){
		Debug.Log("[MLPStoreManager]: billingNotSupported " + obj);
		NotifyStoreBillingNotSupported(obj);
	}

	/// <summary>
	/// Tracks analytics only when the state is Success, and sends real purchases on to two
	/// analytics controllers. NotifyItemBuySuccess is then called whatever the state, always with
	/// continuable false; restored purchases release the lock but raise no event.
	/// </summary>
	private void HandleOnPurchaseVerified(StoreTransactionData transactionData, bool isRealPurchase, MLPAnalyticsManager.StoreTracker.PurchaseState state, bool fromRestore)
	{
		string componentId = GetInAppProduct (transactionData.productIdentifier).Id;
		if (state == MLPAnalyticsManager.StoreTracker.PurchaseState.Success)
		{			
			MLPAnalyticsManager.StoreTracker.TrackBuyLocalytics(componentId, state, !isRealPurchase, null, string.Empty);
			
			if(isRealPurchase)
			{
				((MLPKochavaController)Singleton<MLPAnalyticsManager>.Instance.GetController(MLPAnalyticsControllerType.Kochava)).TrackBuyEvent(componentId, transactionData);	
				((MLPFacebookAnalyticsController)Singleton<MLPAnalyticsManager>.Instance.GetController(MLPAnalyticsControllerType.Facebook)).TrackBuyEvent(componentId, transactionData);	
			}
		}
		NotifyItemBuySuccess(componentId, false, BuyType.RealMoney, fromRestore);
		
	}

	
	#region STORE_DATA

	/// <summary>
	/// Loads the catalogue asset and the reward filter sets. The catalogue is filled in the order
	/// Items, Boosters, PowerUps, InAppItems, Continues. AddItem replaces on a repeated id, so the
	/// entry from the later list wins. StoreInAppItems and LTVValues are built last because both
	/// depend on the asset.
	/// </summary>
	public void LoadLocalData() {
		Debug.Log("[MLPStoreManager] Loading Local Data");
		
		itemsSet = (MLPStoreItemsSet)Resources.Load(STORE_PATH, typeof(MLPStoreItemsSet));
		rewardableItemsSet = Resources.Load<MLPRewardableFilterSet>(REWARDABLE_PATH);
		mapRewardableItemsSet = Resources.Load<MLPRewardableFilterSet>(MAP_REWARDABLE_PATH);
		if(rewardableItemsSet != null)
		{
			// Instantiate works on a copy of the loaded reward set, so runtime changes stay off
			// the asset that Resources.Load returned. The challenge filter set is used directly
			// without a copy.
			rewardableItemsSet = MonoBehaviour.Instantiate(rewardableItemsSet) as MLPRewardableFilterSet;
		}
		rewardableChallengeFilterSet = Resources.Load<MLPRewardableChallengeFilterSet>(DAILY_CHALLENGE_REWARD_PATH);
		
		if(mapRewardableItemsSet != null)
		{
			mapRewardableItemsSet = MonoBehaviour.Instantiate(mapRewardableItemsSet) as MLPRewardableFilterSet;
		}

		if (StoreItems != null && itemsSet != null) {
			//Rescue autoconsume property
			AutoConsumePurchases = itemsSet.AutoConsumePurchases;
			
			if (itemsSet.Items != null && itemsSet.Items.Count > 0) {
				foreach (MLPStoreItemData data in itemsSet.Items)
					AddItem(data);
			}
			if (itemsSet.Boosters != null && itemsSet.Boosters.Count > 0) {
				foreach (MLPBoosterItemData data in itemsSet.Boosters)
					AddItem(data);
			}
			if (itemsSet.PowerUps != null && itemsSet.PowerUps.Count > 0) {
				foreach (MLPPowerUpItemData data in itemsSet.PowerUps)
					AddItem(data);
			}
			if (itemsSet.InAppItems != null && itemsSet.InAppItems.Count > 0) {
				foreach (MLPInAppStoreItemData data in itemsSet.InAppItems)
					AddItem(data);
			}
			if (itemsSet.Continues != null && itemsSet.Continues.Count > 0) {
				foreach (MLPStoreItemData data in itemsSet.Continues)
					AddItem(data);
			}

		}

		// Stays null when the asset failed to load, which leaves GetInAppProduct always returning
		// null.
		StoreInAppItems = GetInAppItems();
		InitLTVValues();
	}
	
	/// <summary>
	/// The cast truncates toward zero: a parsed price of 4.99 becomes 4. Dictionary.Add throws
	/// ArgumentException when two in-app items share an Id.
	/// </summary>
	protected void InitLTVValues(){
		
		LTVValues = new Dictionary<string, int>();
		if (StoreInAppItems != null && StoreInAppItems.Count > 0) {
			foreach (MLPInAppStoreItemData data in StoreInAppItems) {
				string storeId = data.Id;
				int value = (int)(MLPStoreItemData.ParsePrice (data.Price));
				LTVValues.Add (storeId, value);
			}
		}
	}
	
    /// <summary>
    /// Calls Init first if needed, then merges four arrays into the catalogue; entries whose id
    /// already exists are replaced. Booster and in-app arrays use their own FromJson, while the
    /// general and power-up arrays use MLPStoreItemData.FromJson. After each non-empty array,
    /// SaveData writes the catalogue back to the asset. StoreInAppItems and LTVValues are not
    /// rebuilt here.
    /// </summary>
    public void LoadRemoteData(JSONNode jsonData) {
		Debug.Log("[MLPStoreManager] Loading Remote Data");
		
		if (StoreItems == null)
			Init(true);

		if (jsonData != null) {
			JSONNode storeInfoNode = jsonData[NODE_STORE_INFO];
			if (storeInfoNode != null) {
				JSONArray items = storeInfoNode.AsArray;
				if (items != null && items.Count > 0) {
					for (int i = 0, count = items.Count; i < count; i++) {
						JSONNode storeItemData = items[i];
						MLPStoreItemData newItem = MLPStoreItemData.FromJson(storeItemData);
						if (newItem != null)
							AddItem(newItem);
					}
					SaveData();
				}
			} else {
				Debug.Log("[MLPStoreManager] No Remote Items to Load.");
			}

			JSONNode storeBoosterInfoNode = jsonData[NODE_STORE_BOOSTER_INFO];
			if (storeBoosterInfoNode != null) {
				JSONArray items = storeBoosterInfoNode.AsArray;
				if (items != null && items.Count > 0) {
					for (int i = 0, count = items.Count; i < count; i++) {
						JSONNode storeItemData = items[i];
						MLPStoreItemData newItem = MLPBoosterItemData.FromJson(storeItemData);
						if (newItem != null)
							AddItem(newItem);
					}
					SaveData();
				}
			} else {
				Debug.Log("[MLPStoreManager] No Remote Booster Items to Load.");
			}

			JSONNode storePowerUpInfoNode = jsonData[NODE_STORE_POWERUP_INFO];
			if (storePowerUpInfoNode != null) {
				JSONArray items = storePowerUpInfoNode.AsArray;
				if (items != null && items.Count > 0) {
					for (int i = 0, count = items.Count; i < count; i++) {
						JSONNode storeItemData = items[i];
						MLPStoreItemData newItem = MLPStoreItemData.FromJson(storeItemData);
						if (newItem != null)
							AddItem(newItem);
					}
					SaveData();
				}
			} else {
				Debug.Log("[MLPStoreManager] No Remote Power Up Items to Load.");
			}

			JSONNode storeInAppInfoNode = jsonData[NODE_STORE_INAPP_INFO];
			if (storeInAppInfoNode != null) {
				JSONArray items = storeInAppInfoNode.AsArray;
				if (items != null && items.Count > 0) {
					for (int i = 0, count = items.Count; i < count; i++) {
						JSONNode storeItemData = items[i];
						MLPStoreItemData newItem = MLPInAppStoreItemData.FromJson(storeItemData);
						if (newItem != null)
							AddItem(newItem);
					}
					SaveData();
				}
			} else {
				Debug.Log("[MLPStoreManager] No Remote InApp Items to Load.");
			}

		} else {
			Debug.Log("[MLPStoreManager] No Remote Data to Load");
		}
		
	}
	
	/// <summary>
	/// Rebuilds the asset's lists from StoreItems. IsInAppItem is checked before the subclass
	/// tests, so an in-app item always lands in InAppItems whatever its class. Continues is not
	/// rebuilt, so continue items go into Items and the old Continues list keeps its contents.
	/// </summary>
	public void SaveData() {
		Debug.Log("[MLPStoreManager] Saving Data");
		
		if (itemsSet != null) {
			itemsSet.Items = new List<MLPStoreItemData>();
			itemsSet.Boosters = new List<MLPBoosterItemData>();
			itemsSet.PowerUps = new List<MLPPowerUpItemData>();
			itemsSet.InAppItems = new List<MLPInAppStoreItemData>();

			int counter = 0;
			foreach (string key in StoreItems.Keys) {
				MLPStoreItemData data = StoreItems[key];
				
				if (data.IsInAppItem())
					itemsSet.InAppItems.Add((MLPInAppStoreItemData)data);
				else if (data is MLPBoosterItemData)
					itemsSet.Boosters.Add((MLPBoosterItemData)data);
				else if (data is MLPPowerUpItemData)
					itemsSet.PowerUps.Add((MLPPowerUpItemData)data);
				else
					itemsSet.Items.Add(data);

				counter++;
			}
		}
	}

	/// <summary>
	/// Stores a Clone, so later changes to the argument don't reach the catalogue. Returns the
	/// stored entry, or null when the catalogue is missing or the item or its Id is null.
	/// </summary>
	public MLPStoreItemData AddItem(MLPStoreItemData item) {
		MLPStoreItemData itemData = null;
		if (StoreItems != null && item != null && item.Id != null) {
			string itemId = item.Id;
			if (StoreItems.ContainsKey(itemId))
				UpdateItem(item.Clone());
			else
				StoreItems.Add(itemId, item.Clone());
			itemData = StoreItems[itemId];
		}
		return itemData;
	}

	public MLPStoreItemData RemoveItem(string itemId) {
		MLPStoreItemData itemData = null;
		if (StoreItems != null && itemId != null && StoreItems.ContainsKey(itemId)) {
			itemData = StoreItems[itemId];
			StoreItems.Remove(itemId);
		}
		return itemData;
	}

	/// <summary>
	/// Stores the given object itself without cloning, and only for ids already present. An unknown
	/// id is ignored and gives null.
	/// </summary>
	public MLPStoreItemData UpdateItem(MLPStoreItemData newItemData) {
		MLPStoreItemData itemData = null;
		if (StoreItems != null && newItemData != null) {
			string itemId = newItemData.Id;
			if (itemId != null && StoreItems.ContainsKey(itemId)) {
				StoreItems[itemId] = newItemData;
				itemData = StoreItems[itemId];
			}
		}
		return itemData;
	}

	/// <summary>
	/// Returns null for a null or unknown id, or when Init has not run yet.
	/// </summary>
	public MLPStoreItemData GetItem(string itemId) {
		MLPStoreItemData itemData = null;
		if (StoreItems != null && itemId != null && StoreItems.ContainsKey(itemId))
			itemData = StoreItems[itemId];
		return itemData;
	}

	/// <summary>
	/// Returns an empty list, never null, when nothing is rewardable.
	/// </summary>
	public List<MLPStoreItemData> GetRewardableItems()
	{
		List<MLPStoreItemData> rewardableItems = new List<MLPStoreItemData>();
		if (StoreItems != null && StoreItems.Count > 0)
		{
			foreach (string key in StoreItems.Keys)
			{
				MLPStoreItemData item = StoreItems[key];
				if (item != null && item.IsRewardable)
				{
					rewardableItems.Add(item);
				}
			}
		}
		return rewardableItems;
	}
	
	/// <summary>
	/// Looks up the copied reward set by the player's last completed level, so the reward asset
	/// must have loaded.
	/// </summary>
	public List<MLPRewardableFilterItem> GetRewardableItemsByLevel()
	{
		List<MLPRewardableFilterItem> result = rewardableItemsSet.GetRewardableFilterItemsPerlevel(Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId());
		
		return result;
	}

	public List<MLPRewardableFilterItem>  GetMapRewardableItemsByLevel(int level)
	{
		List<MLPRewardableFilterItem> result = mapRewardableItemsSet.GetRewardableFilterItemsPerlevel(level);
		
		return result;
	}

	public MLPStoreItemData GetRewardableChallengeFilterItemsPerDay(int day){
		return rewardableChallengeFilterSet.GetRewardableChallengeFilterItemsPerDay(day);
	}


	/// <summary>
	/// Returns null rather than an empty list when the catalogue is empty; the Get...InApp helpers
	/// below iterate the result directly.
	/// </summary>
	public List<MLPStoreItemData> GetItemsByType(MLPStoreItemType type) {
		List<MLPStoreItemData> items = null;
		if (StoreItems != null && StoreItems.Count > 0) {
			items = new List<MLPStoreItemData>();
			foreach (string key in StoreItems.Keys) {
				MLPStoreItemData data = StoreItems[key];
				if (data.Type == type)
					items.Add(data);
			}
		}
		return items;
	}

	/// <summary>
	/// The new list shares item objects with the asset, so the isShowedInShop flags set here change
	/// the asset's items too. The helper item names show099/show149 are used as they stand. Returns
	/// null when the asset is missing.
	/// </summary>
	public List<MLPInAppStoreItemData> GetInAppItems() {
		if (itemsSet != null) {

			List<MLPInAppStoreItemData> result = new List<MLPInAppStoreItemData>(itemsSet.InAppItems);

			// If the A/B value equals USER_PRICE_199_VALUE, "Coins_Pack_01_a" is hidden and
			// "Coins_Pack_01_b" is shown. With any other value it is the reverse, and the _b pack
			// is hidden.
			bool show199 = Singleton<MLPABTestManager>.Instance.GetValueForABTest(MLPABTest.USER_199) == MLPABTestManager.Instance.USER_PRICE_199_VALUE;
			bool show099 = !show199;
			bool show149 = false;
			if(show199)
			{
				show099 = false;
				show149 = true;
			}
			foreach(var item in result)
			{
				if(item.Id == "Coins_Pack_01_a")
					item.isShowedInShop = show099;
				if(item.Id == "Coins_Pack_01_b")
					item.isShowedInShop = show149;

			}
			return result;
		}
		return null;
	}

	
	/// <summary>
	/// Returns the first Pack item, in dictionary enumeration order, whose CustomData contains
	/// "starter". Items with null CustomData are skipped.
	/// </summary>
	public MLPStoreItemData GetStarterPack() {
		List<MLPStoreItemData> items = GetItemsByType (MLPStoreItemType.Pack);
		foreach (MLPStoreItemData item in items) {
			if(item.CustomData != null && item.CustomData.Contains("starter"))
				return item;
		}
		return null;
	}

	/// <summary>
	/// The cast needs the matched item to be an in-app item; null passes through. AndroidStoreId is
	/// returned because RestorePurchases compares it against transaction product ids.
	/// </summary>
	public string GetStarterPackID() {
		MLPInAppStoreItemData item = (MLPInAppStoreItemData)GetStarterPack ();
		if (item != null)
			return item.AndroidStoreId;
		return null;
	}

	/// <summary>
	/// Finds the Lives item marked "morelives" in CustomData. Unlike GetStarterPack, there is no
	/// null check on CustomData.
	/// </summary>
	public MLPStoreItemData GetMoreLivesInApp() {
		List<MLPStoreItemData> items = GetItemsByType (MLPStoreItemType.Lives);
		foreach (MLPStoreItemData item in items) {
			if(item.CustomData.Contains("morelives"))
				return item;
		}
		return null;
	}

	public string GetMoreLivesID() {
		MLPInAppStoreItemData item = (MLPInAppStoreItemData)GetMoreLivesInApp ();
		if (item != null)
			return item.AndroidStoreId;
		return null;
	}

	/// <summary>
	/// Finds the PowerUp item marked "unlock_powerups" in CustomData, in the same way.
	/// </summary>
	public MLPStoreItemData GetUnlockPowerUpsInApp() {
		List<MLPStoreItemData> items = GetItemsByType (MLPStoreItemType.PowerUp);
		foreach (MLPStoreItemData item in items) {
			if(item.CustomData.Contains("unlock_powerups"))
				return item;
		}
		return null;
	}

	public string GetUnlockPowerUpsID() {
		MLPInAppStoreItemData item = (MLPInAppStoreItemData)GetUnlockPowerUpsInApp ();
		if (item != null)
			return item.AndroidStoreId;
		return null;
	}

	/// <summary>
	/// Unknown ids and calls made while another purchase holds the lock are ignored. In-app items
	/// are handed to the controller, and their outcome arrives through controller events; the
	/// completion delegate does nothing. Other items are granted with the multiplier when the
	/// balance covers the price. If it doesn't, the item id is stored in PlayerPrefs and the
	/// buy-coins popup opens.
	/// </summary>
	public void BuyItem(string itemId, bool continuable = false, MLPAnalyticsData.MLPStoreAnalyticsData.StoreSource storeTrack = MLPAnalyticsData.MLPStoreAnalyticsData.StoreSource.None, int multiplier = 1) {
		Debug.Log("[MLPStoreManager] Buy Item: " + itemId);
		
		MLPStoreItemData item = GetItem(itemId);
		if(item != null && !IsPurchasingAnItem)
		{
			Singleton<MLPAnalyticsManager>.Instance.StartStoreItemTrack(item, continuable, storeTrack);
			LockPurchases(true);
			
			if (item.IsInAppItem())
			{
				Debug.Log("[MLPStoreManager] purchasing item: " +  itemId);
				controller.PurchaseProduct((MLPInAppStoreItemData) item, true, delegate(bool didSucceed, string error) {
				});
			} else {
				if(HasMoneyToBuy(item)) {
					ApplyItemBought(item,true,multiplier);
					NotifyItemBuySuccess(itemId, continuable, MLPStoreManager.BuyType.VirtualMoney);
				} else {
					PlayerPrefs.SetString("TRACK_STORE_ITEM_BOUGHT", itemId);
					MLPUIManager currentPopup = Singleton<MLPPopUpManager>.Instance.GetPreviousPopUp(MLPPopUpType.Test, false);
					if(currentPopup != null)
					{
						currentPopup.ClosePopUp();
						// Runs after the previous popup's close animation. It hides the popup,
						// turns tile input back on in gameplay, and then shows the portrait or
						// landscape buy-coins popup.
						currentPopup.AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager){	
							currentPopup.gameObject.SetActive(false);
							try{
								if(Singleton<MLPLoadingManager>.Instance.GetCurrentScene() == MLPSceneEnum.GamePlay || Singleton<MLPLoadingManager>.Instance.GetCurrentScene() == MLPSceneEnum.GamePlay)
								{
									AbstractTileInput.Instance.EnableInput();
								}
							}catch(System.Exception e)
							{
								Debug.LogException(e);
							}
							MLPUIManager.ShowCorrectPopUp(MLPPopUpType.BuyCoinsPortrait, MLPPopUpType.BuyCoinsLandscape);
						};
					}
					else
						MLPUIManager.ShowCorrectPopUp(MLPPopUpType.BuyCoinsPortrait, MLPPopUpType.BuyCoinsLandscape);
				}
			}
		}
		
	}

	/// <summary>
	/// Only the three one-time unlocks are granted, and only if the player does not already have
	/// them. Those are then sent for verification with fromRestore true; other restored products
	/// are skipped. NotifyRestoreFinished runs right after the request is issued, reporting success
	/// and releasing the lock at that point.
	/// </summary>
	public void RestorePurchases() {
		controller.RestorePurchases (delegate(List<StoreTransactionData> productListData) {
			Debug.Log("restored purchased product: " + productListData);
			foreach(StoreTransactionData data in productListData){
				string productId = data.productIdentifier;
				bool restore = false;
				// When an ID helper returns null, Equals(null) is false, so that branch is
				// skipped.
				if(productId.Equals(this.GetStarterPackID()) && !Singleton<MLPPlayerManager>.Instance.HasStarterPackUnlocked()){
					restore = true;
					MLPStarterPackController.SetStarterPackBought(true);
				} else if(productId.Equals(this.GetMoreLivesID()) && !Singleton<MLPPlayerManager>.Instance.HasMoreLivesUnlocked()){
					restore = true;
					Singleton<MLPPlayerManager>.Instance.UnlockMoreLives();
				} else if(productId.Equals(this.GetUnlockPowerUpsID()) && !Singleton<MLPPlayerManager>.Instance.HasPowerUpsUnlocked()){
					restore = true;
					Singleton<MLPPlayerManager>.Instance.UnlockPowerUps();
				}
				//now verify with the server for possible changes...
				if(restore){
					MLPInAppVerification.Instance.VerifyPurchase(data, true, false, false);
				}
			}
		});

		NotifyRestoreFinished(string.Empty);
	}
    
	#endregion
	
	
	public void LockPurchases(bool lockPurchases){
		IsPurchasingAnItem = lockPurchases;
	}
	

	
	#region Notifications
	
	/// <summary>
	/// Only virtual-money buys are tracked here; real-money tracking happens in
	/// HandleOnPurchaseVerified. The lock is always released, but the event is held back for
	/// restored purchases.
	/// </summary>
	public void NotifyItemBuySuccess(string itemId, bool continuable, BuyType buyType, bool fromRestore = false) {
		Debug.Log("[MLPStoreManager] NotifyItemBuySuccess: " + itemId + " -- " + fromRestore);
		if(buyType == BuyType.VirtualMoney)
		{
			MLPAnalyticsManager.StoreTracker.TrackBuyLocalytics(itemId, MLPAnalyticsManager.StoreTracker.PurchaseState.Success, false, null, string.Empty);
		}
		LockPurchases(false);
		if (OnStoreItemBuySuccess != null && !fromRestore) {
			Debug.Log("[MLPStoreManager] Notifying... " + itemId+ " -- " + fromRestore);
			OnStoreItemBuySuccess(itemId, continuable, buyType);
		}
	}
	
	public void NotifyItemBuyFailed(string error) {
		Debug.Log("[MLPStoreManager] NotifyItemBuyFailed ");
		LockPurchases(false);
		if (OnStoreItemBuyFailed != null)
			OnStoreItemBuyFailed(error);
	}
	
	public void NotifyItemBuyCancelled(string error) {
		Debug.Log("[MLPStoreManager] NotifyItemBuyCancelled ");
		LockPurchases(false);
		if (OnStoreItemBuyCancelled != null)
			OnStoreItemBuyCancelled(error);
	}
	
	/// <summary>
	/// An empty string means success. Any other value, including null, reports failure with that
	/// value.
	/// </summary>
	public void NotifyRestoreFinished(string error) {
		Debug.Log("[MLPStoreManager] NotifyRestoreFinished error: " + error);
		LockPurchases(false);
		if (error == string.Empty && OnRestoreItemsFinished != null)
		{
			Debug.Log(" 1 [MLPStoreManager] NotifyRestoreFinished error: " + error);
			OnRestoreItemsFinished(true, string.Empty);
		}
		else if (error != string.Empty && OnRestoreItemsFinished != null)
		{
			Debug.Log(" 2 [MLPStoreManager] NotifyRestoreFinished error: " + error);
			OnRestoreItemsFinished(false, error);
		}
	}

	public void NotifyStoreBillingNotSupported (string error)
	{
		Debug.Log("[MLPStoreManager] NotifyStoreBillingNotSupported error: " + error);
		LockPurchases (false);
		if (OnStoreBillingNotSupported != null)
			OnStoreBillingNotSupported (error);
	}

	
	#endregion
	
	
	#region STORE_UTILS
	
	/// <summary>
	/// Parses Price with the current culture, unlike ApplyItemBought, which replaces commas first.
	/// Example: Price "150" against a balance of 120 gives false. A null item also gives false.
	/// </summary>
	protected bool HasMoneyToBuy(MLPStoreItemData storeItem) {
		bool hasMoney = false;
		if (storeItem != null) {
			float playerMoney = Singleton<MLPPlayerManager>.Instance.PlayerData.Money;
			float itemMoney = float.Parse (storeItem.Price);
			hasMoney = playerMoney >= itemMoney;
		}
		return hasMoney;
	}
	
	public bool HasMoneyToBuy(string storeItemID) {
		MLPStoreItemData storeItemData = GetItem(storeItemID);
		return HasMoneyToBuy(storeItemData);
	}
	
	/// <summary>
	/// For each store product with a matching in-app item, it copies the store's price, price text
	/// and description. UpdateItem then puts that object into StoreItems in place of the clone.
	/// Products with no matching item are ignored.
	/// </summary>
	protected void UpdateStoreItems(List<StoreProductData> products) {
		Debug.Log("[MLPStoreManager] Updating shop");
		if (products != null && products.Count > 0) {
			foreach (StoreProductData _product in products) {
                MLPInAppStoreItemData item = GetInAppProduct(_product.productIdentifier);
				if (item != null) {
					item.Price = _product.price;
					item.PriceString = _product.priceString;
					item.Description = _product.description;
					UpdateItem(item);
				}
			}
		}
	}

	/// <summary>
	/// Linear search by AndroidStoreId that returns the first match, or null.
	/// </summary>
	public MLPInAppStoreItemData GetInAppProduct(string storeId) {
		if (StoreInAppItems != null) {
			Debug.Log("[MLPStoreManager] GetInAppProduct: " + storeId);
			foreach (MLPInAppStoreItemData item in StoreInAppItems) {
				if (item.AndroidStoreId == storeId) {
					return item;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Unknown ids give 0.
	/// </summary>
	public int GetLTV(string storeItemId){
		int value = 0;
		if(LTVValues != null && LTVValues.ContainsKey(storeItemId))
		   value = LTVValues[storeItemId];
		return value;
	}
	
	/// <summary>
	/// Grants the item by type and charges FloorToInt(price) at the end, unless spendMoney was
	/// cleared. Example: Amount 100 with multiplier 3 grants 300. With '.' as the decimal
	/// separator, Price "1,50" becomes 1.5 and is charged as 1. Free items are never charged.
	/// </summary>
	protected void ApplyItemBought(MLPStoreItemData storeItem, bool _spendMoney = true, int multiplier = 1) {
		if (storeItem != null && storeItem.Id != null) {
			Debug.Log("[MLPStoreManager] ApplyItemBought: " + storeItem.Id);

			MLPStoreItemType type = storeItem.Type;
			float price = float.Parse(storeItem.Price.Replace(',','.'), System.Globalization.NumberStyles.Currency);
			int amount = storeItem.Amount * multiplier;
			bool spendMoney = (_spendMoney && !storeItem.isFree);
			switch (type) {
				// Coins are added and never charged against the balance.
				case MLPStoreItemType.Coins: {
					Singleton<MLPPlayerManager>.Instance.AddMoney(amount, true);
					spendMoney = false;
				}
				break;
				// A "morelives" item sets the unlock without charging; any other Lives item adds
				// Amount*multiplier lives and is charged.
				case MLPStoreItemType.Lives: {
					if (!string.IsNullOrEmpty(storeItem.CustomData) && storeItem.CustomData.Contains("morelives")){
						MLPMoreLivesController.SetMoreLivesBought(true);
						spendMoney = false;
					}
					else{
						Singleton<MLPLivesManager>.Instance.AddLives(amount);
					}
				}
				break;
				// The unlock item charges nothing. Any other power-up adds the same item object,
				// with Id taken from CustomData, once per multiplier.
				case MLPStoreItemType.PowerUp: {
					if (!string.IsNullOrEmpty(storeItem.CustomData) && storeItem.CustomData.Contains("unlock_powerups")){
						Singleton<MLPPlayerManager>.Instance.UnlockPowerUps();
						spendMoney = false;
					} else {
						MLPItemData itemData = MLPItemData.CreateItem(storeItem);
						itemData.Id = storeItem.CustomData;
						if (itemData != null) {
							for(int i = 0; i < multiplier; i++){
								Singleton<MLPPlayerManager>.Instance.AddItem(itemData);
							}
						}
					}
				}
				break;
				case MLPStoreItemType.Booster: {
					MLPItemData itemData = MLPItemData.CreateItem(storeItem);
					itemData.Id = storeItem.CustomData;
					if (itemData != null) {
						for(int i = 0; i < multiplier; i++){
							Singleton<MLPPlayerManager>.Instance.AddItem(itemData);
						}
					}
				}
				break;
				// Each content item is granted recursively. Starter and coin packs pass false so
				// their contents aren't charged. Other packs pass spendMoney, so each content is
				// charged its own price, and the pack price is charged at the end as well.
				case MLPStoreItemType.Pack: {
					if (storeItem.PackItems != null && storeItem.PackItems.Count > 0) {
						foreach (string itemId in storeItem.PackItems) {
							MLPStoreItemData packItem = Singleton<MLPStoreManager>.Instance.GetItem(itemId);
							if (storeItem.IsStarterPack() || storeItem.IsCoinsPack())
								spendMoney = false;
							ApplyItemBought(packItem, spendMoney);
						}
					}
				}
				break;
				// Only power-ups and boosters among the contents are granted, each charged at its
				// own price.
				case MLPStoreItemType.ContinuePack: {
					if (storeItem.PackItems != null && storeItem.PackItems.Count > 0) {
						foreach (string itemId in storeItem.PackItems) {
							MLPStoreItemData packItem = Singleton<MLPStoreManager>.Instance.GetItem(itemId);
							if(packItem.Type == MLPStoreItemType.PowerUp || packItem.Type == MLPStoreItemType.Booster) {
								ApplyItemBought(packItem,true);
							}
						}
					}
				}
				break;
				case MLPStoreItemType.HoursFreeLives:
				{
					if (!string.IsNullOrEmpty(storeItem.CustomData))
					{
						// CustomData must be a whole number of hours, such as "24"; int.Parse
						// throws FormatException otherwise.
						int hours = int.Parse(storeItem.CustomData);
						Singleton<MLPLivesManager>.Instance.AddInfiniteLives(hours);
					}
				}
				break;
			}
			if (spendMoney) {
				Singleton<MLPPlayerManager>.Instance.SpendMoney(Mathf.FloorToInt(price), true);
			}
		}
	}
	
	/// <summary>
	/// Without CustomData, the player's item with the power-up's own Id is looked up. With
	/// CustomData, the id comes from its powerupId field. If the player has no such item, a new one
	/// is created from the store data.
	/// </summary>
	protected MLPItemData ParsePowerUpCustomData(MLPStoreItemData powerUpData) {
		MLPItemData itemData = null;
		if (powerUpData != null && powerUpData.Type == MLPStoreItemType.PowerUp) {
			var json = (powerUpData.CustomData != null) ? JSONNode.Parse(powerUpData.CustomData) : null;
			if (json != null) {
				string powerUpId = (string)json[NODE_CUSTOMDATA_POWERUP_ID];
				if (powerUpId != null) {
					itemData = Singleton<MLPPlayerManager>.Instance.GetItem(powerUpId);
				}
			} else {
				itemData = Singleton<MLPPlayerManager>.Instance.GetItem(powerUpData.Id);
			}
			// IF POWERUP DOESN'T EXIST BECAUSE IS NEW CREATE IT !
			if(itemData == null)
			{
				itemData = MLPItemData.CreateItem(powerUpData);
			}
		}
		return itemData;
	}
	
	/// <summary>
	/// Same lookup as ParsePowerUpCustomData, using the boosterId field and only for Booster items.
	/// </summary>
	protected MLPItemData ParseBoosterCustomData(MLPStoreItemData boosterData) {
		MLPItemData itemData = null;
		if (boosterData != null && boosterData.Type == MLPStoreItemType.Booster) {
			var json = (boosterData.CustomData != null) ? JSONNode.Parse(boosterData.CustomData) : null;
			if (json != null) {
				string boosterId = (string)json[NODE_CUSTOMDATA_BOOSTER_ID];
				if (boosterId != null) {
					itemData = Singleton<MLPPlayerManager>.Instance.GetItem(boosterId);
				}
			} else {
				itemData = Singleton<MLPPlayerManager>.Instance.GetItem(boosterData.Id);
			}
			// IF BOOSTER DOESN'T EXIST BECAUSE IS NEW CREATE IT !
			if(itemData == null)
			{
				itemData = MLPItemData.CreateItem(boosterData);
			}
		}
		
		return itemData;
	}
	
	#endregion
	
}
