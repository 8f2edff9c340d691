/*
 * Drives the map-screen HUD: the lives and coins labels, the daily reward, starter pack and
 * infinite mode buttons, the Facebook and achievement buttons, and the popups raised when the
 * player's marker reaches a level. Start runs Init and only then sets the static instance. Init
 * reads player data, refreshes every widget and applies the child-mode and login checks. OnEnable
 * subscribes to map arrival, daily reward, child-mode and achievement-login events, which rerun
 * the button setup; OnDisable removes them. On arrival, OnPlayerMarkArrivedToMapBase picks one
 * popup by priority or enables level selection, and keeps a tries counter in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SmartLocalization;
using System;

public class MLPUIMapHud : MLPUIManager
{
    public const string DAILY_REWARD_AVAILABLE = "DailyRewardAvailable";

    public Text livesText;
    public Text coinsText;
    public RectTransform FacebookButton;
    public GameObject ButtonMoreLives;
    public GameObject rankingsAndroid;
    public GameObject rankingsIos;

    public MLPLivesTimerController timerController;
    public AudioClip bgMusicSound;

    /// <summary>
    /// Assigned in OnEnable, and in Init if it is still null; Init, MoreLives and the lives button
    /// read it without null checks.
    /// </summary>
    protected MLPPlayerData playerData;

    protected TouchCamera2 touchCamera;

    public AudioClip[] testClips;

    //spinner
    public GameObject DailyReward;
    public GameObject dailyRewardBadgeNumber;
    public List<Image> DailyRewardComponents;
    public Text DailyRewardCounterText;
    public GameObject DailyRewardCounterBg;

    public GameObject StarterPack;
    public Text StarterPackText;
    public Animator animStartedPack;

    public GameObject InfiniteMode;

    public MLPUIAvatarController Avatar;
    public bool CheckFriendPassedAfterFriendBeaten;

    /// <summary>
    /// Loaded from the "pref_tries_count" PlayerPref in Init, raised on each arrival and reset once
    /// it passes 10.
    /// </summary>
    protected int TriesToShowDialogs;

    /// <summary>
    /// Assigned only after Init returns in Start, so it is still null while the first Init runs.
    /// </summary>
    public static MLPUIMapHud instance;

    public RectTransform GameCenterButton;
    public RectTransform GooglePlayButton;
    public RectTransform AchievementsButton;
    public RectTransform LeaderboardButton;
    public RectTransform DailyChallengeButton;

    //debug
    public bool DebugMode;
    public MLPMapDebugMode DebugControls;


    public override void Init()
    {
        Application.targetFrameRate = 60;

		Singleton<MLPMapUIManager>.Instance.Init();


        if (playerData == null)
        {
            playerData = Singleton<MLPPlayerManager>.Instance.PlayerData;
        }

        if (timerController != null)
        {
            timerController.Init();
        }

        if (livesText != null)
        {
            livesText.text = Singleton<MLPPlayerManager>.Instance.GetLives().ToString();
        }

        if (ButtonMoreLives != null)
        {
            // The more-lives button hides only when lives exactly equal the maximum.
            if (playerData.Lives == playerData.MaxLives)
            {
                ButtonMoreLives.SetActive(false);
            }
            else
            {
                ButtonMoreLives.SetActive(true);
            }
        }

        if (coinsText != null)
        {
            coinsText.text = playerData.Money.ToString();
        }


        //spinner and avatars
        CheckDailyReward();
        if (Avatar != null)
        {
            Avatar.Init();
        }

        CheckStarterPack();
        CheckInfiniteMode();

        touchCamera = FindObjectOfType<TouchCamera2>();

        // Passing checkChildMode true makes both setups ask the age gate manager and ignore the
        // false first argument.
        InitFacebookButton(false, true);

        InitAchievementsAndLeaderboard(false, true);

        TriesToShowDialogs = PlayerPrefs.GetInt("pref_tries_count", 0);

        if (DebugControls != null)
        {
            DebugControls.gameObject.SetActive(DebugMode);
        }

        
        // Auto login passes showAgeGate false, so a non-adult gets no age gate popup here and
        // nothing happens.
        if (Singleton<MLPAchievementManager>.Instance.AutoLogin == AutoLoginState.Enabled)
            LogginAchievementAndLeaderboard(false);

        if (DailyChallengeButton != null)
        {
            // The daily challenge button is shown only when the AB test value equals the manager's
            // true value.
            DailyChallengeButton.gameObject.SetActive(Singleton<MLPABTestManager>.Instance.GetValueForABTest(MLPABTest.USER_DAILY_CHALLENGE) == Singleton<MLPABTestManager>.Instance.USER_DAILY_CHALLENGE_TRUE_VALUE);
        }

        // The base Init runs last, after every HUD field has been filled.
        base.Init();
    }

    protected override void Awake()
    {
        base.Awake();

        Singleton<MLPLegalAdviceManager>.Instance.Init();
    }

    protected override void OnEnable()
    {
        // Refreshed before the subscriptions, so handlers fired before Init still have player
        // data.
        playerData = Singleton<MLPPlayerManager>.Instance.PlayerData;

        MLPMapPlayer.OnArriveToMapBase += HandleOnArriveToMapBase;
        MLPDailyRewardManager.OnRewardableItemAdded += HandleOnRewardableItemAdded;
        MLPAgeGateManager.OnChildModeChanged += HandleOnChildModeChanged;
        MLPAchievementManager.OnUserLogged += HandleOnUserLogged;

        base.OnEnable();

    }

    public void OnApplicationPause(bool didPause)
    {
        
        // The achievement and leaderboard buttons are recomputed only on resume, when didPause is
        // false.
        if (!didPause)
        {
            InitAchievementsAndLeaderboard(false, true);
        }
    }

    void HandleOnUserLogged(bool obj)
    {
        // The logged flag goes in as childModeValue, but checkChildMode true means the age gate
        // manager's answer is used instead.
        InitAchievementsAndLeaderboard(obj, true);
    }

    protected void Start()
    {
        Init();
        instance = this;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        MLPMapPlayer.OnArriveToMapBase -= HandleOnArriveToMapBase;
        MLPDailyRewardManager.OnRewardableItemAdded -= HandleOnRewardableItemAdded;
        MLPAgeGateManager.OnChildModeChanged -= HandleOnChildModeChanged;
        MLPAchievementManager.OnUserLogged -= HandleOnUserLogged;

    }

    protected override void PreloadPopUps(GM3ScreenOrientation orientation, bool checkOrientation = true)
    {
        base.PreloadPopUps(orientation, checkOrientation);
        PreloadCorrectPopUp(MLPPopUpType.LevelInfoPortrait, MLPPopUpType.LevelInfoLandscape, orientation, checkOrientation);
    }

    protected override void HandleOnPopUpDismissed(MLPUIManager uiManager)
    {
        base.HandleOnPopUpDismissed(uiManager);

        // With the flag set, dismissing any popup can chain the pass-friend popup;
        // CheckPassedFriend also writes PlayerPrefs when it succeeds.
        if (CheckFriendPassedAfterFriendBeaten && CheckPassedFriend())
        {
            ShowPopUp(MLPPopUpType.PassFriend, MLPPopUpType.PassFriendLandscape, false);
        }

        // After either age gate popup closes, both button groups query child mode again so they
        // match the answer given.
        if (uiManager.PopUpType == MLPPopUpType.AgeGate || uiManager.PopUpType == MLPPopUpType.AgeGateLandscape)
        {

            var isAdult = Singleton<MLPAgeGateManager>.Instance.IsAdult;
            InitFacebookButton(false, true);
            InitAchievementsAndLeaderboard(false,true);
        }

        CheckDailyReward();
    }

    public override void BackButtonAction(bool thereArePopUpsInQueue)
    {
        // Quits only when nothing is queued; otherwise this override does nothing.
        if (!thereArePopUpsInQueue)
        {
            // exit the application
            Application.Quit();
        }
    }

    void OnTap(TapGesture gesture)
    {
        Singleton<MLPMapUIManager>.Instance.OnTap(gesture);
    }

    public void TestAddLayer()
    {
        ((MultiClipSoundEffectController)Singleton<SoundManager>.Instance["test_music"]).AddLayer();
    }

    public void TestRemoveLayer()
    {
        ((MultiClipSoundEffectController)Singleton<SoundManager>.Instance["test_music"]).RemoveLayer();
    }

    public void MoreLives()
    {
        // At full lives the lives popup is not opened.
        if (playerData.Lives < playerData.MaxLives)
            ShowPopUp(MLPPopUpType.LivesPopUp, MLPPopUpType.LivesPopUpLandscape);
    }

    public void MoreCoins()
    {
        MLPUIManager.ShowCorrectPopUp(MLPPopUpType.BuyCoinsPortrait, MLPPopUpType.BuyCoinsLandscape, true);
    }

    public void OpenMenu()
    {
        ShowPopUp(MLPPopUpType.MapSettings, MLPPopUpType.MapSettingsLandscape);
    }

    public void ShowVerticalMap()
    {
        ShowPopUp(MLPPopUpType.VerticalMap);
    }

    public void ShowProfile()
    {
        // The profile opens only when no popup is active.
        if (Singleton<MLPPopUpManager>.Instance.ActivePopUp == MLPPopUpType.None)
        {
            ShowPopUp(MLPPopUpType.Profile, MLPPopUpType.ProfileLandscape);
        }
    }

    /** 
     * Handles FB label and age gate
     */
    protected void InitFacebookButton(bool childModeValue, bool checkChildMode)
    {
        // checkChildMode true queries the age gate manager; false uses the value passed in, as the
        // child-mode event handler does.
        var isChildMode = checkChildMode ? Singleton<MLPAgeGateManager>.Instance.CheckChildMode() : childModeValue;

        if (FacebookButton != null)
        {
            FacebookButton.gameObject.SetActive(!isChildMode);
        }
    }

    /** 
     * Handles Rankings and Achievement Button label and age gate
     */
    protected void InitAchievementsAndLeaderboard(bool childModeValue, bool checkChildMode, bool logOut = false)
    {
        var isChildMode = checkChildMode ? Singleton<MLPAgeGateManager>.Instance.CheckChildMode() : childModeValue;
        var isActived = Singleton<MLPAchievementManager>.Instance.IsActive;
        var isLogged = Singleton<MLPAchievementManager>.Instance.isAutenticate();

        // The Game Center button is always hidden here.
        if (GameCenterButton != null)
        {
            GameCenterButton.gameObject.SetActive(false);
        }
        if (GooglePlayButton != null)
        {

            // The Google Play button serves as a login prompt, so it shows only when the user is
            // not logged in, while leaderboard and achievements need a login; for example, an
            // adult who is logged in sees only those two.
            GooglePlayButton.gameObject.SetActive(!isChildMode && !isLogged);

        }
        if (LeaderboardButton != null)
        {

            LeaderboardButton.gameObject.SetActive(!isChildMode && isLogged);        

        }

        if (AchievementsButton != null)
        {

            AchievementsButton.gameObject.SetActive(!isChildMode && isLogged);

        }

        Debug.Log ("[MLPHUD] is actived: " + isActived);
        Debug.Log ("[MLPHUD] is logged: " + isLogged);
        // When achievements are inactive, all four buttons are hidden, whatever the checks above
        // set.
        if (!isActived) {
            if (GameCenterButton != null) GameCenterButton.gameObject.SetActive(false);
            if (GooglePlayButton != null) GooglePlayButton.gameObject.SetActive (false);
            if (LeaderboardButton != null) LeaderboardButton.gameObject.SetActive (false);
            if (AchievementsButton != null) AchievementsButton.gameObject.SetActive (false);
        }

    }

    public void ShowFacebook()
    {
        // check age gate
        if (Singleton<MLPAgeGateManager>.Instance.IsAdult)
        {
            var isLogged = Singleton<MLPSocialManager>.Instance.IsLoggedIn(MLPSocialNetwork.Facebook);
            if (isLogged)
            {
                ShowPopUp(MLPPopUpType.Inbox, MLPPopUpType.InboxLandscape);
            }
            else
            {
                ShowPopUp(MLPPopUpType.ConnectFacebook, MLPPopUpType.ConnectFacebookLandscape);
            }
        }
        else
        {
            ShowPopUp(MLPPopUpType.AgeGate, MLPPopUpType.AgeGateLandscape);
        }
    }

    public void LogginAchievementAndLeaderboard(bool showAgeGate = true)
    {
        // Adults log in only if not already authenticated; non-adults get the age gate only when
        // showAgeGate is true.
        if (Singleton<MLPAgeGateManager>.Instance.IsAdult)
        {
            var isLogged = Singleton<MLPAchievementManager>.Instance.isAutenticate();
            if (!isLogged)
            {
                Singleton<MLPAchievementManager>.Instance.Login();
            }
            
        }
        else if (showAgeGate)
        {
            ShowPopUp(MLPPopUpType.AgeGate, MLPPopUpType.AgeGateLandscape);
        }
    }

    public void ActivateDailyReward(bool activate)
    {

        // DailyReward is used without a null check; CheckDailyReward calls this only when it is
        // set.
        DailyReward.SetActive(activate);
        bool isRewardAvailable  = Singleton<MLPDailyRewardManager>.Instance.IsRewardAvailable();
        Animator anim = DailyReward.GetComponent<Animator>();
        
        // Reward unavailable: scale 0.8, image alpha 0.7, animator off and badge hidden. Reward
        // available: full scale and alpha, animator on and badge shown.
        if (isRewardAvailable == false)
        {
            DailyReward.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            if (DailyRewardComponents != null && DailyRewardComponents.Count > 0)
            {
                foreach (Image image in DailyRewardComponents)
                {
                    Color c = image.color;
                    c.a = 0.7f;
                    image.color = c;
                }
            }

            if (anim != null)
            {
                anim.enabled = false;
            }
            
            dailyRewardBadgeNumber.SetActive(false);
        }
        else
        {
            DailyReward.transform.localScale = Vector3.one;

            if (DailyRewardComponents != null && DailyRewardComponents.Count > 0)
            {
                foreach (Image image in DailyRewardComponents)
                {
                    Color c = image.color;
                    c.a = 1f;
                    image.color = c;
                }
            }

            if (anim != null)
            {
                anim.enabled = true;
            }

            dailyRewardBadgeNumber.SetActive(true);
        }

        // A positive streak count is written to the counter text; zero or less hides the counter
        // background.
        int cantRewards = Singleton<MLPDailyRewardManager>.Instance.consecutiveTimes;
        if(cantRewards>0){
            DailyRewardCounterText.text = cantRewards.ToString();
        }else{
            DailyRewardCounterBg.SetActive(false);
        }

    }

    public void ShowAchievements()
    {
        Singleton<MLPAchievementManager>.Instance.ShowAchievements();
    }

    public void ShowLeaderboard()
    {
        Singleton<MLPAchievementManager>.Instance.ShowLeaderboards();
    }

    public void ShowDailyChallenge()
    {
        ShowPopUp(MLPPopUpType.DailyChallenge, MLPPopUpType.DailyChallengeLandscape);
    }

    public void ShowDailyReward()
    {
        ShowPopUp(MLPPopUpType.SpinnerDailyReward, MLPPopUpType.SpinnerDailyRewardLandscape);
    }

    public void ShowStarterPack()
    {
        ShowPopUp(MLPPopUpType.StarterPack, MLPPopUpType.StarterPackLandscape);
        animStartedPack.SetTrigger("Click");
    }

    public void ShowInfiniteMode()
    {
        ShowPopUp(MLPPopUpType.DiscordModePortrait, MLPPopUpType.DiscordModeLandscape);
    }

    /**
     * Shows Other Social Networks
     */
    public void ShowOtherSocialNetwork()
    {
        // If achievements are enabled they are shown; otherwise a login is started.
        if (Singleton<MLPAchievementManager>.Instance.IsEnabled())
            Singleton<MLPAchievementManager>.Instance.ShowAchievements();
        else
            Singleton<MLPAchievementManager>.Instance.Login();
    }

    public void GoToRanking()
    {
    }

    public void GoToAchievements()
    {
    }

    #region Events

    private void HandleOnArriveToMapBase(MLPMapPlayer mapPlayer, MLPMapBase mapBase)
    {
        // MustShowActualLevel chooses between the arrival dialog flow and simply enabling
        // selection.
        if (mapPlayer.MustShowActualLevel)
        {
            OnPlayerMarkArrivedToMapBase(mapBase);
        }
        else
        {
            Singleton<MLPMapUIManager>.Instance.EnableSelection = true;
        }
    }

    private void HandleOnRewardableItemAdded(MLPDailyRewardManager obj)
    {
    }

    private void HandleOnChildModeChanged(bool newValue)
    {
        // The new value from the event is used directly, with checkChildMode false, so the manager
        // is not queried again.
        InitFacebookButton(newValue, false);
        InitAchievementsAndLeaderboard(newValue, false);
    }

    #endregion

    protected void OnPlayerMarkArrivedToMapBase(MLPMapBase currentMapBase)
    {
        // The current base is stored before any popup opens, so the popups can read it.
        Singleton<MLPMapUIManager>.Instance.CurrentMapBase = currentMapBase;

        // check if is not showing a pop-up
        if (!Singleton<MLPPopUpManager>.Instance.GetPreviousPopUp(MLPPopUpType.Test, false))
        {
            // The flag is computed after the increment; for example, a stored 10 becomes 11, which
            // sets letTriesCount, and 0 is saved.
            TriesToShowDialogs++;
            bool letTriesCount = TriesToShowDialogs > 10;

            // The first matching branch wins: rate app, beaten friend, passed friend, then the
            // starter pack level, then selection. CheckBeatenFriend and CheckPassedFriend write
            // PlayerPrefs when they return true, so a later check runs only if every earlier one
            // failed.
            if (MLPRateAppManager.Instance.MustShowOnLevel(currentMapBase.LevelId))
            {
                // 1 - rate app dialog
                ShowPopUp(MLPPopUpType.RateApp, MLPPopUpType.RateAppLandscape);
            }
            else if (CheckBeatenFriend())
            {
                //2 - you beat your friend
                ShowPopUp(MLPPopUpType.BeatFriend, MLPPopUpType.BeatFriendLandscape);
            } 
            else if (CheckPassedFriend()) 
            {
                //2.5 - you passed your friend
                ShowPopUp(MLPPopUpType.PassFriend, MLPPopUpType.PassFriendLandscape, false);
            }
            else if (currentMapBase.LevelId == MLPGameConfig.Instance.MaxLevelStarterPack && !MLPGameConfig.Instance.DiscordModeAvaiable())
            {
                ShowPopUp(MLPPopUpType.StarterPack, MLPPopUpType.StarterPackLandscape, false);
            }
            else if (!currentMapBase.HasMapReward())
            {
                // no dialogs sequences, then enable selection
                Singleton<MLPMapUIManager>.Instance.EnableSelection = true;
                // When the base has a map reward, no branch here enables selection.
                Singleton<MLPMapUIManager>.Instance.SelectLevel(currentMapBase);
            }

            if (letTriesCount)
            {
                TriesToShowDialogs = 0;
            }

            PlayerPrefs.SetInt("pref_tries_count", TriesToShowDialogs);
        }
    }

    protected void CheckDailyReward()
    {
        // Active only once the last completed level id is 5 or more; for example, 4 calls
        // ActivateDailyReward(false), which hides the button.
        if ( DailyReward != null 
            && (Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId() >= 5 ))
        {
            ActivateDailyReward(true);
        }
        else if (DailyReward != null)
        {
            ActivateDailyReward(false);
        }
    }

    /**
     * Check if the player has beat someone in the last levelup
    **/
    protected bool CheckBeatenFriend()
    {
        // Builds a comma-separated list of friends whose score on the current level is strictly
        // below the player's current score; for example, score 500 against friends at 300 and 700
        // stores only the first friend's id.
        var showBeat = false;
        var levelId = MLPLevelManager.Instance.CurrentLevel;
        var levelFriends = Singleton<MLPSocialManager>.Instance.GetLevelFriends(MLPSocialNetwork.Facebook, levelId);
        var currentScore = Singleton<MLPScoreManager>.Instance.CurrentScore;
        var beatenFriendsIdsRaw = string.Empty;

        if (levelFriends != null && levelFriends.Count > 0)
        {
            foreach (var friend in levelFriends)
            {
                var friendScore = friend.GetLevelScore(levelId);

                if (currentScore > friendScore)
                {
                    if (beatenFriendsIdsRaw.Length > 0)
                    {
                        beatenFriendsIdsRaw += ",";
                    }

                    beatenFriendsIdsRaw += friend.Id;
                }
            }
        }

        // Any beaten friend saves the ids and the level to PlayerPrefs and makes the method return
        // true.
        if (beatenFriendsIdsRaw.Length > 0)
        {
            PlayerPrefs.SetString("friend_beaten_ids_pref", beatenFriendsIdsRaw);
            PlayerPrefs.SetInt("friend_beaten_level_pref", levelId);

            showBeat = true;
        }

        return showBeat;
    }

    protected bool CheckPassedFriend()
    {
        var currentLevelId = MLPLevelManager.Instance.CurrentLevel;
        var nextLevelId = Singleton<MLPPlayerManager>.Instance.GetNextLevelId();
        var passedFriend = (MLPSocialPlayer)null;

        // Looks for a passed friend only when the next level is exactly one more than the current
        // one; for example, current 12 and next 13.
        if (nextLevelId == currentLevelId + 1)
        {
            var levelFriends = Singleton<MLPSocialManager>.Instance.GetLevelFriendsMaxScore(MLPSocialNetwork.Facebook, currentLevelId);
            if (levelFriends != null && levelFriends.Count > 0)
            {
                // The first entry of the manager's max-score friend list is the friend that gets
                // saved.
                passedFriend = levelFriends[0];
                PlayerPrefs.SetString("friend_passed_id_pref", passedFriend.Id);
                PlayerPrefs.SetInt("friend_passed_level_id_pref", currentLevelId);
            }
        }

        return passedFriend != null;
    }

    public void CheckStarterPack()
    {
        int currentLevel = Singleton<MLPPlayerManager>.Instance.GetCurrentLevel();
        if ( MLPUIUtils.IsStarterPackEnabled() && !MLPGameConfig.Instance.DiscordModeAvaiable() ){
            StarterPack.SetActive(true);

            string key;
            // Random.Range with int arguments excludes the maximum, so idx is 0 or 1 and each
            // label is picked about half the time.
            int idx = UnityEngine.Random.Range(0, 2);
            if (idx == 0)
            {
                key = "UI_STARTER_PACK_BUTTON";
            }
            else
            {
                key = "UI_STARTER_PACK_SELECT_PONY";
            }
            if (StarterPackText != null) {
                // The language is switched to the player's system language before the label text
                // is looked up.
                LanguageManager.Instance.ChangeLanguage (Singleton<MLPPlayerManager> .Instance.GetCurrentSystemLanguage ());
                StarterPackText.text = LanguageManager.Instance.GetTextValue (key);
            }
        }else{
            StarterPack.SetActive(false);

        }


    }

    public void CheckInfiniteMode()
    {
        // The infinite mode button is visible exactly when Discord mode is available.
        if (MLPGameConfig.Instance.DiscordModeAvaiable())
        {
            InfiniteMode.SetActive(true);
        }
        else
        {
            InfiniteMode.SetActive(false);
        }
    }
}
