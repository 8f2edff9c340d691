/*
 * Gathers analytics state for the current level, the current store purchase and a next-level entry
 * counter, each kept in its own nested class. Callers reach the nested objects through the façade
 * methods, which reset or lazily create them before delegating. LevelData and NextLevelData are
 * rebuilt by Init, ResetData or LoadData. StoreData is created only by ResetBuy, so a purchase
 * flow has to begin with StartBuy or ResetBuy before the other store calls. Only the next-level
 * counter has a JSON form, written under the key "times_entered".
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

[System.Serializable]
public class ZALVEVELAnalyticsData {
	#region MEMBERS
	public ZALVEVELLevelAnalyticsData LevelData;
	public ZALVEVELStoreAnalyticsData StoreData;
	public ZALVEVELNextLevelAnalyticsData NextLevelData;
	#endregion

	#region Init
	public ZALVEVELAnalyticsData() { } 

	public void Init()
	{
		ResetData();
	}
	
	/// <summary>
	/// Replaces the level and next-level objects outright, so any collected level data and the
	/// entry counter are dropped; StoreData is not touched here.
	/// </summary>
	public void LoadData()
	{
		LevelData = new ZALVEVELLevelAnalyticsData();
        NextLevelData = new ZALVEVELNextLevelAnalyticsData();
    }
	
	public void ResetData()
	{
		LoadData();
	}
	#endregion
	#region Level
	/// <summary>
	/// Reuses the existing object when there is one, so other holders of the reference see the
	/// cleared values.
	/// </summary>
	public void ResetLevelData() {
		if (LevelData != null) {
			LevelData.Reset();
		} else {
			LevelData = new ZALVEVELLevelAnalyticsData();
		}
	}

	/// <summary>
	/// The level info is fetched before the reset, and LevelData.StartLevel resets once more before
	/// storing it.
	/// </summary>
	public void StartLevel(int levelId) {
		ZALVEVELLevelData levelData = ZALVEVELLevelManager.Instance.GetLevelInfo(levelId);
		ResetLevelData();
		LevelData.StartLevel(levelData);
	}
	#endregion

	#region Store
	public void StartBuy(ZALVEVELStoreItemData storeItem)
	{
		ResetBuy();
		StoreData.StartBuy(storeItem);
	}
	
	/// <summary>
	/// Adds to the current item list without resetting it, so one purchase record can list several
	/// items.
	/// </summary>
	public void ContinueBuy(ZALVEVELStoreItemData storeItem)
	{
		StoreData.AddBuy(storeItem);
	}

	public void SetSource(ZALVEVELAnalyticsData.ZALVEVELStoreAnalyticsData.StoreSource source)
	{
		StoreData.SetSource(source);
	}
	
	/// <summary>
	/// An unknown item id leaves the source unchanged. Only the two continue item types map to
	/// Continue; every other type sets None.
	/// </summary>
	public void SetSource (string storeItemID)
	{
		ZALVEVELStoreItemData storeItemData = Singleton<ZALVEVELStoreManager>.Instance.GetItem(storeItemID);
		if (storeItemData != null)
		{
			ZALVEVELAnalyticsData.ZALVEVELStoreAnalyticsData.StoreSource source = ZALVEVELAnalyticsData.ZALVEVELStoreAnalyticsData.StoreSource.None;
			switch (storeItemData.Type)
			{
			case ZALVEVELStoreItemType.ContinueMovesTime:
			case ZALVEVELStoreItemType.ContinuePack:
				source = ZALVEVELAnalyticsData.ZALVEVELStoreAnalyticsData.StoreSource.Continue;
				break;
			}
			SetSource(source);
		}
	}
	public void SetIsContinuable(bool isContinuable)
	{
		StoreData.SetIsContinuable(isContinuable);
	}

	public void ResetBuy()
	{

		if (StoreData != null) 
		{
			StoreData.Reset();
		} 
		else 
		{
			StoreData = new ZALVEVELStoreAnalyticsData();
		}

	}
	#endregion

	#region Sub Classes
	#region ClassLevelData
	/// <summary>
	/// Per-level counters; MovesLeft, Score and startTime are public fields with no setter method
	/// here.
	/// </summary>
	public class ZALVEVELLevelAnalyticsData
	{
		public ZALVEVELLevelData LevelInfo;
		public float StartingMoves;
		public int MovesUsed;
		public int MovesLeft;
		public int Continues;
		public float Score;
		public string LevelStatus;
		public System.DateTime startTime;

		#region Init
		public ZALVEVELLevelAnalyticsData() { }
		
		public void StartLevel(ZALVEVELLevelData levelInfo) {
			Reset();
			LevelInfo = levelInfo;
		}

		public void SetStartingMoves (float movesAvailable) {
			StartingMoves = movesAvailable;
		}

		public void UseMove () 
		{
			MovesUsed ++;
		}

		public void UseContinue()
		{
			Continues ++;
		}
		
		/// <summary>
		/// Clears every field except startTime, which keeps its last value.
		/// </summary>
		public void Reset() {
			LevelInfo = null;
			StartingMoves = 0;
			MovesUsed = 0;
			MovesLeft = 0;
			Continues = 0;
			Score = 0;
			LevelStatus = string.Empty;

		}

		public void SetStatus (string status) {
			LevelStatus = status;
		}

		#endregion
	}
	#endregion

	#region Store
	/// <summary>
	/// Describes one purchase: the items bought, where the store was opened from, and whether it
	/// came from a continue prompt.
	/// </summary>
	public class ZALVEVELStoreAnalyticsData
	{
		public List<ZALVEVELStoreItemData> StoreItemInfo;
		public StoreSource StoreSourceTrack;
		public bool IsContinuable;
		public ZALVEVELStoreManager.BuyType Type;

        public enum StoreSource
        {
            None,
            Continue,
            Booster,
            PowerUp,
            Live,
            Reward
        }

        #region Constructors
        public ZALVEVELStoreAnalyticsData ()
		{
		}
		#endregion

		#region Init 
		public void StartBuy (ZALVEVELStoreItemData storeItem) {
			Reset();
			StoreItemInfo = new List<ZALVEVELStoreItemData>();
			StoreItemInfo.Add(storeItem);
		}

		public void AddBuy(ZALVEVELStoreItemData storeItem) {
			if (StoreItemInfo == null) {
				StoreItemInfo = new List<ZALVEVELStoreItemData>();
			}
			StoreItemInfo.Add(storeItem);
		}

		public void SetIsContinuable (bool isContinuable)
		{
			IsContinuable = isContinuable;
		}

		public void SetSource (StoreSource source)
		{
			StoreSourceTrack = source; 
		}

		public void SetStoreTrack(StoreSource storeTrack)
		{
			StoreSourceTrack = storeTrack;
		}
		
		/// <summary>
		/// Clears only the item list and the source; IsContinuable and Type keep their values
		/// across purchases.
		/// </summary>
		public void Reset() {
			StoreItemInfo = null;
			StoreSourceTrack = ZALVEVELStoreAnalyticsData.StoreSource.None;
		}
		
		#endregion
	}
    #endregion

    #region ClassLevelData
    public class ZALVEVELNextLevelAnalyticsData
    {
        #region Members
        public int TimesEntered;
        #endregion

        #region Const
        public const string NODE_NEXTLEVEL_TIMES_ENTERED = "times_entered";
        #endregion

        #region Init
        public ZALVEVELNextLevelAnalyticsData() { }
        #endregion

        #region Serializer
        /// <summary>
        /// Null input gives null rather than an empty object. When the key is absent, TimesEntered
        /// stays 0; for example {"times_entered":"3"} gives 3.
        /// </summary>
        public static ZALVEVELNextLevelAnalyticsData FromJson(JSONNode jsonData)
        {
            ZALVEVELNextLevelAnalyticsData nextLevelData = null;

            if (jsonData != null)
            {
                nextLevelData = new ZALVEVELNextLevelAnalyticsData();

                JSONNode timesEnteredNode = jsonData[NODE_NEXTLEVEL_TIMES_ENTERED];
                if (timesEnteredNode != null)
                {
                    nextLevelData.TimesEntered = timesEnteredNode.AsInt;
                }
            }
            return nextLevelData;
        }
        public string ToJson()
        {
            string json = null;

            JSONClass jsonData = new JSONClass();
            // The count is stored as a string value; FromJson reads it back through AsInt.
            jsonData[NODE_NEXTLEVEL_TIMES_ENTERED] = TimesEntered.ToString();
            json = jsonData.ToString();

            return json;
        }
        #endregion

        /// <summary>
        /// Returns the count after the increment, so the first call on a new object returns 1.
        /// </summary>
        public int UpdateTimesEntered()
        {
            TimesEntered++;
            return TimesEntered;
        }
    }
    #endregion
    #endregion
}
