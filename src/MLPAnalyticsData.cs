using UnityEngine;
using System;
using System.Collections.Generic;

#if UNITY_IOS
using System.Runtime.InteropServices;
#endif

	public class MLPAnalyticsData
    {
		private const string iOS_DEVICE_INFO_KEY = "device_info";
		private const string IOS_DEVICE_INFO_DEFAULT_VALUE = "iOS8.2 iPhone";
		private const string IOS_DEVICE_INFO_IPAD = "ipad";
		private const string IOS_VALUE_IPAD = "8.2 iPad";
		private const string IOS_DEVICE_INFO_IPOD = "ipod";
		private const string IOS_VALUE_IPOD = "8.2 iPod";
		private const string IOS_DEVICE_INFO_IPAD_AIR = "ipad_air";
		private const string IOS_VALUE_IPAD_AIR = "iOS8.3 iPad Air";
		private const string IOS_DEVICE_INFO_IPHONE_4 = "iphone_4";
		private const string IOS_VALUE_IPHONE_4 = "4 ";
		private const string IOS_DEVICE_INFO_IPHONE_4_S = "4s";
		private const string IOS_VALUE_IPHONE_4_S = "4s ";
		private const string IOS_DEVICE_INFO_IPHONE_5_C = "5c";
		private const string IOS_VALUE_IPHONE_5_C = "5c ";
		private const string IOS_DEVICE_INFO_IPHONE_5_S = "iphone_5_s";
		private const string IOS_VALUE_IPHONE_5_S = "iOS8.2.5 iPhone 5s";
		private const string IOS_DEVICE_INFO_IPHONE_SE = "iphone_se";
		private const string IOS_VALUE_IPHONE_SE = "iPhone SE";
		private const string IOS_DEVICE_INFO_IPHONE_5 = "iphone_5";
		private const string IOS_VALUE_IPHONE_5 = "5 ";
		private const string IOS_DEVICE_INFO_IPHONE_6 = "iphone_6";
		private const string IOS_VALUE_IPHONE_6 = "iOS8.3 iPhone 6";
		private const string IOS_DEVICE_INFO_IPHONE_6_PLUS = "iphone_6_plus";
		private const string IOS_VALUE_IPHONE_6_PLUS = "6plus ";
		private const string IOS_DEVICE_INFO_IPHONE_6_S = "iphone_6_s";
		private const string IOS_VALUE_IPHONE_6_S = "6s ";
		private const string IOS_DEVICE_INFO_IPHONE_6_S_PLUS = "iphone_6_s_plus";
		private const string IOS_VALUE_IPHONE_6_S_PLUS = "6splus ";

		#if UNITY_IOS
		[DllImport ("__Internal")]
		public static extern string _getOSVersion ();

		[DllImport ("__Internal")]
		public static extern string _getDeviceType ();
		#endif

		public static readonly string PLAYER_COUNTRY = string.IsNullOrEmpty (System.Globalization.RegionInfo.CurrentRegion.Name) ? "Undefinied" : System.Globalization.RegionInfo.CurrentRegion.Name;
		public static readonly string PLAYER_OS = string.IsNullOrEmpty (UnityEngine.SystemInfo.operatingSystem) ? "Undefinied" : Application.platform.ToString () + " " + UnityEngine.SystemInfo.operatingSystem;
		public static readonly string PLAYER_USER_AGE = "45";

	#region MLPPlayerStoreData
		public class MLPStoreAnalyticsData
        {
            public enum StoreSource
            {
                None,
                Unknown,
                Profile,
				Rescue,
                MoreMoney,
                MoreMovements,
                MoreLife,
                Live,
                PowerUp,
                Boost,
                Continue
            }

			public const string VALUE_UNKNOWN = "unknown";
            
            public string Source { get; set; }
            public List<MLPStoreItemData> StoreItemInfo {get;set;}

            public MLPStoreAnalyticsData()
            {
                this.Source = string.Empty;
                this.StoreItemInfo = new List<MLPStoreItemData>();
            }
        }

        public class MLPNextLevelAnalyticsData
        {
            public int TimesEntered { get; set; }

            public MLPNextLevelAnalyticsData()
            {
                this.TimesEntered = 0;
            }

            public int UpdateTimesEntered()
            {
                this.TimesEntered++;
                return this.TimesEntered;
            }
        }
        public class MLPLevelAnalyticsData
        {
            public const string VALUE_COMPLETED = "Complete";
            public const string VALUE_FAILED = "Fail";
            public const string VALUE_EXIT = "Exit";

            public float StartingMoves { get; set; }
            public int MovesUsed { get; set; }
            public int MovesLeft { get; set; }
            public int Continues { get; set; }
            public float Score { get; set; }
            public string LevelStatus { get; set; }
            public MLPLevelData LevelInfo { get; set; }
            public System.DateTime startTime {get; set;}
            
            public MLPLevelAnalyticsData()
            {
                this.StartingMoves = -1;
                this.MovesUsed = 0;
                this.MovesLeft = -1;
                this.Continues = 0;
                this.Score = -1;
                this.LevelStatus = string.Empty;
                this.LevelInfo = new MLPLevelData();
            }

            public void SetStartingMoves(float value)
            {
                if (this.StartingMoves == -1)
                {
                    this.StartingMoves = value;
                }
            }

            public void UseContinue()
            {
                this.Continues += 1;
            }

            public void UseMove()
            {
                this.MovesUsed += 1;
            }

            public void ResetData()
            {
                this.StartingMoves = -1;
                this.MovesUsed = 0;
                this.MovesLeft = -1;
                this.Continues = 0;
                this.Score = -1;
                this.LevelStatus = string.Empty;
                this.LevelInfo = new MLPLevelData();
            }
        }
		#endregion
		public MLPNextLevelAnalyticsData NextLevelData { get; set; }
		public MLPLevelAnalyticsData LevelData { get; set; }
		public MLPStoreAnalyticsData StoreData { get; set; }

		public void Init ()
		{
			this.LevelData = new MLPLevelAnalyticsData ();
			this.StoreData = new MLPStoreAnalyticsData ();
            this.NextLevelData = new MLPNextLevelAnalyticsData();			
		}

		#region MLPLevelAnalyticsController
		public void ResetLevelData ()
		{
			if (LevelData != null)
            {
				LevelData.ResetData ();
			}
		}
		#endregion

		#region 
		public void StartLevel (int levelId)
		{
			this.LevelData.LevelInfo = MLPLevelManager.Instance.LevelData;
		}
		#endregion	

		#region MLPStoreAnalyticsController

		public void StartBuy (MLPStoreItemData storeItem, bool continueBuy = false)
		{
			this.StoreData.StoreItemInfo.Add (storeItem);
		}


		public void ContinueBuy (MLPStoreItemData storeItem, bool continueBuy = true)
		{
			this.StoreData.StoreItemInfo.Add (storeItem);
		}

        public void SetIsContinuable(bool isContinuable)
        {
        }
            

		public void SetSource (MLPAnalyticsData.MLPStoreAnalyticsData.StoreSource storeEnumValue)
		{
			this.StoreData.Source = storeEnumValue.ToString();
		}

		public void SetSource (string source)
		{
			this.StoreData.Source = source;
		}
		#endregion

		#region MLPChallengeAnalyticsController

		#endregion
    }
