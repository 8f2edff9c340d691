/*
 * Drives a social-login pop-up. ConnectToFacebook checks reachability, then either reports success
 * at once for a user who is already logged in, or starts a login and shows an animated loading
 * overlay. Login results arrive through static MLPSocialManager events, which are subscribed in
 * OnEnable and removed in OnDisable. A failed login goes to Failed, and success is signalled only
 * when the friends list arrives. Success and Failed both hide the overlay, clear loadingShowed,
 * close this pop-up and then replace the close callback so that the matching result pop-up opens.
 */
using UnityEngine;
using SmartLocalization;

public class MLPUIConnectFacebook : MLPUIManager
{
	/// <summary>
	/// Coins granted once, on the first successful connection recorded in PlayerPrefs.
	/// </summary>
	protected const int MONEY_TO_ADD = 10;

	public	GameObject		LoadingScreen;

	public	bool			succesLogin;

	/// <summary>
	/// True only while the loading overlay is visible; ClosePopUp and ConnectToFacebook do nothing
	/// while it is set.
	/// </summary>
	protected	bool		loadingShowed = false;

	protected	MLPSocialPlayer		player;

	protected override void OnEnable ()
	{
		base.OnEnable ();

		Init();

		if (LoadingScreen != null) {
			LoadingScreen.gameObject.SetActive (false);
			LoadingScreen.GetComponent<Animator>().enabled = false;
		}

		loadingShowed = false;

		// These are static events, so the handlers must be removed in OnDisable or a disabled
		// pop-up would keep receiving login results.
		MLPSocialManager.OnLoginSuccess += HandleOnLoginSuccess;
		MLPSocialManager.OnLoginFailed 	+= HandleOnLoginFailed;
		MLPSocialManager.OnFriendsRetrieved	+= HandleOnFriendsRetrieved;
	}
	
	protected override void OnDisable ()
	{
		base.OnDisable ();
		
		MLPSocialManager.OnLoginSuccess -= HandleOnLoginSuccess;
		MLPSocialManager.OnLoginFailed 	-= HandleOnLoginFailed;
		MLPSocialManager.OnFriendsRetrieved	-= HandleOnFriendsRetrieved;
	}

	public override void ClosePopUp ()
	{
		// While a login is pending the pop-up cannot be closed, so it cannot be left with the
		// overlay showing.
		if (!loadingShowed) {
			base.ClosePopUp ();
			
			AnimationFinishedCallback = (uimanager)=>
			{
				Dismiss();
			};
		}
	}
	
	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.ConnectFacebook;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.ConnectFacebookLandscape;
	}

	public void ConnectButton()
	{
		ConnectToFacebook();
	}

	public void Success()
	{
		if (LoadingScreen != null) {
			LoadingScreen.gameObject.SetActive (false);
			LoadingScreen.GetComponent<Animator>().enabled = false;
		}

		// Cleared before ClosePopUp, which would otherwise return without closing because the
		// overlay was showing.
		loadingShowed = false;
		
		ClosePopUp();
		
		// Assigned after ClosePopUp so that it replaces the Dismiss callback ClosePopUp has just
		// set.
		AnimationFinishedCallback = (uimanager)=>
		{
			ShowSuccesPopUp();
		};
	}

	public void Failed()
	{
		if (LoadingScreen != null) {
			LoadingScreen.gameObject.SetActive (false);
			LoadingScreen.GetComponent<Animator>().enabled = false;
		}

		loadingShowed = false;

		ClosePopUp();
		
		AnimationFinishedCallback = (uimanager)=>
		{
			ShowFailedPopUp();
		};
	}

	public void ConnectToFacebook()
	{
		if (!loadingShowed) {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				Failed ();
				return;
			}

			if (!MLPSocialManager.Instance.IsLoggedIn (MLPSocialNetwork.Facebook)) {

				// The autologin preference is set to 1 before the attempt and put back to 0 in
				// HandleOnLoginFailed.
				PlayerPrefs.SetInt("pref_autologin", 1);

				MLPSocialManager.Instance.Login (MLPSocialNetwork.Facebook);

				// loadingShowed is set only when an overlay exists to show.
				if (LoadingScreen != null)
				{
					LoadingScreen.gameObject.SetActive(true);
					LoadingScreen.GetComponent<Animator>().enabled = true;

					loadingShowed = true;
				}
			} else {
				Success ();
			}
		}
	}

	protected void ShowFailedPopUp () 
	{
		ShowPopUp (MLPPopUpType.ConnectFacebookFailed,
		           MLPPopUpType.ConnectFacebookFailedLandscape,
		           true,
		           false);
	}

	protected void ShowSuccesPopUp () 
	{
		ShowPopUp (MLPPopUpType.ConnectFacebookSuccess,
		           MLPPopUpType.ConnectFacebookSuccessLandscape,
		           true,
		           false);
	}

	protected void AddCoins()
	{
		MLPPlayerManager.Instance.AddMoney (MONEY_TO_ADD, false);
	}

	
	#region iMLPSocialObserver
	
	protected void HandleOnLoginSuccess (MLPSocialNetwork network, MLPSocialPlayer player) 
	{
		this.player = player;
		
		// A missing key reads as -1, so the reward is given on the first login and blocked once
		// the key is stored as 1.
		if (PlayerPrefs.GetInt("pref_facebook_first_connection", -1) < 1)
		{
			AddCoins();

			MLPAnalyticsManager.Instance.TrackSocial(network.ToString(), MONEY_TO_ADD.ToString());

			PlayerPrefs.SetInt("pref_facebook_first_connection",1);	
			
			MLPPlayerManager.Instance.PlayerData.FacebookFirstConnection = true;
		}

		UpdatePlayerData ();
	}

	protected void HandleOnLoginFailed (MLPSocialNetwork network, string error) 
	{
		PlayerPrefs.SetInt("pref_autologin", 0);
		Failed ();
	}

	protected void HandleOnFriendsRetrieved (MLPSocialNetwork network, System.Collections.Generic.List<MLPSocialPlayer> friends)
	{
		// Success is reported here rather than in HandleOnLoginSuccess, so the pop-up closes only
		// after friends are retrieved.
		Success ();
		MLPPlayerData gamerData = MLPSocialManager.Instance.GetPlayer (network).PlayerData;
		MLPSocialManager.Instance.SyncPlayer (network);
	}

	#endregion

	protected void UpdatePlayerData ()
	{
		MLPPlayerManager.Instance.LoadData ();
	}
}
