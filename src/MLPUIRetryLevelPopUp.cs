/*
 * End-of-level pop-up that shows the score, a banner character, a timer icon for timed levels and
 * the level's score list, then lets the player retry or go back to the map. Callers pass the
 * status and flags through the static PreConfig before showing it. OnEnable starts a coroutine
 * that spreads setup over several frames, one step per WaitForEndOfFrame. Retry checks lives first
 * and leads to the level info pop-up, a scene reload or the lives pop-up. Closing leads to the map
 * scene through QuitLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class MLPUIRetryLevelPopUp : MLPUIManager {

    public Text ScoreText;

    public GameObject Discord;
    public GameObject Pinkie;

    public ScrollRect ScrollView;

    public MLPUILevelScoresElement ScrollElementPrefab;

    public GameObject Watch;

    public MLPRetryLevelWinConditionsController retryLevelWinConditonController;
    public MLPUILevelScoresScrollController LevelScoresController;
    public MLPInviteButtonController InviteButtonController;

    protected MLPLevelData levelData;
    /// <summary>
    /// levelStatus, sendAnalytics and loseLife are static so PreConfig can set them before any
    /// instance is enabled. They keep their values for later pop-ups until PreConfig overwrites
    /// them.
    /// </summary>
    protected static string levelStatus;

    protected static bool sendAnalytics;
    protected static bool loseLife;

    public MLPUIRetryLevelPopUp() {
    }

    public override void Init() {
        // The base Init runs near the end of the coroutine, after the level data and child
        // controllers are set up.
        StartCoroutine(InitCoroutine());
    }

    protected IEnumerator InitCoroutine() {

        yield return new WaitForEndOfFrame();

        // Fetched for the current chapter and level. The banner and the score list below both read
        // it.
        levelData = MLPLevelManager.Instance.GetLevelInfo(MLPLevelManager.Instance.CurrentChapter, MLPLevelManager.Instance.CurrentLevel);

        yield return new WaitForEndOfFrame();
        
        ShowBannerForeground();

        yield return new WaitForEndOfFrame();

        ShowScore();
        yield return new WaitForEndOfFrame();
        if (LevelScoresController != null) {
            LevelScoresController.Init(ScrollElementPrefab, levelData.Id);
        }
        yield return new WaitForEndOfFrame();
        
        Match3BoardGameLogic logic = Match3BoardGameLogic.Instance;
        if (logic != null) {
            AbstractLoseCondition mainLoseCondition = logic.LoseConditions;
            CheckLoseConditions(mainLoseCondition);
        }

        yield return new WaitForEndOfFrame();
        
        if (retryLevelWinConditonController != null) {
            retryLevelWinConditonController.Init();
        }
        
        yield return new WaitForEndOfFrame();
        
        base.Init();
        
        yield return new WaitForEndOfFrame();
        
        //ASIGN PARAMETERS FOR RRETYL LEVEL POPUP BUTTON FROM "INVITE FRIENDS BUTTON"
        if (InviteButtonController != null) {
            InviteButtonController.Init(this, animator);
        }
        
        yield return new WaitForEndOfFrame();
        
        // Adventure mode records the status given to PreConfig. Any other mode resets the
        // infinite-mode state instead.
        if (MLPGameConfig.Instance.IsAdventureMode()) {
            Singleton<MLPAnalyticsManager>.Instance.SetLevelCompleteStatus(levelStatus);
        } else {
            ((MLPInfiniteGameManager)MLPInfiniteGameManager.Instance).ResetInfiniteMode();
        }
        if(sendAnalytics){
            Singleton<MLPAnalyticsManager>.Instance.TrackCompleteLevel(MLPLevelManager.Instance.CurrentLevel);
        }

        yield return new WaitForEndOfFrame();
    }

    protected override void OnEnable() {
        base.OnEnable();
        Init();
    }
    
    public override void ClosePopUp() {
        base.ClosePopUp();
        
        // Every close that keeps this callback ends by loading the map scene after the out
        // animation.
        AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager) {
            Dismiss(false, null);
            QuitLevel();
        };
    }

    public override void BackButtonAction( bool thereArePopUpsInQueue ) {
        CloseButton();
    }
    
    protected override MLPPopUpType GetPortraitType() {
        return MLPPopUpType.RetryLevelPortrait;
    }
    
    protected override MLPPopUpType GetLandscapeType() {
        return MLPPopUpType.RetryLevelLandscape;
    }

    protected void ShowBannerForeground() {
        // Discord is shown only for levels with a non-empty Boss_ID. Otherwise, or when Discord is
        // unassigned, Pinkie is shown.
        if (levelData != null && !String.IsNullOrEmpty(levelData.Boss_ID) && Discord != null) {
            Discord.gameObject.SetActive(true);
        } else if (Pinkie != null) {
            Pinkie.gameObject.SetActive(true);
        }
    }
    
    protected void ShowScore() {
        if (ScoreText != null) {
            // The float score uses the default ToString, so a score of 1500 shows as "1500".
            float score = Singleton<MLPScoreManager>.Instance.CurrentScore;
            ScoreText.text = score.ToString();
        }
    }

    public void CloseButton() {
        ClosePopUp();
    }

    public void RetryButton() {
        // Without a playable life the pop-up closes, hides itself once the animation ends, and
        // opens the lives pop-up instead of retrying.
        if (Singleton<MLPLivesManager>.Instance.CanPlay()) {
            RetryLevel();
        } else {
            ClosePopUp();
            // Assigned after ClosePopUp, so it replaces the callback ClosePopUp set and the switch
            // to the map scene does not run.
            AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager) {

                gameObject.SetActive( false );

                ShowPopUp(MLPPopUpType.LivesPopUp, MLPPopUpType.LivesPopUpLandscape, false, false);
            };
        }
    }

    public void RetryLevel() {
        ClosePopUp();
        // Also replaces ClosePopUp's callback. Adventure mode goes back through the level info
        // pop-up, while other modes reload the scene directly.
        AnimationFinishedCallback = delegate (MLPAnimatorCallbackReceiver uimanager) {

            gameObject.SetActive(false);

            if (MLPGameConfig.Instance.IsAdventureMode()) {
                ShowPopUp(MLPPopUpType.LevelInfoPortrait, MLPPopUpType.LevelInfoLandscape, false, false);
            } else {
                Singleton<MLPLoadingManager>.Instance.ReloadScene();
            }
        };
    }

    public void CheckLoseConditions(AbstractLoseCondition mainLoseCondition) {
        if (Watch != null) {
            // The watch is shown only when the main lose condition is a TimeLoseCondition. A null
            // condition hides it.
            if (mainLoseCondition != null && mainLoseCondition is TimeLoseCondition) {
                Watch.SetActive(true);
            } else {
                Watch.SetActive(false);
            }
        }
    }

    public void QuitLevel() {
        
        if (MLPGameConfig.Instance.IsAdventureMode()) {
			// Adventure quits store a preference flag and the last played level before the scene
			// switch. Infinite mode tracks the score instead.
			PlayerPrefs.SetInt("completed_level_quit_from_close_pref", 1);
			Singleton<MLPPlayerManager>.Instance.SetLastPlayedLevelId(MLPLevelManager.Instance.CurrentLevel);
		} else if (MLPGameConfig.Instance.IsInfiniteMode()) {
			MLPAnalyticsManager.DiscordModeTracker.TrackScore();
		}

		Singleton<MLPLoadingManager>.Instance.SwitchScene(Scenes.MAP_SCENE, false);
    }
    
    public override void OnAnimationFinishedCallback(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnAnimationFinishedCallback(animator, stateInfo, layerIndex);
    }

    //method to set parameters without instance the class
    public static void PreConfig(string _levelStatus, bool _loseLife, bool _sendAnalytics) {
        levelStatus = _levelStatus;
        loseLife = _loseLife;
        sendAnalytics = _sendAnalytics;
    }
}
