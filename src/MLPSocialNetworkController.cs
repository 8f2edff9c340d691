using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the controllers the MLPSocialManager keeps, one for each social network.
/// A network signs a player in and gives its friends; requests, invitations and sharing are
/// offered only by the networks that override them.
/// </summary>
public abstract class MLPSocialNetworkController
{
	public MLPSocialNetwork SocialNetworkType { get; protected set; }
	public bool IsEnabled { get; protected set; }
	public MLPSocialPlayer Player { get; protected set; }

	/// <summary>
	/// The friends the network gives now.
	/// </summary>
	protected List<MLPSocialPlayer> Friends
	{
		get
		{
			return GetFriends();
		}
	}

	#region Constructors
	protected MLPSocialNetworkController()
	{
	}

	protected MLPSocialNetworkController(MLPSocialNetwork type)
	{
		SocialNetworkType = type;
	}
	#endregion

	#region Abstract
	public abstract void Init();
	public abstract MLPSocialPlayer Login();
	public abstract void Logout();
	public abstract bool IsLoggedIn();
	public abstract MLPSocialPlayer GetPlayer();
	public abstract List<MLPSocialPlayer> GetFriends();
	public abstract List<MLPSocialPlayer> GetInvitableFriends();
	#endregion

	#region Virtual
	public virtual MLPSocialPlayer GetFriend(string friendId)
	{
		MLPSocialPlayer friendFound = null;
		List<MLPSocialPlayer> friends = Friends;
		if (friendId != null && friends != null)
		{
			foreach (MLPSocialPlayer friend in friends)
			{
				if (friend != null && friendId.Equals(friend.Id))
				{
					friendFound = friend;
					break;
				}
			}
		}
		return friendFound;
	}

	/// <summary>
	/// The comparer that sorts the main ranking (all the levels' scores).
	/// </summary>
	public virtual MLPSocialManager.MLPSocialPlayerScoreComparer GetMainRankingScoreComparer()
	{
		return new MLPSocialManager.MLPSocialPlayerScoreComparer();
	}

	/// <summary>
	/// The comparer that sorts a level's ranking.
	/// </summary>
	public virtual MLPSocialManager.MLPSocialPlayerLevelScoreComparer GetLevelRankingScoreComparer(int levelId)
	{
		return new MLPSocialManager.MLPSocialPlayerLevelScoreComparer(levelId);
	}

	/// <summary>
	/// The comparer that sorts the infinite mode's ranking.
	/// </summary>
	public virtual MLPSocialManager.MLPSocialPlayerInfiniteScoreComparer GetInfiniteRankingScoreComparer()
	{
		return new MLPSocialManager.MLPSocialPlayerInfiniteScoreComparer();
	}

	public virtual void SavePlayer(MLPPlayerData player)
	{
		LogNotAvailable("Save player");
	}

	public virtual void SyncPlayer()
	{
		LogNotAvailable("Sync player");
	}

	/// <summary>
	/// The requests the player has received on this network; null when the network has none to give.
	/// </summary>
	public virtual List<MLPSocialRequest> GetRequests()
	{
		LogNotAvailable("Get requests");
		return null;
	}

	public virtual void SendRequest(MLPSocialRequest request)
	{
		LogNotAvailable("Send request");
	}

	public virtual void SendRequests(List<MLPSocialRequest> requests)
	{
		LogNotAvailable("Send requests");
	}

	public virtual void AskForLives(List<string> friendIds)
	{
		LogNotAvailable("Ask for lives");
	}

	public virtual void AcceptRequest(MLPSocialRequest request)
	{
		LogNotAvailable("Accept request");
	}

	public virtual void AcceptRequests(List<MLPSocialRequest> requests)
	{
		LogNotAvailable("Accept requests");
	}

	public virtual void InviteFriends()
	{
		LogNotAvailable("Invite friends");
	}

	public virtual void InviteFriends(List<string> friendIds)
	{
		LogNotAvailable("Invite friend list");
	}

	public virtual void Share(string message)
	{
		LogNotAvailable("Share");
	}

	public virtual void ShareFriendBeaten(string friendId, int levelId)
	{
		LogNotAvailable("Share friend beaten");
	}

	public virtual void ShareFriendPassed(string friendId, int levelId)
	{
		LogNotAvailable("Share friend passed");
	}

	public virtual void ShareLevelCompleted(int levelId, int stars)
	{
		LogNotAvailable("Share level completed");
	}

	public virtual void ShareItemUnlocked(string itemUnlocked, int levelId)
	{
		LogNotAvailable("Share item unlocked");
	}
	#endregion

	#region Protected
	protected void LogNotAvailable(string action)
	{
		Debug.LogWarning("[MLPSocialNetworkController] " + action + " is not available on " + SocialNetworkType);
	}
	#endregion
}
