/*
 * Keeps one controller per social network (a fake network, Facebook, and Google Play for adults
 * only), chooses the current player and caches friend lists per network, and passes login,
 * sharing, request and invite calls to the matching enabled controller. Init must run first: it
 * loads the user avatar set, builds and initializes the controllers, picks a network player or
 * builds a local one, then fills the friend caches. Friend and invitable lists are cached per
 * network and reused until Logout clears them. When a network has no data and is not logged in,
 * player and friend lookups use the fake network instead. Rankings are built by sorting friend
 * lists with the comparer classes at the end, and the Raise methods fire the static events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// MLPSocialManager is designed to work with any social media because logs in, logs out and gets player data from several sources.
/// If we want to add(or remove) a new social network we only have to add(or remove) the FB controller.
/// Atention: 	when we try to login just using GetPlayer(network) we will use a paralel call to logout/login feature but we
/// 			will run into issues with the FB sdk, launching a second login process.
/// </summary>
public class MLPSocialManager : Singleton<MLPSocialManager>
{
	/// <summary>
	/// Static event hooks, so every subscriber is shared by whatever instance raises them; each has
	/// a matching Raise method that checks for null before invoking.
	/// </summary>
	public static Action<MLPSocialNetwork> OnNetworkInitialized;
	public static Action<MLPSocialNetwork, MLPSocialPlayer> OnLoginSuccess;
	public static Action<MLPSocialNetwork, string> OnLoginFailed;
	public static Action<MLPSocialNetwork> OnLogout;
	public static Action<MLPSocialNetwork, List<MLPSocialPlayer>> OnFriendsRetrieved;
	public static Action<MLPSocialNetwork, string> OnGetFriendsFailed;
	public static Action<MLPSocialNetwork, MLPSocialPlayer> OnPlayerSaved;
	public static Action<MLPSocialNetwork, MLPSocialPlayer> OnPlayerSync;
	public static Action<MLPSocialNetwork, List<MLPSocialRequest>> OnRequestsRetrieved;
	public static Action<MLPSocialNetwork, MLPSocialRequest> OnRequestSent;
	public static Action<MLPSocialNetwork, MLPSocialRequest> OnRequestAccepted;
	public static Action<MLPSocialNetwork, List<MLPSocialRequest>> OnRequestsAccepted;	
	public static Action<MLPSocialNetwork, List<MLPSocialPlayer>> OnPlayersInvited;
	public static Action<MLPSocialNetwork, string> OnShare;
	/// <summary>
	/// The current player, replaced each time GetPlayer runs, so it can change from a network
	/// player to the fake-network player and back.
	/// </summary>
	public MLPSocialPlayer Player;
	/// <summary>
	/// Friends from all networks, merged by player Id in LoadFriends; a later network in the loop
	/// overwrites an earlier entry with the same Id.
	/// </summary>
	public Dictionary<string, MLPSocialPlayer> Friends;
	/// <summary>
	/// Built in LoadSocialNetworks; lookups go through GetSocialNetworkController, which also
	/// requires the controller to be enabled.
	/// </summary>
	public Dictionary<MLPSocialNetwork, MLPSocialNetworkController> SocialNetworks;

	public MLPFakeFriendsAvatarImageSet	 		AvatarsSet;
	public MLPFakeUserAvatarImageSet			UserAvatarSet;	
	public bool IsInitialized{ get; protected set; }
	
	protected const string FAKE_FRIENDS_AVATAR_PATH = "UI/MLPFakeFriendsAvatarImageSet";
	protected const string FAKE_USER_AVATAR_PATH = "UI/MLPFakeUserAvatarImageSet";
	public const bool FAKE_FRIENDS_AVAILABLE = false;

	/// <summary>
	/// Per-network caches; a null entry, set by Logout, means the next GetFriends call falls back
	/// or fetches again.
	/// </summary>
	protected Dictionary<MLPSocialNetwork, List<MLPSocialPlayer>> FriendsBySocialNetwork;
	protected Dictionary<MLPSocialNetwork, List<MLPSocialPlayer>> InvitableFriendsBySocialNetwork;

	/// <summary>
	/// Initializes and load social networks
	/// </summary>
	public virtual void Init()
	{
		string relativePath = FAKE_USER_AVATAR_PATH;
		// The avatar set must be loaded before the player is chosen, because LoadLocalPlayer and
		// LoadFriends pick a random avatar Id from it.
		MLPFakeUserAvatarImageSet avatarsObj = Resources.Load<MLPFakeUserAvatarImageSet>(relativePath);
		UserAvatarSet = GameObject.Instantiate(avatarsObj) as MLPFakeUserAvatarImageSet;

		// Controllers must exist and be initialized before LoadNetworkPlayers asks each of them
		// for a player.
		LoadSocialNetworks();
		LoadNetworkPlayers();
		// With a network player, only the friend caches are built; otherwise LoadLocalPlayer
		// builds a player from saved data and then calls LoadFriends itself.
		if(Player != null)
		{
			LoadFriends();
		}
		else
		{
			LoadLocalPlayer();
		}
		if(!IsInitialized)
		{
			IsInitialized = true;
		}
	}

	/// <summary>
	/// Puts the selected network account in- the game, and connects with the social network
	/// </summary>
	/// <param name="network">Network.</param>
	public virtual void Login(MLPSocialNetwork network)
	{
		// Login does no more than refresh Player from the controller; the analytics event is
		// logged whether or not a player was found.
		GetPlayer(network);
		MLPAnalyticsManager.SocialTracker.FacebookEventLocalytics("Log_in");
	}
	
	/// <summary>
	/// Puts the player out- the game, and disconnects the social network
	/// </summary>
	public virtual void Logout(MLPSocialNetwork network)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null)
		{
			// The cache entries are set to null, not removed, so GetFriendsBySocialNetwork later
			// sees no data and, since the network is now logged out, returns the fake network's
			// list if one is cached.
			controller.Logout();
			MLPAnalyticsManager.SocialTracker.FacebookEventLocalytics("Log_out");
			// Removes logged information
			if(FriendsBySocialNetwork != null && FriendsBySocialNetwork.ContainsKey(network))
			{
				FriendsBySocialNetwork[network] = null;

			}

			if(InvitableFriendsBySocialNetwork != null && InvitableFriendsBySocialNetwork.ContainsKey(network))
			{
				InvitableFriendsBySocialNetwork[network] = null;
				
			}
		}
	}

	/// <summary>
	/// Ares the is logged in.
	/// </summary>
	/// <returns><c>true</c>, if is logged in was ared, <c>false</c> otherwise.</returns>
	/// <param name="network">Network.</param>
	public virtual bool IsLoggedIn(MLPSocialNetwork network)
	{
		// Returns false both when the controller reports it is not logged in and when the network
		// is missing or disabled.
		bool result = false;
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null)
		{
			result = controller.IsLoggedIn();
		}
		return result;
	}
	
	/// <summary>
	/// Returns the current player data
	/// </summary>
	/// <returns>The player.</returns>
	public virtual MLPSocialPlayer GetPlayer(MLPSocialNetwork network)
	{
		// Player is overwritten by the controller's result, even a null one, before the fallback
		// check.
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null)
		{
			Player = controller.GetPlayer();
		}
		// Default user
		if(Player == null && !IsLoggedIn(network) && SocialNetworks != null && SocialNetworks.ContainsKey(MLPSocialNetwork.FakeNetwork))
		{
			Player = SocialNetworks[MLPSocialNetwork.FakeNetwork].GetPlayer();
		}
		return Player;
	}

	/// <summary>
	/// Gets the network friends
	/// </summary>
	public virtual List<MLPSocialPlayer> GetFriends(MLPSocialNetwork network)
	{
		// Cached list first, with the fake-network fallback; only when that gives null does the
		// controller fetch, and the result is stored under this network.
		List<MLPSocialPlayer> friends = GetFriendsBySocialNetwork(network);
		if(friends == null && SocialNetworks != null && SocialNetworks.ContainsKey(network))
		{
			friends = SocialNetworks[network].GetFriends();
			if(FriendsBySocialNetwork != null)
			{
				FriendsBySocialNetwork[network] = friends;
			}
		}
		return friends;
	}

	/// <summary>
	/// Gets the invitable friend list.
	/// </summary>
	/// <returns>The invitable friends.</returns>
	/// <param name="network">Network.</param>
	public virtual List<MLPSocialPlayer> GetInvitableFriends(MLPSocialNetwork network)
	{
		// Same caching pattern as GetFriends, using the invitable-friends cache and the
		// controller's invitable list.
		List<MLPSocialPlayer> friends = GetInvitableFriendsBySocialNetwork(network);
		if(friends == null && SocialNetworks != null && SocialNetworks.ContainsKey(network))
		{
			friends = SocialNetworks[network].GetInvitableFriends();
			if(InvitableFriendsBySocialNetwork != null)
			{
				InvitableFriendsBySocialNetwork[network] = friends;
			}
		}
		return friends;
	}

	/// <summary>
	/// Gets a friend.
	/// </summary>
	/// <returns>The friend.</returns>
	/// <param name="network">Network.</param>
	/// <param name="friendId">Friend identifier.</param>
	public virtual MLPSocialPlayer GetFriend(MLPSocialNetwork network, string friendId)
	{
		// Linear search by Id over GetFriends; returns null for a null Id, a missing list or no
		// match, and skips friends whose Id is null.
		MLPSocialPlayer friend = null;
		List<MLPSocialPlayer> friends = GetFriends(network);
		if(friends != null && friendId != null)
		{
			foreach(MLPSocialPlayer f in friends)
			{
				string fid = f.Id;
				if(fid != null && fid.Equals(friendId))
				{
					friend = f;
					break;
				}
			}
		}
		return friend;
	}

	/// <summary>
	/// Gets a list of friends whom have played a level.
	/// </summary>
	/// <returns>The level friends.</returns>
	/// <param name="network">Network.</param>
	/// <param name="levelId">Level identifier.</param>
	public virtual List<MLPSocialPlayer> GetLevelFriends(MLPSocialNetwork network, int levelId)
	{
		List<MLPSocialPlayer> level_friends = null;
		List<MLPSocialPlayer> friends = GetFriends(network);
		if(friends != null)
		{
			level_friends = new List<MLPSocialPlayer>();

			// A score of zero or more counts as having played the level, so a negative score from
			// GetLevelScore marks a friend who has not.
			foreach(MLPSocialPlayer friend in friends)
			{
				float score = friend.GetLevelScore(levelId);
				if(score >= 0)
				{
					level_friends.Add(friend);
				}
			}
		}
		return level_friends;
	}	

	/// <summary>
	/// Keeps friends whose last completed level is exactly this level, then sorts them by level
	/// score, highest first.
	/// </summary>
	public virtual List<MLPSocialPlayer> GetLevelFriendsMaxScore(MLPSocialNetwork network, int levelId)
	{
		List<MLPSocialPlayer> level_friends = null;
		List<MLPSocialPlayer> friends = GetFriends(network);
		if(friends != null)
		{
			level_friends = new List<MLPSocialPlayer>();
			
			foreach(MLPSocialPlayer friend in friends)
			{
				// Friends with no PlayerData or no last completed level are left out, not counted
				// as zero.
				if(friend != null && friend.PlayerData != null)
				{
					MLPPlayerLevelData lastCompletedLevel = friend.PlayerData.GetLastCompletedLevel();
					if(lastCompletedLevel != null && lastCompletedLevel.Id == levelId)
					{
						level_friends.Add(friend);
					}
				}
			}
			level_friends.Sort(new MLPSocialPlayerLevelScoreComparer(levelId));
		}
		return level_friends;
	}

	/// <summary>
	/// Gets the main ranking.
	/// </summary>
	/// <returns>The main ranking.</returns>
	/// <param name="network">Network.</param>
	public virtual List<MLPSocialPlayer> GetMainRanking(MLPSocialNetwork network)
	{
		// The list from GetFriends is the cached list itself, so Sort reorders the stored friends
		// list in place as well.
		List<MLPSocialPlayer> ranking = GetFriends(network);
		if(ranking != null)
		{
			MLPSocialNetworkController controller = SocialNetworks.ContainsKey(network) ? SocialNetworks[network] : null;
			// The controller can supply its own comparer; a null one falls back to the total-score
			// comparer.
			MLPSocialPlayerScoreComparer comparer = controller != null ? controller.GetMainRankingScoreComparer() : null;
			if(comparer == null)
			{
				comparer =  new MLPSocialPlayerScoreComparer();
			}
			ranking.Sort(comparer);
		}
		return ranking;
	}

	/// <summary>
	/// Gets the level ranking.
	/// </summary>
	/// <returns>The level ranking.</returns>
	/// <param name="network">Network.</param>
	/// <param name="levelId">Level identifier.</param>
	public virtual List<MLPSocialPlayer> GetLevelRanking(MLPSocialNetwork network, int levelId)
	{
		List<MLPSocialPlayer> ranking = GetLevelFriends(network, levelId);
		if(ranking != null)
		{
			// add player to the ranking ( the current player is not stored in the friends list )
			if(Player != null && Player.GetLevelScore(levelId) > 0)
			{
				ranking.Add(Player);
			}

			// gets the comparer to sort the friends
			MLPSocialNetworkController controller = SocialNetworks.ContainsKey(network) ? SocialNetworks[network] : null;
			// Network-specific comparer first, else a default level comparer for this level, which
			// puts the highest level score first.
			MLPSocialPlayerLevelScoreComparer comparer = controller != null ? controller.GetLevelRankingScoreComparer(levelId) : null;
			if(comparer == null)
			{
				comparer = new MLPSocialPlayerLevelScoreComparer(levelId);
			}
			ranking.Sort(comparer);
		}
		return ranking;
	}

	/// <summary>
	/// Gets the infinite ranking.
	/// </summary>
	/// <returns>The infinite ranking.</returns>
	/// <param name="network">Network.</param>
	public virtual List<MLPSocialPlayer> GetInfiniteRanking(MLPSocialNetwork network)
	{
		// A new list is built here, so unlike the other rankings the cached friends list is not
		// reordered; the player goes first only with an infinite score above zero.
		List<MLPSocialPlayer> ranking = new List<MLPSocialPlayer>();
		if(Player != null && Player.GetInfiniteScore() > 0)
		{
			ranking.Add(Player);
		}

		// Sorting happens only when friends exist; with no friends the result holds at most the
		// player, unsorted.
		List<MLPSocialPlayer> friends = GetFriends(network);
		if(friends != null)
		{
			ranking.AddRange(friends);

			// gets the comparer to sort the friends
			MLPSocialNetworkController controller = SocialNetworks.ContainsKey(network) ? SocialNetworks[network] : null;
			MLPSocialPlayerInfiniteScoreComparer comparer = controller != null ? controller.GetInfiniteRankingScoreComparer() : null;
			if(comparer == null)
			{
				comparer =  new MLPSocialPlayerInfiniteScoreComparer();
			}
			ranking.Sort(comparer);
		}
		return ranking;
	}

	/// <summary>
	/// Gets the level ranking position.
	/// </summary>
	/// <returns>The level ranking position.</returns>
	/// <param name="network">Network.</param>
	/// <param name="player">Player.</param>
	/// <param name="levelId">Level identifier.</param>
	public virtual int GetLevelRankingPosition(MLPSocialNetwork network, MLPSocialPlayer player, int levelId)
	{
		// Returns the zero-based index in the sorted level ranking, or -1 when the ranking is
		// empty or the player is absent; for example, the best score in a ranking of three gives
		// 0.
		int position = -1;
		List<MLPSocialPlayer> ranking = GetLevelRanking(network, levelId);
		if(ranking != null && ranking.Count > 0 && player != null)
		{
			for(int i = 0, l = ranking.Count; i < l; i++)
			{
				MLPSocialPlayer rankingPlayer = ranking[i];
				if(rankingPlayer.Id.Equals(player.Id))
				{
					position = i;
					break;
				}
			}
		}
		return position;
	}

	/// <summary>
	/// Stores local player info in field data
	/// </summary>
	/// <param name="player">Player.</param>
	public virtual void SavePlayer(MLPPlayerData player)
	{
		if(player != null && SocialNetworks != null)
		{
			// Saves to every registered network; SavePlayerByNetwork skips any network that is
			// disabled.
			foreach(MLPSocialNetwork network in SocialNetworks.Keys)
			{
				SavePlayerByNetwork(network, player);
			}		
		}
	}

	public virtual void SavePlayerByNetwork(MLPSocialNetwork network, MLPPlayerData player)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null && player != null)
		{
			controller.SavePlayer(player);
		}
	}

	public virtual void SyncPlayer(MLPSocialNetwork network)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null)
		{
			controller.SyncPlayer();
		}
	}

	/// <summary>
	/// Returns the requests(lives requests) by specified socialNetwork controller.
	/// </summary>
	/// <returns>The requests.</returns>
	public virtual List<MLPSocialRequest> GetRequests(MLPSocialNetwork network)
	{
		// Null is returned when neither this network nor the fake network has an enabled
		// controller.
		List<MLPSocialRequest> requests = null;
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null)
		{
			requests = controller.GetRequests();
		}
		// override with fakeNeworkController
		else if (GetSocialNetworkController(MLPSocialNetwork.FakeNetwork) != null)
		{
			requests = GetSocialNetworkController(MLPSocialNetwork.FakeNetwork).GetRequests();
		}
		return requests;
	}

	public virtual List<MLPSocialRequest> GetRequestsByType(MLPSocialNetwork network, MLPSocialRequestType type)
	{
		List<MLPSocialRequest> requestsByType = null;
		List<MLPSocialRequest> requests = GetRequests(network);
		// An empty or null request list gives null, not an empty list; a non-empty list with no
		// matching type gives an empty list.
		if(requests != null && requests.Count > 0)
		{
			requestsByType = new List<MLPSocialRequest>();
			foreach(MLPSocialRequest request in requests)
			{
				if(request != null && request.Type == type)
				{
					requestsByType.Add(request);
				}
			}
		}
		return requestsByType;
	}

	public void SendRequest(MLPSocialNetwork network, MLPSocialRequest request)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null && request != null)
		{
			controller.SendRequest(request);
		}
	}

	public void SendRequests(MLPSocialNetwork network, List<MLPSocialRequest> requests)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if( controller != null && requests != null)
		{
			controller.SendRequests(requests);
		}
	}

	public void AskForLives(MLPSocialNetwork network, List<string> friendIds)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		// Nothing is sent and no event is logged for a null or empty friend list.
		if(controller != null && friendIds != null && friendIds.Count > 0)
		{
			controller.AskForLives(friendIds);
			MLPAnalyticsManager.SocialTracker.FacebookEventLocalytics("Ask_lives");
		}
	}

	public void AcceptRequest(MLPSocialNetwork network, MLPSocialRequest request)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		// Unlike SendRequest, the request is passed on without a null check, so the controller
		// gets whatever the caller gives.
		if(controller != null)
		{
			controller.AcceptRequest(request);
			MLPAnalyticsManager.SocialTracker.FacebookEventLocalytics("Accept_live");
		}
	}

	public void AcceptRequests(MLPSocialNetwork network, List<MLPSocialRequest> requests)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null)
		{
			controller.AcceptRequests(requests);
			MLPAnalyticsManager.SocialTracker.FacebookEventLocalytics("Accept_lives");
		}
	}

	public void InviteFriends(MLPSocialNetwork network)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null)
		{
			// This overload has no friend list; the controller decides whom to invite, and the
			// analytics name differs from the list overload.
			controller.InviteFriends();
			MLPAnalyticsManager.SocialTracker.FacebookEventLocalytics("Invite_Friends");
		}
	}

	public void InviteFriends(MLPSocialNetwork network, List<string> friendIds)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null)
		{
			controller.InviteFriends(friendIds);
			MLPAnalyticsManager.SocialTracker.FacebookEventLocalytics("Invite_Friend");
		}
	}

	public void Share(MLPSocialNetwork network, string message)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null)
		{
			controller.Share(message);
			MLPAnalyticsManager.SocialTracker.FacebookEventLocalytics("Share");
		}
	}

	public void ShareFriendBeaten(MLPSocialNetwork network, string friendId, int levelId)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null)
		{
			controller.ShareFriendBeaten(friendId, levelId);
			MLPAnalyticsManager.SocialTracker.FacebookEventLocalytics("Share_beaten");
		}
	}

	public void ShareFriendPassed(MLPSocialNetwork network, string friendId, int levelId)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null)
		{
			controller.ShareFriendPassed(friendId, levelId);
			MLPAnalyticsManager.SocialTracker.FacebookEventLocalytics("Share_Passed");
		}
	}

	public void ShareLevelCompleted(MLPSocialNetwork network, int levelId, int stars)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null)
		{
			controller.ShareLevelCompleted(levelId, stars);
			MLPAnalyticsManager.SocialTracker.FacebookEventLocalytics("Share_levelComplete");
		}
	}

	public void ShareItemUnlocked(MLPSocialNetwork network, string itemUnlocked, int levelId)
	{
		MLPSocialNetworkController controller = GetSocialNetworkController(network);
		if(controller != null)
		{
			controller.ShareItemUnlocked(itemUnlocked, levelId);
			// This is the only share that logs the item and level with its analytics event.
			MLPAnalyticsManager.SocialTracker.FacebookEventUnlockLocalytics("Share_ItemUnlocked", itemUnlocked, levelId);
		}
	}



	#region Protected
	
	/// <summary>
	/// Creates and initializes the social network controllers
	/// </summary>
	protected virtual void LoadSocialNetworks()
	{
		// The request manager component is reused if the object already has one, so calling this
		// again does not add a second component.
		MLPFacebookRequestManager requestManager = GetComponent<MLPFacebookRequestManager>();
		if(requestManager == null)
		{
			requestManager = gameObject.AddComponent<MLPFacebookRequestManager>();
		}

		// A new dictionary each call, so calling this again drops the previous controllers.
		SocialNetworks = new Dictionary<MLPSocialNetwork, MLPSocialNetworkController>();
		SocialNetworks.Add(MLPSocialNetwork.FakeNetwork, new MLPFakeNetworkController());
		SocialNetworks.Add(MLPSocialNetwork.Facebook, new MLPFacebookNetworkController(requestManager));
		// Google Play is registered only when the age gate reports an adult, so for other users
		// its calls find no controller and do nothing.
		if ( Singleton<MLPAgeGateManager>.Instance.GetIsAdult() ) 
		{ 
			SocialNetworks.Add(MLPSocialNetwork.GooglePlay, new MLPGooglePlayNetworkController());
		}

		if(SocialNetworks != null)
		{
			// Every controller, including the fake one, is initialized right after it is
			// registered and before any player lookup.
			foreach(MLPSocialNetwork networkKey in SocialNetworks.Keys)
			{
				MLPSocialNetworkController network = SocialNetworks[networkKey];
				network.Init();
			}
		}
	}

	public virtual void LoadFriends()
	{
		// All three caches are rebuilt from scratch, discarding earlier lists and any null entries
		// left by Logout.
		Friends = new Dictionary<string, MLPSocialPlayer>();
		FriendsBySocialNetwork = new Dictionary<MLPSocialNetwork, List<MLPSocialPlayer>>();
		InvitableFriendsBySocialNetwork = new Dictionary<MLPSocialNetwork, List<MLPSocialPlayer>>();
		if(SocialNetworks != null)
		{
			foreach(MLPSocialNetwork key in SocialNetworks.Keys)
			{
				MLPSocialNetworkController network = SocialNetworks[key];
				List<MLPSocialPlayer> friends = network.GetFriends();
				if(friends != null)
				{
					foreach(MLPSocialPlayer friend in friends)
					{
						if(friend != null)
						{
							if(Friends.ContainsKey(friend.Id))
							{
								Friends[friend.Id] = friend;
							}
							else
							{
								Friends.Add(friend.Id, friend);
							}
						}
					}
					// Stored under the controller's own SocialNetworkType, not the dictionary key
					// it was registered under.
					if(FriendsBySocialNetwork.ContainsKey(network.SocialNetworkType))
					{
						FriendsBySocialNetwork[network.SocialNetworkType] = friends;
					}
					else
					{
						FriendsBySocialNetwork.Add(network.SocialNetworkType, friends);
					}
				}
				
				// Invitable friends are fetched even when the friends list was null.
				List<MLPSocialPlayer> invitableFriends = network.GetInvitableFriends();
				if(invitableFriends != null)
				{
					if(InvitableFriendsBySocialNetwork.ContainsKey(network.SocialNetworkType))
					{
						InvitableFriendsBySocialNetwork[network.SocialNetworkType] = invitableFriends;
					}
					else
					{
						InvitableFriendsBySocialNetwork.Add(network.SocialNetworkType, invitableFriends);
					}
				}
			}

			// fake friends
			string playerIdName = SmartLocalization.LanguageManager.Instance.GetTextValue("UI_BEAT_FRIEND_YOU");
			// Runs only when the player has no avatar and its Id equals the localized text for
			// this key; it then gives the player a random avatar Id and name and saves the data.
			if (UserAvatarSet != null && Player.Avatar == null && !string.IsNullOrEmpty(playerIdName) && Player.Id.Equals(playerIdName))
			{
				MLPPlayerData playerData = Singleton<MLPPlayerManager>.Instance.PlayerData;
				// Random.Range with ints excludes the upper bound, so with 4 avatars the index is
				// 0 to 3; the same index is used for userIds and avatarsData, so the two must line
				// up.
				int indexAvatar = UnityEngine.Random.Range(0, UserAvatarSet.avatarsData.Length);
				List<string> userIds = UserAvatarSet.GetIds();
				if(userIds != null)
				{
					Player.Id = userIds[indexAvatar];
				}

				Player.PlayerData = playerData;
				Player.PlayerData.Name = UserAvatarSet.avatarsData[indexAvatar].Id;
				// Saves the changed player data straight away.
				Singleton<MLPPlayerManager>.Instance.SaveData(true);
			}	
		}
	}

	/// <summary>
	/// Refreshs the player data with the list of networks
	/// </summary>
	protected virtual void LoadNetworkPlayers()
	{
		if(SocialNetworks != null)
		{
			// GetPlayer runs on every controller, but only the first non-null result in the
			// dictionary's enumeration order becomes Player, and only when Player was null before.
			foreach(MLPSocialNetwork key in SocialNetworks.Keys)
			{
				MLPSocialNetworkController network = SocialNetworks[key];
				MLPSocialPlayer networkPlayer = network.GetPlayer();
				if(Player == null)
				{
					Player = networkPlayer;
				}		
			}
		}
	}

	protected virtual void LoadLocalPlayer()
	{
		MLPPlayerData player = Singleton<MLPPlayerManager>.Instance.PlayerData;
		// A new local player gets a random avatar Id when the avatar set is loaded; an existing
		// Player keeps its Id.
		if(Player == null)
		{
			Player = new MLPSocialPlayer();
			if (UserAvatarSet != null)
			{
				int indexAvatar = UnityEngine.Random.Range(0, UserAvatarSet.avatarsData.Length);
				List<string> userIds = UserAvatarSet.GetIds();
				if(userIds != null)
				{
					Player.Id = userIds[indexAvatar];
				}
			}
		}
		// Saved player data is attached to Player whether or not it was just created, and the
		// saved name fills both Name and FirstName.
		Player.PlayerData = player;
		Player.Name = player.Name;
		Player.FirstName = player.Name;
		
		// Friend caches are built after the local player exists, since LoadFriends reads Player in
		// the fake-friend step.
		LoadFriends();
	}
	/// <summary>
	/// Loads the remote data.
	/// </summary>
	/// <param name="jsonData">Json data.</param>
	protected virtual void LoadRemoteData(SimpleJSON.JSONNode jsonData)
	{
	}

	/// <summary>
	/// Determines if is valid network the specified network.
	/// </summary>
	/// <returns><c>true</c> if is valid network the specified network; otherwise, <c>false</c>.</returns>
	/// <param name="network">Network.</param>
	protected virtual bool IsValidNetwork(MLPSocialNetwork network)
	{
		// A network is valid only when it is registered and its controller reports IsEnabled;
		// every public action depends on this, so a disabled network makes them do nothing.
		return (SocialNetworks != null && SocialNetworks.ContainsKey(network) && SocialNetworks[network].IsEnabled);
	}

	protected virtual MLPSocialNetworkController GetSocialNetworkController(MLPSocialNetwork network)
	{
		MLPSocialNetworkController networkController = null;
		if(IsValidNetwork(network))
		{
			networkController = SocialNetworks[network];
		}
		return networkController;
	}

	/// <summary>
	/// Gets the friends for a given social network
	/// </summary>
	/// <returns>The friends by social network.</returns>
	/// <param name="network">Network.</param>
	protected virtual List<MLPSocialPlayer> GetFriendsBySocialNetwork(MLPSocialNetwork network)
	{
		List<MLPSocialPlayer> friendsBySocialNetwork = null;
		// The cache is created on first use, so lookups before LoadFriends return null instead of
		// failing.
		if(FriendsBySocialNetwork == null)
		{
			FriendsBySocialNetwork = new Dictionary<MLPSocialNetwork, List<MLPSocialPlayer>>();
		}
		if(FriendsBySocialNetwork != null && FriendsBySocialNetwork.ContainsKey(network))
		{
			friendsBySocialNetwork = FriendsBySocialNetwork[network];
		}
		// Default user
		if(friendsBySocialNetwork == null && !IsLoggedIn(network) && FriendsBySocialNetwork != null && FriendsBySocialNetwork.ContainsKey(MLPSocialNetwork.FakeNetwork))
		{
			friendsBySocialNetwork = FriendsBySocialNetwork[MLPSocialNetwork.FakeNetwork];
		}
		return friendsBySocialNetwork;
	}

	/// <summary>
	/// Gets the invitable friends for a gicen social network
	/// </summary>
	/// <returns>The friends by social network.</returns>
	/// <param name="network">Network.</param>
	protected virtual List<MLPSocialPlayer> GetInvitableFriendsBySocialNetwork(MLPSocialNetwork network)
	{
		List<MLPSocialPlayer> friendsBySocialNetwork = null;
		// Same lazy creation and fake-network fallback as GetFriendsBySocialNetwork, for the
		// invitable cache.
		if(InvitableFriendsBySocialNetwork == null)
		{
			InvitableFriendsBySocialNetwork = new Dictionary<MLPSocialNetwork, List<MLPSocialPlayer>>();
		}
		if(InvitableFriendsBySocialNetwork != null && InvitableFriendsBySocialNetwork.ContainsKey(network))
		{
			friendsBySocialNetwork = InvitableFriendsBySocialNetwork[network];
		}
		// Default user
		if(friendsBySocialNetwork == null && !IsLoggedIn(network) && InvitableFriendsBySocialNetwork != null && InvitableFriendsBySocialNetwork.ContainsKey(MLPSocialNetwork.FakeNetwork))
		{
			friendsBySocialNetwork = InvitableFriendsBySocialNetwork[MLPSocialNetwork.FakeNetwork];
		}
		return friendsBySocialNetwork;
	}
	#endregion

	#region Raise events
	public void RaiseOnNetworkInitialized(MLPSocialNetwork network)
	{
		if(OnNetworkInitialized != null)
		{
			OnNetworkInitialized(network);
		}
	}

	public void RaiseOnLoginSuccess(MLPSocialNetwork network, MLPSocialPlayer player)
	{
		if(OnLoginSuccess != null)
		{
			OnLoginSuccess(network, player);
		}
	}

	public void RaiseOnLoginFailed(MLPSocialNetwork network, string error)
	{
		if(OnLoginFailed != null)
		{
			OnLoginFailed(network, error);
		}
	}

	public void RaiseOnLogout(MLPSocialNetwork network)
	{
		if(OnLogout != null)
		{
			OnLogout(network);
		}
	}

	public void RaiseOnFriendsRetrieved(MLPSocialNetwork network, List<MLPSocialPlayer> friends)
	{
		if(OnFriendsRetrieved != null)
		{
			OnFriendsRetrieved(network, friends);
		}
	}

	public void RaiseOnGetFriendsFailed(MLPSocialNetwork network, string error)
	{
		if(OnGetFriendsFailed != null)
		{
			OnGetFriendsFailed(network, error);
		}
	}

	public void RaiseOnPlayerSaved(MLPSocialNetwork network, MLPSocialPlayer player)
	{
		if(OnPlayerSaved != null)
		{
			OnPlayerSaved(network, player);
		}
	}

	public void RaiseOnPlayerSync(MLPSocialNetwork network, MLPSocialPlayer player)
	{
		if(OnPlayerSync != null)
		{
			OnPlayerSync(network, player);
		}
	}

	public void RaiseOnRequestsRetrieved(MLPSocialNetwork network, List<MLPSocialRequest> requests)
	{
		if(OnRequestsRetrieved != null)
		{
			OnRequestsRetrieved(network, requests);
		}
	}

	public void RaiseOnRequestSent(MLPSocialNetwork network, MLPSocialRequest request)
	{
		if(OnRequestSent != null)
		{
			OnRequestSent(network, request);
		}
	}
	
	public void RaiseOnRequestAccepted(MLPSocialNetwork network, MLPSocialRequest request)
	{
		if(OnRequestAccepted != null)
		{
			OnRequestAccepted(network, request);
		}
	}

	public void RaiseOnRequestsAccepted(MLPSocialNetwork network, List<MLPSocialRequest> requests)
	{
		if(OnRequestsAccepted != null)
		{
			OnRequestsAccepted(network, requests);
		}
	}

	public void RaiseOnPlayersInvited(MLPSocialNetwork network, List<MLPSocialPlayer> friends)
	{
		if(OnPlayersInvited != null)
		{
			OnPlayersInvited(network, friends);
		}
	}

	public void RaiseOnShare(MLPSocialNetwork network, string message)
	{
		if(OnShare != null)
		{
			OnShare(network, message);
		}
	}

	/// <summary>
	/// Declared beside its Raise method; like the others it is static and checked for null before
	/// invoking.
	/// </summary>
	public static Action<MLPSocialPlayer> OnAvatarUpdated;
	public void RaiseOnAvatarUpdated(MLPSocialPlayer player)
	{
		if(OnAvatarUpdated != null)
		{
			OnAvatarUpdated(player);
		}
	}
	#endregion



	#region Comparers
	/// <summary>
	/// Orders players by the sum of all their scores, highest first; null players, then players
	/// with no score table, sort before the rest.
	/// </summary>
	public class MLPSocialPlayerScoreComparer : IComparer<MLPSocialPlayer>
	{
		public MLPSocialPlayerScoreComparer ()
		{
		}

		public int Compare (MLPSocialPlayer x, MLPSocialPlayer y)
		{
			int result = 0;
			// Returns 1 when only x is non-null, so with an ascending sort a null player or a
			// player without scores is placed first.
			if(x != null && y != null)
			{
				Dictionary<int, float> xScores = x.Scores();
				Dictionary<int, float> yScores = y.Scores();
				if(xScores != null && yScores != null)
				{
					result = CompareScores(x, y);
				}
				else if(xScores != null)
				{
					result = 1;
				}
				else if(yScores != null)
				{
					result = -1;
				}
			}
			else if(x != null)
			{
				result = 1;
			}
			else if(y != null)
			{
				result = -1;
			}

			return result;
		}


		/// <summary>
		/// Assumes both score tables are non-null, which Compare checks before calling; overriding
		/// this changes only how two scored players compare.
		/// </summary>
		public virtual int CompareScores(MLPSocialPlayer x, MLPSocialPlayer y)
		{
			int result = 0;
			
			Dictionary<int, float> xScores = x.Scores();
			Dictionary<int, float> yScores = y.Scores();
			float xScore = 0;
			float yScore = 0;
			foreach(int key in xScores.Keys)
			{
				float score = xScores[key];
				xScore += score;
			}
			foreach(int key in yScores.Keys)
			{
				float score = yScores[key];
				yScore += score;
			}
			// Comparing y against x gives descending order: totals 30 for x and 50 for y return 1,
			// so y comes first.
			result = yScore.CompareTo(xScore);
			return result;
		}
	}

	/// <summary>
	/// Reuses the null and missing-score handling of the base Compare and overrides only the score
	/// comparison with one level's score.
	/// </summary>
	public class MLPSocialPlayerLevelScoreComparer : MLPSocialPlayerScoreComparer
	{
		
		int LevelId = -1;
		
		public MLPSocialPlayerLevelScoreComparer (int levelId)
		{
			LevelId = levelId;
		}

		public override int CompareScores(MLPSocialPlayer x, MLPSocialPlayer y)
		{
			int result = 0;
			// A negative level Id makes every scored pair compare as equal, so Sort gives no
			// particular order.
			if(LevelId >= 0)
			{
				float xLevelScore = x.GetLevelScore(LevelId);
				// Descending by level score: x at 200 and y at 150 return -1, so x comes first.
				result = y.GetLevelScore(LevelId).CompareTo(xLevelScore);
			}
			
			return result;
		}
	}
	
	public class MLPSocialPlayerInfiniteScoreComparer : IComparer<MLPSocialPlayer>
	{
		public MLPSocialPlayerInfiniteScoreComparer ()
		{
		}
		
		/// <summary>
		/// Highest infinite score first; if either player is null the pair counts as equal, unlike
		/// the other comparer, which puts nulls first.
		/// </summary>
		public int Compare (MLPSocialPlayer x, MLPSocialPlayer y)
		{
			int result = 0;
			if(x != null && y != null)
			{
				result = y.GetInfiniteScore().CompareTo(x.GetInfiniteScore());
			}
			return result;
		}
	}
	#endregion
}
