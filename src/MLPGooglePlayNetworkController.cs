/*
 * Google Play network controller in which no step contacts the service. Login always returns null,
 * IsLoggedIn is always false, GetPlayer therefore falls through to Login and yields null, and
 * GetFriends and GetInvitableFriends return null.
 */
using System.Collections.Generic;
using UnityEngine;

public class MLPGooglePlayNetworkController : MLPSocialNetworkController {

	#region Constructors

	public MLPGooglePlayNetworkController() {
		SocialNetworkType = MLPSocialNetwork.GooglePlay;
	}

	
	protected MLPGooglePlayNetworkController (MLPSocialNetwork type ) : base( type ) {
		SocialNetworkType = MLPSocialNetwork.GooglePlay;
	}

	#endregion

	#region Public Overrides

	public override void Init () {
    }

	/// <summary>
	/// Clears any cached Player as a side effect of assigning the null result.
	/// </summary>
	public override MLPSocialPlayer Login () {
        MLPSocialPlayer player = null;
        Player = player;
		return player;
	}

	public override void Logout () {
        Player = null;
  	}

	public override bool IsLoggedIn () {

		bool isLogged = false;

		return isLogged;
 	}

	public override MLPSocialPlayer GetPlayer () {

		MLPSocialPlayer player = null;

        if (!IsLoggedIn()) {
            player = Login();
        }
        else {
            player = Player;
        }

        return player;
	}

	/// <summary>
	/// Because IsLoggedIn is false, this returns null, not an empty list.
	/// </summary>
	public override List<MLPSocialPlayer> GetFriends () {

		List<MLPSocialPlayer> friends = null;

		if ( IsLoggedIn()  ) {

            friends = new List<MLPSocialPlayer>();
        }

        return friends;
	}

	public override List<MLPSocialPlayer> GetInvitableFriends () {

		return GetFriends();
    }

	#endregion
}
