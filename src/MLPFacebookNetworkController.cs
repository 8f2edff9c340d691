using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The Facebook network: signs the player in with Facebook and gives the player's Facebook friends.
/// The player is signed in when asked to connect (which turns the "pref_autologin" preference on) and,
/// while that preference is on, whenever the player is asked for.
/// Each player's progress (its MLPPlayerData as JSON) is the "progress" field of its Graph node (/me, /FRIEND_ID): the
/// player's own is saved there and synced back, the friends' are read with the friends. Requests go through the
/// MLPFacebookRequestManager; shares are posted as links.
/// </summary>
public class MLPFacebookNetworkController : MLPSocialNetworkController
{
	protected const string PREF_AUTOLOGIN = "pref_autologin";
	protected static readonly List<string> READ_PERMISSIONS = new List<string>() { "public_profile", "user_friends" };
	protected const string FRIENDS_QUERY = "/me/friends?fields=id,name,first_name,last_name";
	protected const string PLAYER_QUERY = "/me";
	protected const string NODE_PROGRESS = "progress";
	protected const string SHARE_URL = "http://www.studio.example/";
	protected const string SHARE_TITLE = "My Little Pony";
	protected const string ASK_LIVES_MESSAGE = "Can you send me a life?";
	protected const string SEND_LIFE_MESSAGE = "A life for you!";
	protected const string INVITE_MESSAGE = "Come and play My Little Pony with me!";
	protected const string FRIEND_BEATEN_MESSAGE = "I beat {0} in level {1}!";
	protected const string FRIEND_PASSED_MESSAGE = "I passed {0} in level {1}!";
	protected const string LEVEL_COMPLETED_MESSAGE = "I completed level {0} with {1} stars!";
	protected const string ITEM_UNLOCKED_MESSAGE = "I unlocked {0} in level {1}!";

	protected MLPFacebookRequestManager RequestManager;
	protected List<MLPSocialPlayer> FacebookFriends;
	protected bool IsLoggingIn;
	protected bool LoginOnInit;

	#region Constructors
	public MLPFacebookNetworkController(MLPFacebookRequestManager requestManager) : base(MLPSocialNetwork.Facebook)
	{
		RequestManager = requestManager;
		IsEnabled = true;
	}
	#endregion

	#region Public Overrides
	public override void Init()
	{
		if (FB.IsInitialized)
		{
			HandleOnInitComplete();
		}
		else
		{
			FB.Init(HandleOnInitComplete);
		}
	}

	public override MLPSocialPlayer Login()
	{
		if (!IsLoggedIn() && !IsLoggingIn)
		{
			if (FB.IsInitialized)
			{
				IsLoggingIn = true;
				FB.LogInWithReadPermissions(READ_PERMISSIONS, HandleOnLoginResult);
			}
			else
			{
				LoginOnInit = true;
			}
		}
		return Player;
	}

	public override void Logout()
	{
		if (FB.IsLoggedIn)
		{
			FB.LogOut();
		}
		PlayerPrefs.SetInt(PREF_AUTOLOGIN, 0);
		Player = null;
		FacebookFriends = null;
		RequestManager.Clear();
		Singleton<MLPSocialManager>.Instance.RaiseOnLogout(SocialNetworkType);
	}

	public override bool IsLoggedIn()
	{
		return FB.IsInitialized && FB.IsLoggedIn && Player != null;
	}

	public override MLPSocialPlayer GetPlayer()
	{
		MLPSocialPlayer player = Player;
		if (!IsLoggedIn() && PlayerPrefs.GetInt(PREF_AUTOLOGIN, 0) == 1)
		{
			player = Login();
		}
		return player;
	}

	public override List<MLPSocialPlayer> GetFriends()
	{
		List<MLPSocialPlayer> friends = null;
		if (IsLoggedIn())
		{
			friends = FacebookFriends;
		}
		return friends;
	}

	public override List<MLPSocialPlayer> GetInvitableFriends()
	{
		return GetFriends();
	}
	#endregion

	#region Facebook callbacks
	protected void HandleOnInitComplete()
	{
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
		}
		Singleton<MLPSocialManager>.Instance.RaiseOnNetworkInitialized(SocialNetworkType);

		if (LoginOnInit || PlayerPrefs.GetInt(PREF_AUTOLOGIN, 0) == 1)
		{
			LoginOnInit = false;
			Login();
		}
	}

	protected void HandleOnLoginResult(ILoginResult result)
	{
		IsLoggingIn = false;
		if (result == null || !string.IsNullOrEmpty(result.Error) || result.Cancelled || !FB.IsLoggedIn || AccessToken.CurrentAccessToken == null)
		{
			string error = "Facebook login cancelled";
			if (result != null && !string.IsNullOrEmpty(result.Error))
			{
				error = result.Error;
			}
			Singleton<MLPSocialManager>.Instance.RaiseOnLoginFailed(SocialNetworkType, error);
			return;
		}

		MLPPlayerData playerData = Singleton<MLPPlayerManager>.Instance.PlayerData;
		MLPSocialPlayer player = new MLPSocialPlayer();
		player.Id = AccessToken.CurrentAccessToken.UserId;
		player.FBUserID = player.Id;
		player.PlayerData = playerData;
		if (playerData != null)
		{
			playerData.IsFBUser = true;
			player.Name = playerData.Name;
			player.FirstName = playerData.FirstName;
			player.LastName = playerData.LastName;
		}
		Player = player;
		Singleton<MLPSocialManager>.Instance.RaiseOnLoginSuccess(SocialNetworkType, player);

		FB.API(FRIENDS_QUERY, HttpMethod.GET, HandleOnFriendsResult);
	}

	protected void HandleOnFriendsResult(IGraphResult result)
	{
		if (result == null || !string.IsNullOrEmpty(result.Error) || result.ResultDictionary == null)
		{
			string error = result != null ? result.Error : null;
			Singleton<MLPSocialManager>.Instance.RaiseOnGetFriendsFailed(SocialNetworkType, error);
			return;
		}

		List<MLPSocialPlayer> friends = new List<MLPSocialPlayer>();
		object data = null;
		result.ResultDictionary.TryGetValue("data", out data);
		List<object> friendNodes = data as List<object>;
		if (friendNodes != null)
		{
			foreach (object node in friendNodes)
			{
				Dictionary<string, object> friendNode = node as Dictionary<string, object>;
				if (friendNode != null && friendNode.ContainsKey("id"))
				{
					MLPSocialPlayer friend = new MLPSocialPlayer();
					friend.Id = friendNode["id"].ToString();
					friend.FBUserID = friend.Id;
					friend.Name = GetText(friendNode, "name");
					friend.FirstName = GetText(friendNode, "first_name");
					friend.LastName = GetText(friendNode, "last_name");
					friends.Add(friend);
				}
			}
		}
		LoadFriendsProgress(friends, 0);
	}

	/// <summary>
	/// Reads the progress of the friends from this index on, one after the other; then they are the friends.
	/// </summary>
	protected void LoadFriendsProgress(List<MLPSocialPlayer> friends, int index)
	{
		if (index >= friends.Count)
		{
			FacebookFriends = friends;
			Singleton<MLPSocialManager>.Instance.RaiseOnFriendsRetrieved(SocialNetworkType, friends);
			RequestManager.LoadRequests(GetFriend, HandleOnRequestsLoaded);
			return;
		}
		MLPSocialPlayer friend = friends[index];
		FB.API("/" + friend.Id, HttpMethod.GET, delegate(IGraphResult result)
		{
			friend.PlayerData = GetProgress(result);
			LoadFriendsProgress(friends, index + 1);
		});
	}

	protected void HandleOnRequestsLoaded(List<MLPSocialRequest> requests)
	{
		Singleton<MLPSocialManager>.Instance.RaiseOnRequestsRetrieved(SocialNetworkType, requests);
	}
	#endregion

	#region Progress
	/// <summary>
	/// Keeps the player's progress in its Graph node.
	/// </summary>
	public override void SavePlayer(MLPPlayerData player)
	{
		if (IsLoggedIn() && player != null)
		{
			Player.PlayerData = Singleton<MLPPlayerManager>.Instance.PlayerData;
			Dictionary<string, string> fields = new Dictionary<string, string>();
			fields[NODE_PROGRESS] = player.ToJson();
			FB.API(PLAYER_QUERY, HttpMethod.POST, delegate(IGraphResult result)
			{
				if (string.IsNullOrEmpty(result.Error) && Player != null)
				{
					Singleton<MLPSocialManager>.Instance.RaiseOnPlayerSaved(SocialNetworkType, Player);
				}
			}, fields);
		}
	}

	/// <summary>
	/// Brings into the local progress the levels the Graph keeps with better scores, then keeps the result there.
	/// </summary>
	public override void SyncPlayer()
	{
		if (IsLoggedIn())
		{
			FB.API(PLAYER_QUERY, HttpMethod.GET, delegate(IGraphResult result)
			{
				MLPPlayerData saved = GetProgress(result);
				if (Player == null || !string.IsNullOrEmpty(result.Error))
				{
					return;
				}
				MLPPlayerData data = Singleton<MLPPlayerManager>.Instance.PlayerData;
				if (saved != null && saved.LevelsData != null)
				{
					foreach (MLPPlayerLevelData level in saved.LevelsData)
					{
						MLPPlayerLevelData local = data.GetLevel(level.Id);
						if (local == null)
						{
							data.AddCompletedLevel(level);
						}
						else if (local.Score < level.Score)
						{
							local.Score = level.Score;
							local.Stars = Mathf.Max(local.Stars, level.Stars);
						}
					}
				}
				Singleton<MLPPlayerManager>.Instance.SaveData(false);
				Player.PlayerData = data;
				Singleton<MLPSocialManager>.Instance.RaiseOnPlayerSync(SocialNetworkType, Player);
				SavePlayer(data);
			});
		}
	}

	/// <summary>
	/// The progress of a Graph node; null when it has none.
	/// </summary>
	protected static MLPPlayerData GetProgress(IGraphResult result)
	{
		object progress = null;
		if (string.IsNullOrEmpty(result.Error) && result.ResultDictionary != null)
		{
			result.ResultDictionary.TryGetValue(NODE_PROGRESS, out progress);
		}
		return progress != null ? MLPPlayerData.FromJson(JSON.Parse(Json.Serialize(progress))) : null;
	}
	#endregion

	#region Requests
	public override List<MLPSocialRequest> GetRequests()
	{
		return IsLoggedIn() ? RequestManager.Requests : null;
	}

	public override void SendRequest(MLPSocialRequest request)
	{
		if (IsLoggedIn() && request != null && request.Player != null)
		{
			string message = request.Type == MLPSocialRequestType.AskForLives ? ASK_LIVES_MESSAGE : SEND_LIFE_MESSAGE;
			RequestManager.SendRequest(new List<string>() { request.Player.Id }, request.Type, request.Amount, message, delegate
			{
				Singleton<MLPSocialManager>.Instance.RaiseOnRequestSent(SocialNetworkType, request);
			});
		}
	}

	public override void SendRequests(List<MLPSocialRequest> requests)
	{
		foreach (MLPSocialRequest request in requests)
		{
			SendRequest(request);
		}
	}

	public override void AskForLives(List<string> friendIds)
	{
		List<MLPSocialRequest> requests = new List<MLPSocialRequest>();
		foreach (string friendId in friendIds)
		{
			requests.Add(new MLPSocialRequest(null, GetFriend(friendId), MLPSocialRequestType.AskForLives, "1", DateTime.Now.ToFileTime()));
		}
		SendRequests(requests);
	}

	public override void AcceptRequest(MLPSocialRequest request)
	{
		Accept(request);
		Singleton<MLPSocialManager>.Instance.RaiseOnRequestAccepted(SocialNetworkType, request);
	}

	public override void AcceptRequests(List<MLPSocialRequest> requests)
	{
		foreach (MLPSocialRequest request in requests)
		{
			Accept(request);
		}
		Singleton<MLPSocialManager>.Instance.RaiseOnRequestsAccepted(SocialNetworkType, requests);
	}

	/// <summary>
	/// Takes the life a friend sent, or sends the life a friend asked for; then the request is deleted.
	/// </summary>
	protected void Accept(MLPSocialRequest request)
	{
		if (IsLoggedIn() && request != null)
		{
			if (request.Type == MLPSocialRequestType.LifeReceived)
			{
				int lives;
				Singleton<MLPLivesManager>.Instance.AddLives(int.TryParse(request.Amount, out lives) ? lives : 1);
			}
			else if (request.Type == MLPSocialRequestType.AskForLives)
			{
				SendRequest(new MLPSocialRequest(null, request.Player, MLPSocialRequestType.LifeReceived, request.Amount, DateTime.Now.ToFileTime()));
			}
			RequestManager.DeleteRequest(request);
		}
	}

	public override void InviteFriends()
	{
		List<string> friendIds = new List<string>();
		List<MLPSocialPlayer> friends = GetInvitableFriends();
		if (friends != null)
		{
			foreach (MLPSocialPlayer friend in friends)
			{
				friendIds.Add(friend.Id);
			}
		}
		InviteFriends(friendIds);
	}

	public override void InviteFriends(List<string> friendIds)
	{
		if (IsLoggedIn() && friendIds != null && friendIds.Count > 0)
		{
			RequestManager.SendRequest(friendIds, null, null, INVITE_MESSAGE, delegate
			{
				List<MLPSocialPlayer> invited = new List<MLPSocialPlayer>();
				foreach (string friendId in friendIds)
				{
					invited.Add(GetFriend(friendId));
				}
				Singleton<MLPSocialManager>.Instance.RaiseOnPlayersInvited(SocialNetworkType, invited);
			});
		}
	}
	#endregion

	#region Shares
	/// <summary>
	/// Posts a link to the game with this message.
	/// </summary>
	public override void Share(string message)
	{
		if (IsLoggedIn())
		{
			FB.ShareLink(new Uri(SHARE_URL), SHARE_TITLE, message, null, delegate(IShareResult result)
			{
				if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
				{
					Singleton<MLPSocialManager>.Instance.RaiseOnShare(SocialNetworkType, message);
				}
			});
		}
	}

	public override void ShareFriendBeaten(string friendId, int levelId)
	{
		Share(string.Format(FRIEND_BEATEN_MESSAGE, GetFriendName(friendId), levelId));
	}

	public override void ShareFriendPassed(string friendId, int levelId)
	{
		Share(string.Format(FRIEND_PASSED_MESSAGE, GetFriendName(friendId), levelId));
	}

	public override void ShareLevelCompleted(int levelId, int stars)
	{
		Share(string.Format(LEVEL_COMPLETED_MESSAGE, levelId, stars));
	}

	public override void ShareItemUnlocked(string itemUnlocked, int levelId)
	{
		Share(string.Format(ITEM_UNLOCKED_MESSAGE, itemUnlocked, levelId));
	}

	protected string GetFriendName(string friendId)
	{
		MLPSocialPlayer friend = GetFriend(friendId);
		return friend != null ? friend.FirstName : friendId;
	}
	#endregion

	#region Protected
	protected static string GetText(Dictionary<string, object> node, string key)
	{
		object value = null;
		node.TryGetValue(key, out value);
		return value != null ? value.ToString() : null;
	}
	#endregion
}
