/*
 * Shows the infinite ("Discord") mode window, with two layouts chosen by whether the game config
 * reports the mode as active. In the active layout, the button accepts the challenge and a friends
 * score list is initialized. Otherwise the button only dismisses the window and the friends list
 * is hidden. Init runs on every enable and also sets the user's avatar and the invite and
 * leaderboard button controllers. Accepting the challenge closes the window, and the
 * finished-animation callback then either loads the game scene or opens the lives popup when the
 * player cannot play.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Window to show infinite mode details
/// </summary>
public class MLPDiscordModeWindow : MLPUIManager
{
    /// <summary>
    /// Localized button labels: continue for the unavailable layout, and challenge-accepted when
    /// the mode is active.
    /// </summary>
    protected const string CONTINUE_BUTTON_KEY = "UI_FACEBOOK_SUCCESS_CONTINUEBTN";
    protected const string CHALLENGE_ACEPTED_KEY = "UI_INFINITE_DISCORD_CHALLENGE_ACEPTED";

    public Image            UserAvatar;
    public Image            RealUserAvatar;
    public Text             ButtonText;
    public Button           ChallengeButton;
    /// <summary>
    /// Only the panel that matches the current mode is switched on in Init. The other panel keeps
    /// whatever active state it already has.
    /// </summary>
    public RectTransform    AvaiableContent;
    public RectTransform    NonAvaiableContent;
    public RectTransform    FriendsContainer;

    /// <summary>
    /// The scroll list of friends' scores. It is initialized with ScrollElementPrefab only in the
    /// active branch.
    /// </summary>
    public MLPUInfiniteScoresScrollController   FriendsController;
    public MLPUILevelScoresElement              ScrollElementPrefab;
    public MLPInviteButtonController            InviteButtonController;
    public MLPInviteButtonController            InviteFriendsButtonController;
    public MLPLeaderboardButtonController       LeaderboardsButtonController;

    /// <summary>
    /// initialize the popup
    /// </summary>
    public override void Init ()
    {
        // Read on every Init, so re-enabling the window picks up a change in the config.
        var discord_mode_available = MLPGameConfig.Instance.DiscordModeActive();

        if (discord_mode_available)
        {
            // set button text
            if (ButtonText != null)
            {
                ButtonText.text = LanguageManager.Instance.GetTextValue (CHALLENGE_ACEPTED_KEY);
            }

            // activate aceptable content
            if (AvaiableContent != null)
            {
                AvaiableContent.gameObject.SetActive (true);
            }

            // add listener to button
            if (ChallengeButton != null)
            {
                // Init runs on each enable. Clearing the listeners first stops earlier handlers
                // from piling up and firing several times per click.
                ChallengeButton.onClick.RemoveAllListeners ();
                ChallengeButton.onClick.AddListener (delegate() {
                    ChallengeAccepted();
                });
            }

            // activate friends.. only when is in discord mode
            if (FriendsContainer != null)
            {
                FriendsContainer.gameObject.SetActive (true);
            }

            // Both the controller and the prefab are required. If either is missing, the list is
            // not filled.
            if (FriendsController != null && ScrollElementPrefab != null)
            {
                FriendsController.Init (ScrollElementPrefab);
            }
        }
        else
        {
            // set button text
            if (ButtonText != null)
            {
                ButtonText.text = LanguageManager.Instance.GetTextValue (CONTINUE_BUTTON_KEY);
            }

            // activate non acceptable content
            if (NonAvaiableContent != null)
            {
                NonAvaiableContent.gameObject.SetActive (true);
            }

            // add listener to button
            if (ChallengeButton != null)
            {
                ChallengeButton.onClick.RemoveAllListeners ();
                // In the unavailable layout the same button just dismisses the window with no
                // follow-up.
                ChallengeButton.onClick.AddListener (delegate() {
                    Dismiss (false, null);
                });
            }

            // hide friends list
            if (FriendsContainer != null)
            {
                FriendsContainer.gameObject.SetActive (false);
            }
        }

        // This runs before base.Init, in both branches.
        ShowUserAvatar();

        base.Init ();

        // init the invite friends button
        if (InviteFriendsButtonController != null)
        {
            // The invite controllers receive this window and its animator. The leaderboard
            // controller is given nulls.
            InviteFriendsButtonController.Init (this, animator);
        }

        // init the leaderboards button
        if (LeaderboardsButtonController != null)
        {
            LeaderboardsButtonController.Init (null, null);
        }

        // init the invite friends button
        if (InviteButtonController != null)
        {
            InviteButtonController.Init (this, animator);
        }
    }

    protected override void OnEnable ()
    {
        base.OnEnable ();

        // Running Init on each enable rebuilds the labels, listeners and lists every time the
        // window appears.
        Init ();
    }

    /// <summary>
    /// this method is called when the challenge button is pressed
    /// </summary>
    protected void ChallengeAccepted()
    {
        // Raycasts are turned off so no further taps reach the window while it closes.
        EnableRayCast (false);
        ClosePopUp ();

        // start
        if (Singleton<MLPLivesManager>.Instance.CanPlay ())
        {
            // The callback is assigned after the close starts. Which delegate is stored here
            // decides what follows once it fires.
            AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager)
            {
                StartLevel ();
            };
        }
        else
        {
            AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager)
            {
                // The window is deactivated before the lives popup is requested.
                gameObject.SetActive(false);
                ShowPopUp(MLPPopUpType.LivesPopUp, MLPPopUpType.LivesPopUpLandscape, false, false, GM3ScreenOrientation.None, false);
            };
        }
    }

    /// <summary>
    /// STarts the level to play infinite mode
    /// </summary>
    protected void StartLevel()
    {
        // A repeat counter pref is reset to zero before each new infinite-mode start.
        PlayerPrefs.SetInt ("pref_infinite_mode_times_repeated", 0);

        // The level currently selected on the map is stored as the last played level before the
        // scene switch.
        Singleton<MLPPlayerManager>.Instance.SetLastPlayedLevelId (Singleton<MLPMapUIManager>.Instance.MapPlayer.GetCurrentLevelID());

        // This loads scene index 3 through the loading manager.
        Singleton<MLPLoadingManager>.Instance.SwitchScene (3, false);
    }

    /// <summary>
    /// opens the invite to friends flow
    /// </summary>
    public void InviteFriend()
    {
        ShowPopUp (MLPPopUpType.InviteFriends, MLPPopUpType.InviteFriendsLandscape, false, false, GM3ScreenOrientation.None, false);
    }

    public void ShowLeaderboard()
    {
        Singleton<MLPAchievementManager>.Instance.ShowLeaderboards();
        // The analytics event is sent after the leaderboard request.
        MLPAnalyticsManager.DiscordModeTracker.EnterLeaderBoard();
    }

    /// <summary>
    /// Show the  player avatar
    /// </summary>
    protected void ShowUserAvatar ()
    {
        MLPSocialPlayer target_player = Singleton<MLPSocialManager>.Instance.GetPlayer (MLPSocialNetwork.Facebook);

        if (target_player != null)
        {
            Sprite sprite = target_player.GetAvatarSprite ();

            if (UserAvatar != null)
            {
                UserAvatar.overrideSprite = sprite;
            }

            if (RealUserAvatar != null)
            {
                RealUserAvatar.overrideSprite = sprite;
            }

            // A loaded Avatar switches visibility from UserAvatar to RealUserAvatar. Unlike the
            // other popups, each image is null-checked before it is toggled.
            if (target_player.Avatar != null)
            {
                if (UserAvatar != null)
                {
                    UserAvatar.gameObject.SetActive(false);
                }

                if (RealUserAvatar != null)
                {
                    RealUserAvatar.gameObject.SetActive(true);
                }
            }
        }
    }

    public override void ClosePopUp ()
    {
        base.ClosePopUp ();
    }

    /// <summary>
    /// The orientation-specific popup types for this window are returned to the base class.
    /// </summary>
    protected override MLPPopUpType GetPortraitType()
    {
        return MLPPopUpType.DiscordModePortrait;
    }

    protected override MLPPopUpType GetLandscapeType()
    {
        return MLPPopUpType.DiscordModeLandscape;
    }
}
