/*
 * Serves Google Mobile Ads interstitials and rewarded videos, and reports an install conversion
 * through the Android bridge, for players the age gate marks as adult. LoadData sets the
 * per-session game-ad allowance from the remote SmartAds config and preloads the start
 * interstitial. HandleOnLoadingScreenFinishedAds then decides on each scene change whether to
 * preload or show the start or game interstitial. Both interstitial request methods pick a phone
 * or tablet ad unit from the screen diagonal and write the shared versionTargeting field, which
 * GetAdRequestWithExtraParameters sends as targeting together with level, language, age and
 * purchase count. Handler flags keep each ad event subscribed once, and OnDestroy detaches the
 * interstitial subscriptions.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class MLPGoogleDFPController : MLPAnalyticsController
{

    protected override void Awake()
    {
        base.Awake();
    }


    /// <summary>
    /// Detaches the interstitial handlers before the base teardown. Each block is guarded by the
    /// flag its request method sets, and that flag only turns true after the ad object exists. The
    /// reward video handlers stay attached to the library's shared instance.
    /// </summary>
    protected override void OnDestroy()
    {
        if (interstitialStartEventHandlersSet)
        {
            interstitialStartApp.OnAdClosed -= InterstitialStartApp_OnAdClosed;
            interstitialStartApp.OnAdFailedToLoad -= InterstitialStartApp_OnAdFailedToLoad;
            interstitialStartApp.OnAdLeavingApplication -= InterstitialStartApp_OnAdLeavingApplication;
            interstitialStartApp.OnAdLoaded -= InterstitialStartApp_OnAdLoaded;
            interstitialStartApp.OnAdOpening -= InterstitialStartApp_OnAdOpening;
            interstitialStartEventHandlersSet = false;
        }

        if (interstitialGameEventHandlersSet)
        {
            interstitialGame.OnAdLoaded -= InterstitialGame_OnAdLoaded;
            interstitialGame.OnAdClosed -= InterstitialGame_OnAdClosed;
            interstitialGame.OnAdFailedToLoad -= InterstitialGame_OnAdFailedToLoad;
            interstitialGame.OnAdOpening -= InterstitialGame_OnAdOpening;
            interstitialGame.OnAdLeavingApplication -= InterstitialGame_OnAdLeavingApplication;

            interstitialGameEventHandlersSet = false;
        }

        base.OnDestroy();
    }

    /// <summary>
    /// Marks the controller enabled for every player, but only loads ads when the player is adult
    /// and the age gate has been shown. AdsPerSession replaces the default game-ad allowance of 1
    /// before the first start ad is requested. Any exception from the config or the request is
    /// logged and swallowed rather than passed to the caller.
    /// </summary>
    protected override void LoadData()
    {

        IsEnabled = true;

        if (Singleton<MLPAgeGateManager>.Instance.GetIsAdult() && Singleton<MLPAgeGateManager>.Instance.IsShowed)
        {
            Debug.Log("[MLPGoogleDFPController] request interstitial start");
            try
            {
                interstitialShownGame = Singleton<MLPConfigManager>.Instance.SmartAds.AdsPerSession;
                Debug.Log("[MLPGoogleDFPController] interstitialShownGame: " + interstitialShownGame);
                RequestInterstitialStart();
            }
            catch (System.Exception e)
            {
                Debug.Log("[MLPGoogleDFPController] erro: " + e.ToString());
                Debug.LogException(e);
            }
        }
    }

    public override void LoadRemoteData(SimpleJSON.JSONNode jsonData)
    {

    }

    /// <summary>
    /// Reports the conversion only for adult players past the age gate. It goes through
    /// UnityPlayer's current activity to get the application context the Java reporter takes as its
    /// first argument, which ties this call to Android builds.
    /// </summary>
    public override void TrackInstall()
    {
        if (Singleton<MLPAgeGateManager>.Instance.GetIsAdult() && Singleton<MLPAgeGateManager>.Instance.IsShowed)
        {
            Debug.Log("[MLPGoogleDFPController] tracking install");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject activityContext = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
            AndroidJavaClass playerClass = new AndroidJavaClass("com.google.ads.conversiontracking.DoubleClickConversionReporter");
            playerClass.CallStatic("reportWithConversionId", activityContext,
                "YOUR_CONVERSION_ID", null, null, false);
        }
    }

    /// <summary>
    /// Both TrackEvent overrides accept events but send nothing from this controller.
    /// </summary>
    public override void TrackEvent(string eventName, params string[] eventParameters)
    {

    }

    public override void TrackEvent(string eventName, float eventValue, params string[] eventParameters)
    {

    }


    /// <summary>
    /// Joins the event name and its parameters with colons, so "level" with {"3", "win"} gives
    /// "level:3:win". A null or empty parameter array returns the name unchanged, and a null name
    /// returns null without reading the parameters.
    /// </summary>
    protected string GetEventString(string eventName, string[] eventParameters)
    {
        string eventString = eventName;
        if (eventName != null && eventParameters != null && eventParameters.Length > 0)
        {
            for (int i = 0; i < eventParameters.Length; ++i)
            {
                eventString = eventString + ":" + eventParameters[i];
            }

        }

        return eventString;
    }

    //DFP metodos

    /// <summary>
    /// Metodo que controla los anuncios que aparecen dependiento de la escena actual y la escena anterior.
    /// </summary>
    /// <param name="currentScene"> PK de la escena actual.</param>
    /// <param name="previousScene"> PK de la escena anterior.</param>
    public void HandleOnLoadingScreenFinishedAds(int currentScene, int previousScene)
    {
        // Nothing runs without a SmartAds config and an adult player. Entering a level preloads
        // the game interstitial while allowance remains. Arriving at the map from a level requests
        // again and then shows whatever is already loaded, which is the ad fetched during the
        // level if it finished loading. Arriving at the map from the splash screens shows the
        // start ad preloaded by LoadData.
        if(Singleton<MLPConfigManager>.Instance.SmartAds != null && Singleton<MLPAgeGateManager>.Instance.GetIsAdult())
        {

            if (currentScene == Scenes.MAP_SCENE)
            {    
                //Register if the current scene is not the startaddemo. Start Ad it is not loaded on startaddemo
                if (previousScene == eScenes.SplashScreens && Singleton<MLPConfigManager>.Instance.SmartAds.ActivatedStartAd)
                {
                    Debug.Log("[MLPGoogleDFPController] Show Start Ad");    
                    ShowInterstitialStart();
                }
                //Register if is in the map scene
                else if (previousScene == Scenes.LEVEL && Singleton<MLPConfigManager>.Instance.SmartAds.ActivatedGameAd)
                {
                    Debug.Log("[MLPGoogleDFPController] Show Game Ad");
                    // The request depends on the session allowance being positive, but the show
                    // call below runs either way and checks the allowance and load state itself.
                    if (interstitialShownGame > 0)
                    {
                        RequestInterstitialGame();
                    }
                    ShowInterstitialGame();
                }
            }
            else if(currentScene== Scenes.LEVEL && Singleton<MLPConfigManager>.Instance.SmartAds.ActivatedGameAd)
            {
                if(interstitialShownGame > 0)
                    RequestInterstitialGame();
            }
        }
    }


    #region InterstitialStart


    /// <summary>
    /// Set once the start-ad handlers are attached, so repeated requests reuse the same
    /// subscriptions and OnDestroy knows whether to detach them.
    /// </summary>
    public bool interstitialStartEventHandlersSet = false;
    private  InterstitialAd interstitialStartApp;



    /// <summary>
    /// Start ads allowed for this instance. It starts at 1 and is only ever decremented, so the
    /// start interstitial shows at most once per controller.
    /// </summary>
    private int interstitialShownStart = 1;

    /// <summary>
    /// Version tag sent as the "version" request extra. Whichever request method ran last wrote it,
    /// and each method sets it before building its AdRequest.
    /// </summary>
    private string versionTargeting = string.Empty;

    /// <summary>
    /// Chooses the start ad unit and version tag by device size, creates the interstitial on first
    /// use and loads a new ad into it. The object is built once with the first unit ID, and later
    /// calls reuse that object. Without SmartAds the unit ID stays empty and only the fixed default
    /// tag remains.
    /// </summary>
    public void RequestInterstitialStart()
    {
        string adUnitID = string.Empty;
        versionTargeting = "1004002";
        // Screen diagonal in inches from the pixel size and dpi. For example, 1080×1920 at 440 dpi
        // gives sqrt(4852800) ≈ 2203 px / 440 ≈ 5.0, a phone; 1600×2560 at 240 dpi gives ≈ 3019 /
        // 240 ≈ 12.6, a tablet.
        float diagonal = Mathf.Sqrt((float)(Screen.width * Screen.width + Screen.height * Screen.height)) / Screen.dpi;
        if (diagonal < 7d)
        {
            if (Singleton<MLPConfigManager>.Instance.SmartAds != null)
            {
                adUnitID = Singleton<MLPConfigManager>.Instance.SmartAds.AdUnit_Phone_Start;
                versionTargeting = Singleton<MLPConfigManager>.Instance.SmartAds.Version_tag_android_phone;
            }
        }
        else
        {
            if (Singleton<MLPConfigManager>.Instance.SmartAds != null)
            {
                adUnitID = Singleton<MLPConfigManager>.Instance.SmartAds.AdUnit_Tablet_Start;
                versionTargeting = Singleton<MLPConfigManager>.Instance.SmartAds.Version_tag_android_tablet;
            }
        }


        // The activation flag is checked only after the unit is chosen. A disabled start ad leaves
        // no object created and no request sent.
        if (Singleton<MLPConfigManager>.Instance.SmartAds != null && Singleton<MLPConfigManager>.Instance.SmartAds.ActivatedStartAd )
        {
            Debug.Log("[MLPGoogleDFPController] Requesting starting ad with: " + adUnitID);
            if (interstitialStartApp == null)
            {
                interstitialStartApp = new InterstitialAd(adUnitID);
            }

            AdRequest request = GetAdRequestWithExtraParameters();

            if (request != null && interstitialStartApp != null)
            {
                // Subscribes only on the first request that gets this far. The object is never
                // replaced, so the handlers stay attached across later loads.
                if (!interstitialStartEventHandlersSet)
                {
                    interstitialStartApp.OnAdClosed += InterstitialStartApp_OnAdClosed;
                    interstitialStartApp.OnAdFailedToLoad += InterstitialStartApp_OnAdFailedToLoad;
                    interstitialStartApp.OnAdLeavingApplication += InterstitialStartApp_OnAdLeavingApplication;
                    interstitialStartApp.OnAdLoaded += InterstitialStartApp_OnAdLoaded;
                    interstitialStartApp.OnAdOpening += InterstitialStartApp_OnAdOpening;

                    interstitialStartEventHandlersSet = true;
                }
                interstitialStartApp.LoadAd(request);
            }
            else
            {
                Debug.Log("[MLPGoogleDFPController] El requestStart es null");
            }
        }
        else
        {
            Debug.Log("[MLPGoogleDFPController] SmartAds: " + Singleton<MLPConfigManager>.Instance.SmartAds);
            Debug.Log("[MLPGoogleDFPController] SmartAds ActivatedStartAd: " + Singleton<MLPConfigManager>.Instance.SmartAds.ActivatedStartAd);
        }
    }

    /// <summary>
    /// The start-ad event handlers only log. Loading, showing and the allowance are driven from the
    /// request and show methods.
    /// </summary>
    private void InterstitialStartApp_OnAdOpening(object sender, System.EventArgs e)
    {
        Debug.Log("[MLPGoogleDFPController] InterstitialStartApp_OnAdOpening");
    }

    private void InterstitialStartApp_OnAdLoaded(object sender, System.EventArgs e)
    {
        Debug.Log("[MLPGoogleDFPController] InterstitialStartApp_OnAdLoaded");
    }

    private void InterstitialStartApp_OnAdLeavingApplication(object sender, System.EventArgs e)
    {
        Debug.Log("[MLPGoogleDFPController] InterstitialStartApp_OnAdLeavingApplication");
    }

    private void InterstitialStartApp_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("[MLPGoogleDFPController] InterstitialStartApp_OnAdFailedToLoad: " + e.Message);
    }

    private void InterstitialStartApp_OnAdClosed(object sender, System.EventArgs e)
    {
        Debug.Log("[MLPGoogleDFPController] InterstitialStartApp_OnAdClosed");
    }




    #endregion

    #region Interstitial

    /// <summary>
    /// Plays the same role as the start flag, for the game interstitial's handlers.
    /// </summary>
    public bool interstitialGameEventHandlersSet = false;
    private InterstitialAd interstitialGame;

    /// <summary>
    /// Game ads left for this session. LoadData replaces the default 1 with SmartAds.AdsPerSession,
    /// and each show decrements it. With a value of 2, two shows happen and then no further
    /// requests or shows.
    /// </summary>
    private int interstitialShownGame = 1;

    /// <summary>
    /// Mirrors RequestInterstitialStart with the game ad units and the ActivatedGameAd flag. It
    /// overwrites the shared versionTargeting with the same phone or tablet tag before building the
    /// request.
    /// </summary>
    public void RequestInterstitialGame()
    {
        string adUnitID = string.Empty;
        versionTargeting = "1004002";
        float diagonal = Mathf.Sqrt((float)(Screen.width * Screen.width + Screen.height * Screen.height)) / Screen.dpi;
        if (diagonal < 7d)
        {
            if (Singleton<MLPConfigManager>.Instance.SmartAds != null)
            {
                adUnitID = Singleton<MLPConfigManager>.Instance.SmartAds.AdUnit_Phone_Game;
                versionTargeting = Singleton<MLPConfigManager>.Instance.SmartAds.Version_tag_android_phone;
            }
        }
        else
        {
            if (Singleton<MLPConfigManager>.Instance.SmartAds != null)
            {
                adUnitID = Singleton<MLPConfigManager>.Instance.SmartAds.AdUnit_Tablet_Game;
                versionTargeting = Singleton<MLPConfigManager>.Instance.SmartAds.Version_tag_android_tablet;
            }
        }


        if (Singleton<MLPConfigManager>.Instance.SmartAds != null && Singleton<MLPConfigManager>.Instance.SmartAds.ActivatedGameAd )
        {
            Debug.Log("[MLPGoogleDFPController] Requesting Game ad: " + adUnitID);
            if (interstitialGame == null)
            {
                interstitialGame = new InterstitialAd(adUnitID);
            }

            AdRequest request = GetAdRequestWithExtraParameters();

            if (request != null && interstitialGame != null)
            {
                if (!interstitialGameEventHandlersSet)
                {
                    interstitialGame.OnAdLoaded += InterstitialGame_OnAdLoaded;
                    interstitialGame.OnAdClosed += InterstitialGame_OnAdClosed;
                    interstitialGame.OnAdFailedToLoad += InterstitialGame_OnAdFailedToLoad;
                    interstitialGame.OnAdOpening += InterstitialGame_OnAdOpening;
                    interstitialGame.OnAdLeavingApplication += InterstitialGame_OnAdLeavingApplication;

                    interstitialGameEventHandlersSet = true;
                }
                interstitialGame.LoadAd(request);
            }
            else
            {
                Debug.Log("[MLPGoogleDFPController] El requestGame es null");
            }
        }
        else
        {
            Debug.Log("[MLPGoogleDFPController] SmartAdsGame: " + Singleton<MLPConfigManager>.Instance.SmartAds);
            Debug.Log("[MLPGoogleDFPController] SmartAds ActivatedGameAdGame: " + Singleton<MLPConfigManager>.Instance.SmartAds.ActivatedGameAd);
        }

    }

    /// <summary>
    /// The game-ad event handlers only log and change no state.
    /// </summary>
    private void InterstitialGame_OnAdLeavingApplication(object sender, System.EventArgs e)
    {
        Debug.Log("[MLPGoogleDFPController] InterstitialGame_OnAdLeavingApplication");
    }

    private void InterstitialGame_OnAdOpening(object sender, System.EventArgs e)
    {
        Debug.Log("[MLPGoogleDFPController] InterstitialGame_OnAdOpening");
    }

    private void InterstitialGame_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("[MLPGoogleDFPController] InterstitialGame_OnAdFailedToLoad: " + e.Message);
    }

    private void InterstitialGame_OnAdClosed(object sender, System.EventArgs e)
    {
        Debug.Log("[MLPGoogleDFPController] InterstitialGame_OnAdClosed");
    }

    private void InterstitialGame_OnAdLoaded(object sender, System.EventArgs e)
    {
        Debug.Log("[MLPGoogleDFPController] InterstitialGame_OnAdLoaded");
    }

    /// <summary>
    /// Shows the game interstitial only when the smart ad manager allows interstitials, an ad is
    /// loaded and the allowance is positive, then spends one unit of the allowance. Otherwise it
    /// logs the load state and the counter, and nothing is retried.
    /// </summary>
    public void ShowInterstitialGame()
    {
        Debug.Log("[MLPGoogleDFPController] MustShowIntestitials: " + Singleton<MLPSmartAdManager>.Instance.MustShowInterstitials());
        if (Singleton<MLPSmartAdManager>.Instance.MustShowInterstitials())
        {
            if (interstitialGame != null && interstitialGame.IsLoaded() && interstitialShownGame > 0)
            {
                Debug.Log("[MLPGoogleDFPController] showIntersitial");

                interstitialGame.Show();
                // The allowance is spent as soon as Show is called, without waiting for the closed
                // event.
                interstitialShownGame--;
            }
            else
            {
                Debug.Log("[MLPGoogleDFPController] IsLoaded: " + (interstitialGame != null && interstitialGame.IsLoaded()));
                Debug.Log("[MLPGoogleDFPController] interstitialShownGame: " + interstitialShownGame.ToString());
            }
        }
    }

    /// <summary>
    /// Works like ShowInterstitialGame but is gated by MustShowInterstitialsOnStart and the
    /// one-shot start counter. It requests nothing itself, so it depends on the load started from
    /// LoadData.
    /// </summary>
    public void ShowInterstitialStart()
    {
        if (Singleton<MLPSmartAdManager>.Instance.MustShowInterstitialsOnStart())
        {
            if (interstitialStartApp != null && interstitialStartApp.IsLoaded() && interstitialShownStart > 0)
            {
                Debug.Log("[MLPGoogleDFPController] showIntersitial");

                interstitialStartApp.Show();
                interstitialShownStart--;
            }
            else
            {
                Debug.Log("[MLPGoogleDFPController] IsLoaded: " + (interstitialStartApp != null && interstitialStartApp.IsLoaded()));
                Debug.Log("[MLPGoogleDFPController] interstitialShownStart: " + interstitialShownStart.ToString());
            }
        }
    }
    #endregion


    /// <summary>
    /// Creacion del AdRequest
    /// </summary>
    /// <returns>retorna el Adrquest ya construido</returns>
    protected AdRequest GetAdRequestWithExtraParameters()
    {
        
        // Builds the targeting sent with both interstitial requests, all as strings: the version
        // tag from the last request method, the last completed level ID, the system language, an
        // over13 value of "1" for adult or "0" otherwise, and the purchase count. The reward video
        // request builds its own plain request without these extras.
        AdRequest.Builder requestBuilder = new AdRequest.Builder();
        requestBuilder.AddExtra("version", versionTargeting);
        requestBuilder.AddExtra("level", Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId().ToString());
        requestBuilder.AddExtra("lang", Singleton<MLPPlayerManager>.Instance.GetCurrentSystemLanguage().ToString());
        var ageRestriction = Singleton<MLPAgeGateManager>.Instance.GetIsAdult() ? 1 : 0;
        requestBuilder.AddExtra("over13", ageRestriction.ToString());
        requestBuilder.AddExtra("Purchases", Singleton<MLPPlayerManager>.Instance.PurchasesCounter.ToString());

        return requestBuilder.Build();
    }





    #region VideoReward
    /// <summary>
    /// Guards the reward video subscriptions. The RewardBasedVideoAd instance is shared, so
    /// attaching again with += would run each handler twice per event.
    /// </summary>
    public bool rewardBasedEventHandlersSet = false;



    /// <summary>
    /// Loads a rewarded video for the configured unit with a plain request, with no age or
    /// activation check here. SmartAds must be set before this is called, because its unit ID is
    /// read directly.
    /// </summary>
    public void RequestRewardBasedVideo()
    {
        Debug.Log("[MLPGoogleDFPController] Request");
       
        string adUnitId = Singleton<MLPConfigManager>.Instance.SmartAds.AdUnit_VideoReward;

        // Get singleton reward based video ad reference.
        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;

        AdRequest request = new AdRequest.Builder().Build();

        rewardBasedVideo.LoadAd(request, adUnitId);

        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

            rewardBasedEventHandlersSet = true;
        }

    }

    /// <summary>
    /// Shows only if a video has finished loading; otherwise it logs and returns without notifying
    /// anyone.
    /// </summary>
    public void ShowRewardVideo()
    {
        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;
        Debug.Log("[MLPGoogleDFPController] ShowRewardBaseVideo");
        if (rewardBasedVideo.IsLoaded())
        {
            Debug.Log("[MLPGoogleDFPController] ShowRewardBaseVideo with loaded video");
            rewardBasedVideo.Show();
        }
    }

    /// <summary>
    /// Passes the reward type and amount to the reward manager, then requests the next video so one
    /// is being loaded for the following show.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        Debug.Log("[MLPGoogleDFPController] HandleRewardBasedVideoRewarded: " + type);
        Singleton<MLPVideoRewardManager>.Instance.RaiseOnRewardBasedVideoRewarded(type, amount);
        RequestRewardBasedVideo();
    }

    /// <summary>
    /// Each of these handlers logs and forwards its event to MLPVideoRewardManager without further
    /// logic.
    /// </summary>
    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("[MLPGoogleDFPController] HandleRewardBasedVideoLoaded");
        Singleton<MLPVideoRewardManager>.Instance.RaiseOnRewardBasedVideoLoaded();
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        string errorEvent = args.Message;
        Debug.Log("[MLPGoogleDFPController] HandleRewardBasedVideoFailedToLoad: " + errorEvent);
        Singleton<MLPVideoRewardManager>.Instance.RaiseOnRewardBasedVideoFailedToLoad(errorEvent);
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoOpened: " + args);
        Debug.Log("[MLPGoogleDFPController] HandleRewardBasedVideoOpened");
        Singleton<MLPVideoRewardManager>.Instance.RaiseOnRewardBasedVideoOpened();
    }


    /// <summary>
    /// Notifies the manager before reloading, so listeners see the close before the next load is
    /// requested.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        Singleton<MLPVideoRewardManager>.Instance.RaiseOnRewardBasedVideoClosed();
        Debug.Log("[MLPGoogleDFPController] HandleRewardBasedVideoClosed");
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        Debug.Log("[MLPGoogleDFPController] HandleRewardBasedVideoStarted: ");
        Singleton<MLPVideoRewardManager>.Instance.RaiseOnRewardBasedVideoStarted();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        Debug.Log("[MLPGoogleDFPController] HandleRewardBasedVideoLeftApplication: ");
        Singleton<MLPVideoRewardManager>.Instance.RaiseOnRewardBasedVideoLeftApplication();
    }

    #endregion
}
