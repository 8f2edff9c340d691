using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The Facebook network: signs the player in with Facebook and gives the player's Facebook friends.
/// The player is signed in when asked to connect (which turns the "pref_autologin" preference on) and,
/// while that preference is on, whenever the player is asked for.
/// </summary>
public class MLPFacebookNetworkController : MLPSocialNetworkController
{
	protected const string PREF_AUTOLOGIN = "pref_autologin";
	protected static readonly List<string> READ_PERMISSIONS = new List<string>() { "public_profile", "user_friends" };
	protected const string FRIENDS_QUERY = "/me/friends?fields=id,name,first_name,last_name";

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
		Player = null;
		FacebookFriends = null;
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
		FacebookFriends = friends;
		Singleton<MLPSocialManager>.Instance.RaiseOnFriendsRetrieved(SocialNetworkType, friends);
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
