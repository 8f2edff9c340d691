/*
 * Loads the app's remote configuration and holds the parsed result as typed sections for the rest
 * of the game. Init picks the platform section key and clears the state. The ParseJson coroutine
 * then reads the cached copy from disk, downloads the remote copy, and chooses one of three
 * sources: remote, cached or built-in defaults. ParseObject splits the chosen platform section
 * into nodes, and each node's data class parses its own JSON text. When loading ends, the update
 * dialog may be shown, and otherwise OnConfigLoaded is raised with this manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net;
using System.IO;
using System.Globalization;
using Facebook.MiniJSON;
using SimpleJSON;

/// <summary>
/// The section properties stay null after Init until ParseObject or InitDefaultConfig fills them.
/// Callers should therefore wait for OnConfigLoaded or check configLoadedFlag before reading them.
/// </summary>
public class MLPConfigManager : Singleton<MLPConfigManager>
{
	#region Config Classes
	/// <summary>
	/// This class loads the JSON node "current_build"
	/// </summary>
	[Serializable]
	public class CurrentBuildConfigData
	{
		/// <summary>
		/// Node name: "current_build"
		/// </summary>
		public const string JSON_NODE_NAME = "current_build";
		
		/// <summary>
		/// These are the JSON keys read by ParseJson and written by ToJson; both methods use the
		/// same key strings, so a value written by ToJson is read back by ParseJson.
		/// </summary>
		private const string TAG_VERSION = "version";
		private const string TAG_FORCEUPDATE = "force_update";
		private const string TAG_UPDATEMESSAGE = "update_meesage";
		private const string TAG_UPDATEDOWNLOADLINK = "update_download_link";
		
		/// <summary>
		/// The version.
		/// </summary>
		[SerializeField] 
		private string version = "0.0.0";
		
		public string Version
		{
			get { return version; }
			set {version = value; }
		}
		
		/// <summary>
		/// Is forced update?
		/// </summary>
		[SerializeField] 
		private bool forceUpdate = false;
		
		public bool ForceUpdate
		{
			get { return forceUpdate; }
			set {forceUpdate = value; }
		}
		
		/// <summary>
		/// Update message that is displayed on a popup.
		/// </summary>
		[SerializeField] 
		private string updateMessage = "none";
		
		public string UpdateMessage
		{
			get { return updateMessage; }
			set {updateMessage = value; }
		}
		
		/// <summary>
		/// Update download link that is visited if the user accepts the update
		/// </summary>
		[SerializeField] 
		private string updateDownloadLink = "none";
		
		public string UpdateDownloadLink
		{
			get { return updateDownloadLink; }
			set {updateDownloadLink = value; }
		}
		
			
		/// <summary>
		/// Parses the JSON node.
		/// </summary>
		/// <param name="jsonNode">Json node.</param>
		public void ParseJson(string jsonNode)
		{
			// MiniJSON gives back a dictionary only when the text is a JSON object; for anything
			// else the cast yields null and every field keeps its current value.
			var localObject = Json.Deserialize(jsonNode) as Dictionary<string, object>;

			if (localObject != null)
			{
				if (localObject.ContainsKey(TAG_VERSION))
				{
					version = (string)localObject[TAG_VERSION];
				}

				if (localObject.ContainsKey(TAG_FORCEUPDATE))
				{
					// The value goes through ToString and then bool.Parse, which ignores case.
					// This accepts a JSON true as well as the string "True" that ToJson writes.
					// Any other text, such as "1", throws FormatException.
					forceUpdate = bool.Parse(localObject[TAG_FORCEUPDATE].ToString());
				}
				
				if (localObject.ContainsKey(TAG_UPDATEMESSAGE))
				{
					updateMessage = (string)localObject[TAG_UPDATEMESSAGE];
				}
				
				if (localObject.ContainsKey(TAG_UPDATEDOWNLOADLINK))
				{
					updateDownloadLink = (string)localObject[TAG_UPDATEDOWNLOADLINK];
				}

			}
		}
		
		/// <summary>
		/// Converts to json.
		/// </summary>
		/// <returns>The json.</returns>
		public string ToJson()
		{
			string jsonString = string.Empty;
			
			// Each value is stored as a SimpleJSON string, so the boolean becomes "True" or
			// "False" and not a JSON literal. Null strings are left out, so ParseJson keeps its
			// defaults for them.
			JSONClass objectJsonNode = new JSONClass();
			
			if (Version != null)
			{
				objectJsonNode[TAG_VERSION] = Version;
			}
			
			objectJsonNode[TAG_FORCEUPDATE] = ForceUpdate.ToString();
			
			if (UpdateMessage != null)
			{
				objectJsonNode[TAG_UPDATEMESSAGE] = UpdateMessage;
			}
			
			if (UpdateDownloadLink != null)
			{
				objectJsonNode[TAG_UPDATEDOWNLOADLINK] = UpdateDownloadLink;
			}
			
			jsonString = objectJsonNode.ToString();
			
			return jsonString;
		}
		
		// Is this the correct build?
		public bool IsLastestBuild()
		{
			// Compares the built-in version with the version from the config. For example, with a
			// config version of "1.5.0", CompareVersions("1.4.60", "1.5.0") returns -1, so the
			// build counts as out of date. With "1.4.7", 60 beats 7, so the result is 1 and the
			// build counts as latest.
			bool isLatest = false;
			string parsedAppVer = "1.4.60";
			if(version == null || CompareVersions(parsedAppVer, version) >= 0 )
			{ 
				isLatest = true;
			}
			return isLatest;
		}
		
		public override string ToString()
		{
			return ("{" + version + "," + forceUpdate + "," + updateMessage + "," + updateDownloadLink + "}");
		}
		
		private static int CompareVersions(string a, string b)
		{
			string[] pa = a.Split('.');
			string[] pb = b.Split('.');
			for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
			{
				int na = 0, nb = 0;
				// If any part at the current position is not an integer, the numeric comparison is
				// dropped and the result comes from a plain string CompareTo of the two whole
				// version strings.
				if ((i < pa.Length && !int.TryParse(pa[i], out na)) || (i < pb.Length && !int.TryParse(pb[i], out nb)))
				{
					return a.CompareTo(b);
				}
				if (na != nb)
				{
					return na.CompareTo(nb);
				}
			}
			// This point is reached only when every position matched numerically, padded with
			// zeros.
			return 0;
		}
	}
	
	/// <summary>
	/// This class loads the SmartAds related parameters from the config file
	/// </summary>
	[Serializable]
	public class SmartAdsConfigData
	{
		/// <summary>
		/// Node name: "smart_ads"
		/// </summary>
		public const string 	JSON_NODE_NAME 		= "smart_ads";

		/// <summary>
		/// JSON TAG:
		/// Deternines whether the Game Ad is activated or not
		/// </summary>
		private const string 	TAG_ACTIVATEDGAMEAD = "activatedGameAd";

		/// <summary>
		/// JSON TAG:
		/// Deternines whether the Start Ad is activated or not
		/// </summary>
		private const string 	TAG_ACTIVATEDSTARTAD = "activatedStartAd";

		/// <summary>
		/// JSON TAG:
		/// Determines at which level can the Smart Ads be shown.
		/// </summary>
		private const string 	TAG_MINLEVELTOSHOW = "min_level_to_show";

		/// <summary>
		/// JSON TAG:
		/// Determines whether the Smart Ads must be shown considering if the user is a payer or not.
		/// </summary>
		private const string 	TAG_APPLYTOPAYUSER = "apply_to_pay_users";
		
		private const string 	TAG_PERCENTAGETOAPPEAR = "percentage_of_users_to_appear";
		
		
		private const string 	TAG_ADUNIT_PHONE_STARTAPP 	= "adunit_phone_startapp";
		private const string 	TAG_ADUNIT_TABLET_STARTAPP 	= "adunit_tablet_startapp";
		private const string 	TAG_ADUNIT_PHONE_GAME 		= "adunit_phone_game";
		private const string 	TAG_ADUNIT_TABLET_GAME 		= "adunit_tablet_game";

		private const string 	DEFAULT_ADUNIT_PHONE_STARTAPP 	= "/AD_NETWORK_ID/MLP_And_Phone_SInt";
		private const string 	DEFAULT_ADUNIT_TABLET_STARTAPP 	= "/AD_NETWORK_ID/MLP_And_Tablet_SInt";
		private const string 	DEFAULT_ADUNIT_PHONE_GAME 		= "/AD_NETWORK_ID/MLP_And_Phone_GInt";
		private const string 	DEFAULT_ADUNIT_TABLET_GAME 		= "/AD_NETWORK_ID/MLP_And_Tablet_GInt";
		
		/// <summary>
		/// Determines how many Smart Ads per session will appear to the user.
		/// </summary>
		[SerializeField] 
		private int adsPerSession = 1;
		/// <summary>
		/// When the key is absent, the default of one ad per session stays in effect.
		/// </summary>
		private const string 	TAG_ADSPERSESION = "ads_per_session";

		/// <summary>
		/// The activated game ad.
		/// </summary>
		[SerializeField]
		private bool activatedGameAd = false;
		
		public bool ActivatedGameAd
		{
			get { return activatedGameAd; }
			set {activatedGameAd = value; }
		}
		
		/// <summary>
		/// The activated start ad.
		/// </summary>
		[SerializeField]
		private bool activatedStartAd = false;
		
		public bool ActivatedStartAd
		{
			get { return activatedStartAd; }
			set {activatedStartAd = value; }
		}
		
		/// <summary>
		/// The apply to pay users.
		/// </summary>
		[SerializeField]
		private bool applytopayusers= false;
		
		public bool ApplyToPayUsers
		{
			get { return applytopayusers; }
			set {applytopayusers = value; }
		}
		
		/// <summary>
		/// The minleveltoshow.
		/// </summary>
		[SerializeField]
		private int minleveltoshow= 8;
		
		public int MinLevelToShow
		{
			get { return minleveltoshow; }
			set {minleveltoshow = value; }
		}


		[SerializeField]
		private int percentagetoappear= 100;
		
		public int PercentageToAppear
		{
			get { return percentagetoappear; }
			set {percentagetoappear = value; }
		}

		[SerializeField]
		private string adUnit_Phone_Start = DEFAULT_ADUNIT_PHONE_STARTAPP;
		
		public string AdUnit_Phone_Start
		{
			get { return adUnit_Phone_Start; }
			set {adUnit_Phone_Start = value; }
		}
		
		[SerializeField]
		private string adUnit_Phone_Game = DEFAULT_ADUNIT_PHONE_GAME;
		
		public string AdUnit_Phone_Game
		{
			get { return adUnit_Phone_Game; }
			set {adUnit_Phone_Game = value; }
		}

		[SerializeField]
		private string adUnit_Tablet_Start = DEFAULT_ADUNIT_TABLET_STARTAPP;
		
		public string AdUnit_Tablet_Start
		{
			get { return adUnit_Tablet_Start; }
			set {adUnit_Tablet_Start = value; }
		}

		[SerializeField]
		private string adUnit_Tablet_Game = DEFAULT_ADUNIT_TABLET_GAME;
		
		public string AdUnit_Tablet_Game
		{
			get { return adUnit_Tablet_Game; }
			set {adUnit_Tablet_Game = value; }
		}

		// new ID variables.
		private const string TAG_VERSIONTAG_ANDROID_PHONE = "version_tag_phone";
		/// <summary>
		/// The phone keys use the same text for Android and iOS, and so do the tablet keys. In
		/// ParseJson, one JSON key therefore fills both platform fields, and in ToJson the iOS
		/// value overwrites the Android one under that key.
		/// </summary>
		private const string TAG_VERSIONTAG_ANDROID_TABLET = "version_tag_tablet";
		
		private const string TAG_VERSIONTAG_IOS_PHONE = "version_tag_phone";
		private const string TAG_VERSIONTAG_IOS_TABLET = "version_tag_tablet";

		private const string DEFAULT_VERSION_TAG = "1003007";


		[SerializeField]
		private string version_tag_ios_phone= DEFAULT_VERSION_TAG;
		public string Version_tag_ios_phone
		{
			get { return version_tag_ios_phone; }
			set {version_tag_ios_phone = value; }
		}
		
		[SerializeField]
		private string version_tag_ios_tablet= DEFAULT_VERSION_TAG;
		public string Version_tag_ios_tablet
		{
			get { return version_tag_ios_tablet; }
			set {version_tag_ios_tablet = value; }
		}
		
		
		[SerializeField]
		private string version_tag_android_phone= DEFAULT_VERSION_TAG;
		public string Version_tag_android_phone
		{
			get { return version_tag_android_phone; }
			set {version_tag_android_phone = value; }
		}
		
		[SerializeField]
		private string version_tag_android_tablet= DEFAULT_VERSION_TAG;
		public string Version_tag_android_tablet
		{
			get { return version_tag_android_tablet; }
			set {version_tag_android_tablet = value; }
		}
		
		
		public int AdsPerSession
		{
			get { return adsPerSession; }
			set { adsPerSession = value; }
		}


        // Video reward ad
        private const string TAG_ENABLE_VIDEO_REWARD_UNDER_AGE = "enableVideoRewardUnderAge";
        private const string TAG_ENABLE_VIDEO_CONTINUE_UNDER_AGE = "enableVideoContinueUnderAge";

        private const string TAG_ENABLE_VIDEO_CONTINUE = "enableVideoContinue";
        private const string TAG_ENABLE_VIDEO_REWARD = "enableVideoReward";
        private const string TAG_ADUNIT_VIDEO_REWARD = "adUnitVideo";
        private const string TAG_VIDEOSPERSESION = "videos_per_session";
        private const string DEFAULT_ADUNIT_VIDEO = "id_android";

        [SerializeField]
        private bool enableVideoReward = false;
        [SerializeField]
        private bool enableVideoRewardUnderAge = false;

        [SerializeField]
        private bool enableVideoContinue = false;
        [SerializeField]
        private bool enableVideoContinueUnderAge = false;
        
        [SerializeField]
        private string adUnit_VideoReward = DEFAULT_ADUNIT_VIDEO;
        /// <summary>
        /// When the config has no videos_per_session key, this keeps -1, and ToJson writes it out
        /// as "-1".
        /// </summary>
        [SerializeField]
        private int videosPerSession = -1;
        
        public bool EnableVideoReward
        {
            get{ return enableVideoReward; }
            set{ enableVideoReward = value; }
        }
        public bool EnableVideoRewardUnderAge
        {
            get{ return enableVideoRewardUnderAge; }
            set{ enableVideoRewardUnderAge = value; }
        }
        public bool EnableVideoContinue
        {
            get{ return enableVideoContinue; }
            set{ enableVideoContinue = value; }
        }
        public bool EnableVideoContinueUnderAge
        {
            get{ return enableVideoContinueUnderAge; }
            set{ enableVideoContinueUnderAge = value; }
        }
        
        public string AdUnit_VideoReward
        {
            get{ return adUnit_VideoReward; }
            set{ adUnit_VideoReward = value; }
        }
        public int VideosPerSession
        {
            get{ return videosPerSession; }
            set { videosPerSession = value; }
        }
		
			
		/// <summary>
		/// Parses the JSON node.
		/// </summary>
		/// <param name="jsonNode">Json node.</param>
		public void ParseJson(string jsonNode)
		{
			// Only keys present in the node overwrite fields, so a partial node leaves the other
			// fields at their defaults. Booleans go through bool.Parse and integers through
			// int.Parse on the value's text, and a value that fails to parse throws out of this
			// method; ParseObject does not catch it.
			var localObject = Json.Deserialize(jsonNode) as Dictionary<string, object>;
			if (localObject != null)
			{
				if (localObject.ContainsKey(TAG_ACTIVATEDGAMEAD))
				{
					activatedGameAd = bool.Parse(localObject[TAG_ACTIVATEDGAMEAD].ToString());
				}
				if (localObject.ContainsKey(TAG_ACTIVATEDSTARTAD))
				{
					activatedStartAd = bool.Parse(localObject[TAG_ACTIVATEDSTARTAD].ToString());
				}
				
				if (localObject.ContainsKey(TAG_MINLEVELTOSHOW))
				{
					// int.Parse needs whole-number text; a fractional JSON number such as 8.5
					// gives "8.5" and throws FormatException.
					minleveltoshow = int.Parse(localObject[TAG_MINLEVELTOSHOW].ToString());
				}
				
				if (localObject.ContainsKey(TAG_ADSPERSESION))
				{
					adsPerSession = int.Parse(localObject[TAG_ADSPERSESION].ToString());
				}
				
				if (localObject.ContainsKey(TAG_APPLYTOPAYUSER))
				{
					applytopayusers = bool.Parse(localObject[TAG_APPLYTOPAYUSER].ToString());
				}
				
				if (localObject.ContainsKey(TAG_PERCENTAGETOAPPEAR))
				{
					percentagetoappear = int.Parse(localObject[TAG_PERCENTAGETOAPPEAR].ToString());
				}
				
				if (localObject.ContainsKey(TAG_ADUNIT_PHONE_GAME))
				{
					// Ad unit strings and version tags take the value's ToString, so a non-string
					// JSON value is stored as its text form and not rejected.
					adUnit_Phone_Game = localObject[TAG_ADUNIT_PHONE_GAME].ToString();
				}

				if (localObject.ContainsKey(TAG_ADUNIT_TABLET_GAME))
				{
					adUnit_Tablet_Game = localObject[TAG_ADUNIT_TABLET_GAME].ToString();
				}
				
				if (localObject.ContainsKey(TAG_ADUNIT_PHONE_STARTAPP))
				{
					adUnit_Phone_Start = localObject[TAG_ADUNIT_PHONE_STARTAPP].ToString();
				}

				if (localObject.ContainsKey(TAG_ADUNIT_TABLET_STARTAPP))
				{
					adUnit_Tablet_Start = localObject[TAG_ADUNIT_TABLET_STARTAPP].ToString();
				}
				// set new IDs
				if (localObject.ContainsKey(TAG_VERSIONTAG_ANDROID_PHONE))
				{
					version_tag_android_phone = localObject[TAG_VERSIONTAG_ANDROID_PHONE].ToString();
				}
				
				if (localObject.ContainsKey(TAG_VERSIONTAG_ANDROID_TABLET))
				{
					version_tag_android_tablet = localObject[TAG_VERSIONTAG_ANDROID_TABLET].ToString();
				}
				
				if (localObject.ContainsKey(TAG_VERSIONTAG_IOS_PHONE))
				{
					version_tag_ios_phone = localObject[TAG_VERSIONTAG_IOS_PHONE].ToString();
				}
				
				if (localObject.ContainsKey(TAG_VERSIONTAG_IOS_TABLET))
				{
					version_tag_ios_tablet = localObject[TAG_VERSIONTAG_IOS_TABLET].ToString();
				}


                // Reward ad options
                if (localObject.ContainsKey(TAG_ENABLE_VIDEO_REWARD))
			    {
			        enableVideoReward = bool.Parse(localObject[TAG_ENABLE_VIDEO_REWARD].ToString());
			    }
			    
                if (localObject.ContainsKey(TAG_ENABLE_VIDEO_REWARD_UNDER_AGE))
			    {
			        enableVideoRewardUnderAge = bool.Parse(localObject[TAG_ENABLE_VIDEO_REWARD_UNDER_AGE].ToString());
			    }
			    
                if (localObject.ContainsKey(TAG_ENABLE_VIDEO_CONTINUE))
			    {
			        enableVideoContinue = bool.Parse(localObject[TAG_ENABLE_VIDEO_CONTINUE].ToString());
			    }
			    
                if (localObject.ContainsKey(TAG_ENABLE_VIDEO_CONTINUE_UNDER_AGE))
			    {
			        enableVideoContinueUnderAge = bool.Parse(localObject[TAG_ENABLE_VIDEO_CONTINUE_UNDER_AGE].ToString());
			    }
			    
                if (localObject.ContainsKey(TAG_ADUNIT_VIDEO_REWARD))
			    {
			        adUnit_VideoReward = localObject[TAG_ADUNIT_VIDEO_REWARD].ToString();
			    }
			    
			    if (localObject.ContainsKey(TAG_VIDEOSPERSESION))
			    {
			        // A missing key keeps the -1 default from the field initializer.
			        videosPerSession = int.Parse(localObject[TAG_VIDEOSPERSESION].ToString());
			    }
			}
		}
		
		/// <summary>
		/// Converts to json.
		/// </summary>
		/// <returns>The json.</returns>
		public string ToJson()
		{
			string jsonString = string.Empty;

			JSONClass objectJsonNode = new JSONClass();
			// Booleans and integers are written as strings, for example "False" and "8"; ParseJson
			// reads these back through bool.Parse and int.Parse on their text.
			objectJsonNode[TAG_ACTIVATEDGAMEAD ] = ActivatedGameAd.ToString();
			objectJsonNode[TAG_ACTIVATEDSTARTAD] = ActivatedStartAd.ToString();
			objectJsonNode[TAG_MINLEVELTOSHOW] = MinLevelToShow.ToString();
			objectJsonNode[TAG_APPLYTOPAYUSER] = ApplyToPayUsers.ToString();
			objectJsonNode[TAG_PERCENTAGETOAPPEAR]  = PercentageToAppear.ToString();
			
			if (AdUnit_Phone_Start != null)
			{
				objectJsonNode[TAG_ADUNIT_PHONE_STARTAPP] = AdUnit_Phone_Start;
			}
			
			if (AdUnit_Tablet_Start != null)
			{
				objectJsonNode[TAG_ADUNIT_TABLET_STARTAPP] = AdUnit_Tablet_Start;
			}
			
			if (AdUnit_Phone_Game != null)
			{
				objectJsonNode[TAG_ADUNIT_PHONE_GAME] = AdUnit_Phone_Game;
			}
			
			if (AdUnit_Tablet_Game != null)
			{
				objectJsonNode[TAG_ADUNIT_TABLET_GAME] = AdUnit_Tablet_Game;
			}
			
			objectJsonNode[TAG_ADSPERSESION]  = AdsPerSession.ToString();
			
			
			// set JSON tag
			if (Version_tag_android_phone != null)
			{
				objectJsonNode[TAG_VERSIONTAG_ANDROID_PHONE] = Version_tag_android_phone;
			}
			
			if (Version_tag_android_tablet != null)
			{
				objectJsonNode[TAG_VERSIONTAG_ANDROID_TABLET] = Version_tag_android_tablet;
			}
			
			if (Version_tag_ios_phone != null)
			{
				objectJsonNode[TAG_VERSIONTAG_IOS_PHONE] = Version_tag_ios_phone;
			}
			
			if (Version_tag_ios_tablet != null)
			{
				objectJsonNode[TAG_VERSIONTAG_IOS_TABLET] = Version_tag_ios_tablet;
			}


			objectJsonNode[TAG_ENABLE_VIDEO_REWARD] = EnableVideoReward.ToString();
			objectJsonNode[TAG_ENABLE_VIDEO_REWARD_UNDER_AGE] = EnableVideoRewardUnderAge.ToString();
			objectJsonNode[TAG_ENABLE_VIDEO_CONTINUE] = EnableVideoContinue.ToString();
			objectJsonNode[TAG_ENABLE_VIDEO_CONTINUE_UNDER_AGE] = EnableVideoContinueUnderAge.ToString();
			if (AdUnit_VideoReward != null)
			{
				objectJsonNode[TAG_ADUNIT_VIDEO_REWARD] = AdUnit_VideoReward;
			}
			objectJsonNode[TAG_VIDEOSPERSESION] = VideosPerSession.ToString();
			
			jsonString = objectJsonNode.ToString();
			
			return jsonString;
		}
		
		// Debug Info.
		public override string ToString()
		{
			// Gives debug output only. It contains a subset of the fields: the iOS phone tag is
			// the only version tag, and the video settings are left out.
			return ("{" + activatedGameAd + "," + activatedStartAd + "," + minleveltoshow + "," + applytopayusers  + "," + percentagetoappear + "," + adUnit_Phone_Game + "," + adUnit_Phone_Start + "," + adUnit_Tablet_Game + "," + adUnit_Tablet_Start + "," + version_tag_ios_phone + "," + adsPerSession + "}");
		}
	}
	
	/// <summary>
	/// This class holds information from the JSON section "app_config".
	/// </summary>
	[Serializable]
	public class AppConfigData
	{
		/// <summary>
		/// Node name: "app_config"
		/// </summary>
		public const string JSON_NODE_NAME = "app_config";
				
		private const string TAG_ACHIEVEMENTS_ENABLED = "achievements_enabled";
		private const string TAG_SHOW_LEVEL_COMPLETE_CONFETTI = "show_level_complete_confetti";
		private const string TAG_UNLOCK_FIRST_DAY_PRIZE = "unlock_first_day_prize";
		private const string TAG_FIRST_DAY_DATE = "first_day_prize_date";
		private const string TAG_FIRST_DAY_PRIZE = "first_day_prize";
		
		/// <summary>
		/// The achievements enabled.
		/// </summary>
		[SerializeField]
		private bool achievementsEnabled = false;
		
		public bool AchievementsEnabled
		{
			get { return achievementsEnabled; }
			set {achievementsEnabled = value; }
		}

		/// <summary>
		/// Should the level complete screen show golden confetti?
		/// </summary>
		[SerializeField]
		private bool showLevelCompleteConfetti = true;
		
		public bool ShowLevelCompleteConfetti
		{
			get { return showLevelCompleteConfetti; }
			set {showLevelCompleteConfetti = value; }
		}
		
		[SerializeField]
		private bool unlockFirstDayPrize = false;
		
		public bool UnlockFirstDayPrize
		{
			get { return unlockFirstDayPrize; }
			set {unlockFirstDayPrize = value; }
		}
		
		/// <summary>
		/// This field is private and not marked SerializeField, so Unity does not serialize it. The
		/// public string below holds the date in a form that Unity serializes.
		/// </summary>
		private System.DateTime firstDayPrizeDate= System.DateTime.Now;
		
		/// <summary>
		/// This placeholder text marks that no date has been parsed; ToJson checks for it and
		/// leaves the date key out while it is still set.
		/// </summary>
		public string firstDayPrizeDateString="mm/dd/aaaa";
		
		public DateTime FirstDayPrizeDate
		{
			get { return firstDayPrizeDate; }
			set {firstDayPrizeDate = value; }
		}

		[SerializeField]
		private int firstDayPrize = 0;
		
		public int FirstDayPrize
		{
			get { return firstDayPrize; }
			set {firstDayPrize = value; }
		}
		
			
		/// <summary>
		/// Parses the JSON node.
		/// </summary>
		/// <param name="jsonNode">Json node.</param>
		public void ParseJson(string jsonNode)
		{
			var localObject = Json.Deserialize(jsonNode) as Dictionary<string, object>;
			if (localObject != null)
			{
				if (localObject.ContainsKey(TAG_ACHIEVEMENTS_ENABLED))
				{
					achievementsEnabled = bool.Parse(localObject[TAG_ACHIEVEMENTS_ENABLED].ToString());
				}

				if (localObject.ContainsKey(TAG_SHOW_LEVEL_COMPLETE_CONFETTI))
				{
					showLevelCompleteConfetti = bool.Parse(localObject[TAG_SHOW_LEVEL_COMPLETE_CONFETTI].ToString());
				}
				
				if (localObject.ContainsKey(TAG_UNLOCK_FIRST_DAY_PRIZE))
				{
					unlockFirstDayPrize = bool.Parse(localObject[TAG_UNLOCK_FIRST_DAY_PRIZE].ToString());
				}
				
				if (localObject.ContainsKey(TAG_FIRST_DAY_DATE))
				{
					// With the "d" format and the invariant culture, the text must match the short
					// date pattern MM/dd/yyyy, for example "07/15/2020". Any other form throws
					// FormatException, and that exception passes up through ParseObject.
					firstDayPrizeDate =  System.DateTime.ParseExact( localObject[TAG_FIRST_DAY_DATE].ToString(), "d" , CultureInfo.InvariantCulture);
					// The string form uses the current culture's full date-and-time format, not
					// the input's format, so it can differ from the JSON text.
					firstDayPrizeDateString = firstDayPrizeDate.ToString();
				}
				
				if (localObject.ContainsKey(TAG_FIRST_DAY_PRIZE))
				{
					firstDayPrize = int.Parse(localObject[TAG_FIRST_DAY_PRIZE].ToString());
				}
				
			}
		}
		
		/// <summary>
		/// Converts to json.
		/// </summary>
		/// <returns>The json.</returns>
		public string ToJson()
		{
			string jsonString = string.Empty;
			
			JSONClass objectJsonNode = new JSONClass();
			
			objectJsonNode[TAG_ACHIEVEMENTS_ENABLED] = AchievementsEnabled.ToString();
			objectJsonNode[TAG_SHOW_LEVEL_COMPLETE_CONFETTI] = ShowLevelCompleteConfetti.ToString();
			objectJsonNode[TAG_UNLOCK_FIRST_DAY_PRIZE] = UnlockFirstDayPrize.ToString();
			DateTime tempDateTime;
			// The date is written only if the string was set from a parsed date and reads back
			// under the current culture. It is written as a short date string in that culture.
			if(firstDayPrizeDateString != "mm/dd/aaaa" && DateTime.TryParse(firstDayPrizeDateString, out tempDateTime) )
			{
				objectJsonNode[TAG_FIRST_DAY_DATE] = tempDateTime.ToShortDateString().ToString();
			}
			objectJsonNode[TAG_FIRST_DAY_PRIZE] = FirstDayPrize.ToString();
			
			jsonString = objectJsonNode.ToString();
			
			return jsonString;
		}
		
		public override string ToString()
		{
			return ("{" + "Achievements Enabled: " + achievementsEnabled + " - ShowLevelCompleteConfetti: " + showLevelCompleteConfetti + "}");
		}
	}
	
	/// <summary>
	/// This class holds the raw data of the tweak system
	/// </summary>
	public class TweakSystemData
	{
		public const string JSON_NODE_NAME = "tweaks";
		/// <summary>
		/// The tweak node is kept as raw JSON text for other code to parse; no fields are pulled
		/// out here.
		/// </summary>
		protected string tweakData;

		public string TweakData
		{
			get { return tweakData; }
		}


		/// <summary>
		/// Parses the JSON node.
		/// </summary>
		/// <param name="jsonNode">Json node.</param>
		public void ParseJson(string jsonNode)
		{
			// The text given here is the node re-serialized by ParseObject, not the original file
			// text, so key order and number formatting come from Json.Serialize.
			tweakData = jsonNode;
		}
		
		public override string ToString()
		{
			return ("{" + "Tweak Data: " + tweakData + "}" );
		}

	}
	
	
	/// <summary>
	/// This class holds the raw data of the map rewards
	/// </summary>
	public class MapRewardData
	{
		public const string JSON_NODE_NAME = "map_rewards";
		protected string rewardData;

		public string RewardData
		{
			get { return rewardData; }
		}


		/// <summary>
		/// Parses the JSON node.
		/// </summary>
		/// <param name="jsonNode">Json node.</param>
		public void ParseJson(string jsonNode)
		{
			// The node's JSON text is stored as given, with no checks, for other code to
			// interpret.
			rewardData = jsonNode;
		}
	}
	#endregion
	
	
	#region Singleton Implementation

	/// <summary>
	/// Raised through NotifyConfigLoaded with this manager once the config is in place. This
	/// happens either after a timed-out or failed download, or at the end of a completed load when
	/// no update dialog was shown.
	/// </summary>
	public static event Action<MLPConfigManager> OnConfigLoaded;

	private const string ANDROID_JSON_SECTION = "android";
	private const string IOS_JSON_SECTION = "ios";
	private const string VERSION_SECTION = "json_version";
	private const string JSON_NAME = "config_com.velvevan.mylittleponypuzzleadventure_v2";
	private const string JSON_ALT_NAME = "config_com.velvevan.mylittleponypuzzleadventure_v2_alt";
	/// <summary>
	/// This is read from Unity when the class is first initialized. GetPath appends the file name
	/// and the extension to it.
	/// </summary>
	private static string CurrentFilePath = Application.persistentDataPath + "/";
	private static string FileExtension = ".json";
	public const string JSON_URL = "https://config-host.example/config_com.velvevan.mylittleponypuzzleadventure_v2.json";
	
	/// <summary>
	/// This is set once the update dialog is shown and cleared only by Init, so a non-forced update
	/// dialog appears at most once between Init calls.
	/// </summary>
	private bool updateDialogShowed;
	/// <summary>
	/// This stays null until Init runs. ParseObject passes it to Dictionary.TryGetValue, which
	/// throws on a null key, so Init must come before any parse.
	/// </summary>
	private static string JSON_SECTION = null;

	#endregion
	
	#region Public Properties

	public CurrentBuildConfigData CurrentBuildConfig { get; protected set; }
	
	public SmartAdsConfigData SmartAds { get; protected set; }

	public AppConfigData AppConfig { get; protected set; }
	
	public TweakSystemData TweakSystem { get; protected set; }
	
	public MapRewardData MapReward { get; protected set; }
	#endregion
	
	#region Unity Methods
	
	/// <summary>
	/// Always selects the Android section. It clears three of the five section properties and
	/// resets the dialog flag. TweakSystem and MapReward keep their previous values.
	/// </summary>
	public void Init ()
	{
		// determine the JSON section to use based on which platform you're on:
		JSON_SECTION = ANDROID_JSON_SECTION;

		CurrentBuildConfig = null;
		AppConfig = null;
		SmartAds = null;
				
		updateDialogShowed = false;

	}
	
	public void OnApplicationPause(bool didPause)
	{
		// On resume (didPause false), if no load has reached its end, the manager resets and
		// starts the whole download again. A timed-out or failed download never sets
		// configLoadedFlag, so it is retried on the next resume.
		if(didPause ==false && configLoadedFlag==false)
		{
			// just so to be sure, this sets the config to default
			Init();
			StartCoroutine( Instance.ParseJson(JSON_URL) );
		}
	}
	
	/// <summary>
	/// Replaces every section with a new instance built from field defaults; this is the fallback
	/// when neither the remote copy nor a valid cached copy is usable.
	/// </summary>
	protected void InitDefaultConfig()
	{
		CurrentBuildConfig = new CurrentBuildConfigData();
		AppConfig = new AppConfigData();
		SmartAds = new SmartAdsConfigData();
		TweakSystem = new TweakSystemData();
		MapReward = new MapRewardData();
	}

	/// <summary>
	/// This is set only at the end of a load that reached the version checks; the early exit after
	/// a failed download leaves it false.
	/// </summary>
	public bool configLoadedFlag = false;
	
	/// <summary>
	/// Parses the JSON.
	/// </summary>
	public IEnumerator ParseJson(string jsonUrl)
	{
		// ReadFileFromDisk returns null when the file cannot be read, for example on first launch.
		// The deserialize sits in a try block so a bad or missing file leaves savedObject null
		// instead of stopping the coroutine.
		var fileSaved = ReadFileFromDisk(JSON_NAME);
		Dictionary<string, object> savedObject =null;
		try
		{
			savedObject = Json.Deserialize(fileSaved) as Dictionary<string, object>;
			
		}
		catch(Exception e)
		{
			SerializingException(e);
			savedObject = null;
		}
		
		float elapsedTime = 0.00f;
		
		Debug.Log("[MLPConfigManager] Reading url: " + jsonUrl);
		// The request advances across frames. The loop adds up Time.deltaTime and gives up once
		// the total reaches 5 seconds. For example, at 60 fps that is about 300 frames.
		WWW www =new WWW( jsonUrl);
		while( !www.isDone )
		{
			elapsedTime += Time.deltaTime;
			if (elapsedTime >= 5.0f)
			break;
			yield return null;
		}


		// This branch handles a timeout or a download error. The cached copy is used without
		// checking its version; if there is none, defaults are used. The coroutine then ends
		// without setting configLoadedFlag and without checking for the update dialog.
		if (!www.isDone || !string.IsNullOrEmpty(www.error))
		{
			// Get the file already saved in disk.

			if(savedObject!=null)
			{
				ParseObject(savedObject);
				NotifyConfigLoaded();
			}
			else
			{
				Debug.LogError(string.Format("[MLPConfigManager] Fail Whale!\n{0}", www.error));
				InitDefaultConfig();
				NotifyConfigLoaded();
			}
			yield break;
		}

		string response = www.text;
		Debug.Log(elapsedTime + " : " + response);
		Dictionary<string, object> responseObject = null;
		try
		{
			responseObject = Json.Deserialize(response) as Dictionary<string, object>;

		}
		catch(Exception e)
		{
			SerializingException(e);
			responseObject = null;
		}
			
		// The remote copy is considered only if it parsed as an object and has a json_version key.
		// Otherwise the cached copy is used if it has a version key, and defaults are used if not.
		if(responseObject != null && responseObject.ContainsKey(VERSION_SECTION))
		{
			
			if(savedObject != null && savedObject.ContainsKey(VERSION_SECTION))
			{
				int versionRemote = 0;
				// The version may be a number or a string. TryParse leaves 0 when the value is not
				// an integer, so a non-numeric remote version never counts as newer.
				int.TryParse(Convert.ToString(responseObject[VERSION_SECTION], CultureInfo.InvariantCulture), out versionRemote);
				int versionLocal= 0;
				int.TryParse(Convert.ToString(savedObject[VERSION_SECTION], CultureInfo.InvariantCulture), out versionLocal);
				
				// Only a strictly higher remote version replaces the cache. For example, remote 12
				// against local 11 saves and parses the remote copy, while 11 against 11 keeps the
				// cached copy.
				if(versionRemote > versionLocal)
				{
					// if file exists, check the one having a higher version number , and keep it
					Debug.Log("[MLPConfigManager] New configuration file. Saving to disk");
					
					// SaveFileToDisk makes a second, blocking request to the URL and writes that
					// response to disk. The remote copy already in hand is what gets parsed.
					SaveFileToDisk( jsonUrl , JSON_NAME);
					ParseObject(responseObject);
				}
				else
				{
					Debug.Log("[MLPConfigManager] Configuration file already downloaded. Not saving to disk");
					Debug.LogError("[MLPConfigManager] Configuration file already downloaded. Not saving to disk");
					ParseObject(savedObject);
				}
				
			}
			else
			{
				Debug.Log("[MLPConfigManager] Creating local configuration file");
				// if it doesn't exist, save the file to disk
				SaveFileToDisk( jsonUrl , JSON_NAME);
				ParseObject(responseObject);
			}
		
		}
		else
		{
			// the remote config has an empty or inexistent JSON
			if(savedObject != null && savedObject.ContainsKey(VERSION_SECTION))
			{
				Debug.Log("[MLPConfigManager] Remote configuration file is empty or doesn't have a version number.");
				// if there's a file on disk and the remote is empty, parse the one on disk.
				ParseObject(savedObject);
			}
			else
			{
				// Neither source has a version number, so the built-in defaults are used.
				InitDefaultConfig();
			}
		}
		// Both the remote and the cached paths arrive here. The dialog check has to run before the
		// notification because the notification is held back while the dialog is showing.
		configLoadedFlag = true;
		// show update dialog if needed. Blocks the loading of persistent assets.
		ShowUpdateDialog();
		// When the dialog is showing, OnConfigLoaded is not raised here, so listeners are not
		// notified from this coroutine.
		if(!updateDialogShowed)
		{
			// notify config finished loading if not showing the update dialog.
			NotifyConfigLoaded();
		}
		
	}
	
	/// <summary>
	/// Looks up the platform section chosen by Init and rebuilds all five section objects from it.
	/// A node that is missing gets a default instance, so after a successful lookup no section is
	/// left null. Each node is re-serialized to text because every data class parses its own
	/// string.
	/// </summary>
	public void ParseObject(Dictionary<string, object> objectToParse)
	{
		object sectionObject = null;

		// If the dictionary is null or lacks the platform key, only an error is logged and the
		// existing section properties remain as they were.
		if(objectToParse!= null && objectToParse.TryGetValue(JSON_SECTION, out sectionObject))
		{
			Debug.Log("[MLPConfigManager] ResponseObject: " + objectToParse);
			Debug.Log("[MLPConfigManager] Casting");
			// The cast throws InvalidCastException if the platform value is not a JSON object, for
			// example an array or a string.
			var  sectionObjectDic = ((Dictionary<string, System.Object>) sectionObject);
				Debug.Log( "[MLPConfigManager] SectionObject: " + sectionObjectDic);

				Debug.Log( "[MLPConfigManager] SectionObjectKeys: ");
			foreach(var pair in sectionObjectDic.Keys)
			{
					Debug.Log("[MLPConfigManager] SectionObject_Key: " + pair);

			}
			
			if(sectionObjectDic != null)
			{
				
				object singleNodeObject = string.Empty;
                string jsonText;

				// The out variable is reused for every node; each TryGetValue overwrites it, so a
				// value cannot carry over from one node to the next.
				if( sectionObjectDic.TryGetValue(CurrentBuildConfigData.JSON_NODE_NAME, out singleNodeObject))
				{
					CurrentBuildConfig = new CurrentBuildConfigData();
					CurrentBuildConfig.ParseJson(Json.Serialize(singleNodeObject));
					// IsLastestBuild is called here only for the log line; the update decision is
					// made later by ShowUpdateDialog.
					Debug.Log ("[MLPConfigManager] CurrentBuild: " + CurrentBuildConfig.ToString() + " -- " +  CurrentBuildConfig.IsLastestBuild());
				}
				else
				{
					// With no current_build node the version defaults to "0.0.0", which always
					// counts as latest against the built-in version, so no update dialog follows.
					CurrentBuildConfig = new CurrentBuildConfigData();
				}
				
				if( sectionObjectDic.TryGetValue(SmartAdsConfigData.JSON_NODE_NAME, out singleNodeObject))
				{
					SmartAds = new SmartAdsConfigData();
                    jsonText = Json.Serialize(singleNodeObject);
                    SmartAds.ParseJson(jsonText);
					Debug.Log ("[MLPConfigManager] SmartAds: " + SmartAds.ToString());
				}
				else
				{
					SmartAds = new SmartAdsConfigData();
				}
				
				if( sectionObjectDic.TryGetValue(AppConfigData.JSON_NODE_NAME, out singleNodeObject))
				{
					AppConfig = new AppConfigData();
                    jsonText = Json.Serialize(singleNodeObject);
                    AppConfig.ParseJson(jsonText);
					Debug.Log ("[MLPConfigManager] AppConfig: " + AppConfig.ToString());
				}
				else
				{
					AppConfig = new AppConfigData();
				}
				
				// The tweak and map reward nodes get no log line, unlike the three sections above.
				if( sectionObjectDic.TryGetValue(TweakSystemData.JSON_NODE_NAME, out singleNodeObject))
				{
					TweakSystem = new TweakSystemData();
                    jsonText = Json.Serialize(singleNodeObject);
                    TweakSystem.ParseJson(jsonText);
				}
				else
				{
					TweakSystem = new TweakSystemData();
				}
				if( sectionObjectDic.TryGetValue(MapRewardData.JSON_NODE_NAME, out singleNodeObject))
				{
					MapReward = new MapRewardData();
                    jsonText = Json.Serialize(singleNodeObject);
                    MapReward.ParseJson(jsonText);
				}
				else
				{
					MapReward = new MapRewardData();
				}

			}

		}
		else
		{
			Debug.LogError("[MLPConfigManager] ResponseObject null or there is no Json section : " + JSON_SECTION);
		}
			
	}
	
	/// <summary>
	/// The dialog is due only when a build config exists and the build is not the latest. It is
	/// then due if it has not been shown yet, or on every call when ForceUpdate is set, because a
	/// forced update ignores the shown flag.
	/// </summary>
	public bool MustShowUpdateDialog()
	{
		return (CurrentBuildConfig != null && !CurrentBuildConfig.IsLastestBuild() && (!updateDialogShowed || CurrentBuildConfig.ForceUpdate));
	}

	/// <summary>
	/// Returns true only when the popup was requested by this call; updateDialogShowed stays true
	/// afterwards and also blocks the notification in ParseJson.
	/// </summary>
	public bool ShowUpdateDialog()
	{
		bool dialogShowedNow=false;
		if(MustShowUpdateDialog())
		{
			dialogShowedNow = true;
			// The popup type ConfigLoaded is shown through the popup manager's singleton, and this
			// method does not wait for the popup to close.
			Singleton<MLPPopUpManager>.Instance.Show(MLPPopUpType.ConfigLoaded);
			Debug.Log("[MLPConfigManager] Showing Update Dialog");
			updateDialogShowed = true;
		}
		return dialogShowedNow;
	}
	
	public void SerializingException(Exception e)
	{
			Debug.LogError(string.Format("[MLPConfigManager] Exception parsing config json: " + e.ToString() ));
	}
	
	#endregion
	#region File Management Static Methods
	
	/// <summary>
	/// The download is synchronous and writes straight to the cache path. Any network or file error
	/// from WebClient is not caught here and passes to the caller.
	/// </summary>
	public static void SaveFileToDisk(string url, string fileName)
	{
		var path = GetPath(fileName, FileExtension);
		var client = new WebClient();
		client.DownloadFile(url, path);
	}
	
	/// <summary>
	/// Any read failure, including a missing file, is logged as an exception and turned into a null
	/// return.
	/// </summary>
	public static string ReadFileFromDisk(string fileName)
	{
		var path = GetPath(fileName, FileExtension);
		string textFound = null;
		try
		{
			textFound = File.ReadAllText(path);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
			textFound = null;
		}
		
		return textFound;
	}
	
	/// <summary>
	/// The static event is raised only if it has at least one handler, and each handler receives
	/// this instance.
	/// </summary>
	protected void NotifyConfigLoaded()
	{
		if (OnConfigLoaded != null)
		{
			OnConfigLoaded(this);
		}
	}

	/// <summary>
	/// Creates the cache directory if it is missing, so callers can write to the path at once. For
	/// example, GetPath("cfg", ".json") returns the persistent data path, then "/", then
	/// "cfg.json".
	/// </summary>
	public static string GetPath(string fileName, string extension = "")
	{
		string returnPath =  CurrentFilePath + fileName + extension;

		var directory = new DirectoryInfo(CurrentFilePath);
		if (!directory.Exists)
		{
			directory.Create();
		}
		
		return returnPath;
	}
	#endregion
}
