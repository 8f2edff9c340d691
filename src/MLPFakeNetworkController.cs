/*
 * Simulates a social network locally, with no remote service behind it. Login caches a single
 * local player whose data comes from the player manager. GetFriends builds a fresh set of
 * generated friends on every call, named from the avatar set and given random levels. SavePlayer
 * writes progress to PlayerPrefs and a file, then reloads it into the cached player. Requests are
 * two canned life gifts, and every send, accept, invite and share call only logs.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class MLPFakeNetworkController : MLPSocialNetworkController {
	/// <summary>
	/// Number of generated friends per GetFriends call; it is also the upper bound on how many
	/// avatar ids get used as names.
	/// </summary>
	protected const int MAX_FAKE_FRIENDS = 32;
	public const string YOU_KEY = "UI_BEAT_FRIEND_YOU";
	/// <summary>
	/// Lower and upper bounds for the random friend levels. MaxLevel stays 0 until Init copies the
	/// level count, so Init should run before GetFriends.
	/// </summary>
	protected int MinLevel = 1;
	protected int MaxLevel;
	/// <summary>
	/// Read once at construction; when false, GetFriends returns an empty list rather than
	/// generated friends.
	/// </summary>
	private bool FakeFriendsAvailable = MLPSocialManager.FAKE_FRIENDS_AVAILABLE;

	#region Constructors
	public MLPFakeNetworkController() {
		SocialNetworkType = MLPSocialNetwork.FakeNetwork;
        IsEnabled = true;
	}

	/// <summary>
	/// Whatever type the subclass passes to the base, the type is then overwritten with
	/// FakeNetwork. Unlike the public constructor, this one leaves IsEnabled untouched.
	/// </summary>
	protected MLPFakeNetworkController (MLPSocialNetwork type ) : base( type ) {
		SocialNetworkType = MLPSocialNetwork.FakeNetwork;
	}

	#endregion

	#region Public Overrides

	public override void Init () {
        MinLevel = 1;
        MaxLevel = MLPLevelManager.Instance.TotalLevels;
	}

	/// <summary>
	/// The first call creates the player, and later calls return the cached one until Logout clears
	/// it. Its Id is the localized text for YOU_KEY, and its PlayerData is the manager's current
	/// instance.
	/// </summary>
	public override MLPSocialPlayer Login () {
        MLPSocialPlayer player = null;
        if ( Player == null ) {

            player = new MLPSocialPlayer();
            player.Id = LanguageManager.Instance.GetTextValue( YOU_KEY );

            player.PlayerData = MLPPlayerManager.Instance.PlayerData;

        }
        else {
            player = Player;
        }

        Player = player;

		return player;
	}

	public override void Logout () {
        Player = null;
  	}

    /// <summary>
    /// Reports logged in even when Login has not run or Logout has cleared Player.
    /// </summary>
    public override bool IsLoggedIn () {
        
		bool isLogged = false;
        isLogged = true;

        return isLogged;
 	}

	/// <summary>
	/// Goes through Login, so the first call creates and caches the player.
	/// </summary>
	public override MLPSocialPlayer GetPlayer () {

        MLPSocialPlayer player = null;
        player = Login();

        return player;
	}

	/// <summary>
	/// Every call generates new, independent friend objects. The Random.Range integer overload
	/// excludes the maximum, so levels run from MinLevel to MaxLevel - 1.
	/// </summary>
	public override List<MLPSocialPlayer> GetFriends () {

        List<MLPSocialPlayer> friends = null;

        if ( IsLoggedIn() ) {

            friends = new List<MLPSocialPlayer>();

            if ( FakeFriendsAvailable ) {
                
                MLPFakeFriendsAvatarImageSet assetSet = MLPSocialManager.Instance.AvatarsSet;
                List<string> availableIDs = null;
                if ( assetSet != null ) {
                    availableIDs = assetSet.GetIds();
                }

                for ( int i = 0; i < MAX_FAKE_FRIENDS; i++ ) {

                    int randomLevel = Random.Range( MinLevel, MaxLevel );

                    string friendName = "Friend " + i;
                    // Avatar ids name friends in order, and any friend past the id count keeps its
                    // generated name. For example, with 20 ids, friends 20 to 31 are named "Friend
                    // 20" to "Friend 31".
                    if ( availableIDs != null && i < availableIDs.Count ) {
                        friendName = availableIDs[i];
                    }

                    MLPFakeSocialPlayer friend = new MLPFakeSocialPlayer( friendName, randomLevel );

                    friends.Add( friend );
                }
            }
        }

        return friends;
	}

	public override List<MLPSocialPlayer> GetInvitableFriends () {

        return GetFriends();
    }

	/// <summary>
	/// Searches the base Friends collection by Id rather than calling GetFriends. It returns null
	/// for a null id, an empty or missing collection, or no match.
	/// </summary>
	public override MLPSocialPlayer GetFriend ( string friendId ) {

        MLPSocialPlayer friendFound = null;

        if ( friendId != null && Friends != null && Friends.Count > 0 ) {
            foreach ( MLPSocialPlayer friend in Friends ) {
                if ( friend != null && friend.Id.Equals( friendId ) ) {
                    friendFound = friend;
                    break;
                }
            }
        }

        return friendFound;
	}
	
	/// <summary>
	/// Writes JSON to PlayerPrefs and the progress text through FileManager before reloading. The
	/// reload and refresh run even when the argument is null.
	/// </summary>
	public override void SavePlayer ( MLPPlayerData player ) {
        Debug.Log( "[MLPFakeNetworkController] Save Player: " + player );
        if ( player != null ) {

            string playerDataText = player.ToJson( false );
            string playerDataTextForOld = player.GetProgress();

            Debug.Log( "Player Data JSON: " + playerDataText);

            PlayerPrefs.SetString( "MLPPLAYER_DATA_PREF", playerDataText );
            PlayerPrefs.Save();
            FileManager.SaveData( playerDataTextForOld );
        }

        // Once the manager has reloaded, the cached player is pointed at the manager's new
        // PlayerData so the two stay the same object.
        MLPPlayerManager.Instance.LoadData();
        if ( Player != null ) {
            Player.PlayerData = MLPPlayerManager.Instance.PlayerData;
        }
	}
	
	public override void SyncPlayer () {
		Debug.Log( "[MLPFakeNetworkController] Sync Player" );
	}

	/// <summary>
	/// Needs at least two friends because it uses indices 0 and 1. The second request's time is two
	/// minutes after the first, as Windows file-time ticks. The friends come from a fresh
	/// GetFriends call, so they are not the same objects as earlier results.
	/// </summary>
	public override List<MLPSocialRequest> GetRequests () {
        
        List<MLPSocialPlayer> friends = GetFriends();

        List<MLPSocialRequest> requests = new List<MLPSocialRequest>();

        if ( friends != null && friends.Count > 1 ) {
            requests.Add( new MLPSocialRequest( "1", friends[0], MLPSocialRequestType.LifeReceived, "1", System.DateTime.Now.ToFileTime() ) );
            requests.Add( new MLPSocialRequest( "2", friends[1], MLPSocialRequestType.LifeReceived, "1", System.DateTime.Now.AddMinutes( 2 ).ToFileTime() ) );
        }

        Debug.Log( "[MLPFakeNetworkController] Get Requests" );

        return requests;
	}

	/// <summary>
	/// From here on, each network action only logs its arguments; nothing is sent or stored.
	/// </summary>
	public override void SendRequest ( MLPSocialRequest request ) {
		Debug.Log( "[MLPFakeNetworkController] Send Request: " + request );
	}

	public override void SendRequests ( List<MLPSocialRequest> requests ) {
		Debug.Log( "[MLPFakeNetworkController] Send Requests: " + requests  );
	}

	public override void AskForLives(List<string> friendIds) {
		Debug.Log( "[MLPFakeNetworkController] Ask for lives" );
	}

	public override void AcceptRequest ( MLPSocialRequest request ) {
		Debug.Log( "[MLPFakeNetworkController] Accept Request: " + request );
	}

	public override void AcceptRequests ( List<MLPSocialRequest> requests ) {
		Debug.Log( "[MLPFakeNetworkController] Accept Requests: " + requests );
	}

	public override void InviteFriends () {
		Debug.Log( "[MLPFakeNetworkController] Invite Friends" );
	}

    public override void InviteFriends( List<string> friendsIds ) {
        Debug.Log( "[MLPFakeNetworkController] Invite Friend List " + friendsIds );
    }

	public override void Share ( string message ) {
		Debug.Log( "[MLPFakeNetworkController] Share Message: "  + message );
	}

	public override void ShareFriendBeaten ( string friendId, int levelId ) {
		Debug.Log( "[MLPFakeNetworkController] Share Friend Beaten: " + friendId + " -- " + levelId );
	}

	public override void ShareFriendPassed ( string friendId, int levelId ) {
		Debug.Log( "[MLPFakeNetworkController] Share Friend Passed: " + friendId + " -- " + levelId );
	}

	public override void ShareLevelCompleted ( int levelId, int stars ) {
		Debug.Log( "[MLPFakeNetworkController] Share Level Completed: " + levelId + " -- " + stars );
	}

	public override void ShareItemUnlocked ( string itemUnlocked, int levelId ) {
		Debug.Log( "[MLPFakeNetworkController] Share Item Unlocked: " + itemUnlocked  +" -- " + levelId );
	}

	#endregion
}
