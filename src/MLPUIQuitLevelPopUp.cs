/*
 * Pop-up shown over a running level that freezes play while open and offers to resume or abandon
 * the level. On enable it pauses Match3BoardGameLogic and disables the board. Both buttons trigger
 * the out animation and store an AnimationFinishedCallback, so the chosen action runs only after
 * that callback fires. Continue dismisses with queue clearing and unpauses the board. Quit
 * dismisses without clearing the queue and opens the retry pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPUIQuitLevelPopUp : MLPUIManager {
    public MLPUIQuitLevelPopUp() {
    }
    protected override void OnEnable() {
        Match3BoardGameLogic.Instance.Pause(true);
        Match3BoardGameLogic.Instance.SetBoardEnabledState(false);
        base.OnEnable();
        Init();
    }

    /// <summary>
    /// The back button acts as Continue, so backing out resumes the level.
    /// </summary>
    public override void BackButtonAction(bool thereArePopUpsInQueue) {
        ContinueButton();
    }
    protected override MLPPopUpType GetPortraitType() {
        return MLPPopUpType.QuitLevel;
    }
    protected override MLPPopUpType GetLandscapeType() {
        return MLPPopUpType.QuitLevelLandscape;
    }
    
    public void ContinueButton() {
        if(animator != null) {
            animator.enabled = true;
            animator.SetTrigger(TRIGGER_ANIM_OUT);
        }
        AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager) {
            ContinueLevel();
        };
    }
    public void QuitButton() {
        if(animator != null) {
            animator.enabled = true;
            animator.SetTrigger(TRIGGER_ANIM_OUT);
        }
        AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager) {
            QuitLevel();
        };
    }

    public void QuitPopup()
    {
        Dismiss(true, null);

        Match3BoardGameLogic.Instance.Pause(false);
        Match3BoardGameLogic.Instance.SetBoardEnabledState(true);        
    }
    
    public void ContinueLevel() {
        Dismiss(true,null);

        Match3BoardGameLogic.Instance.Pause(false);
        Match3BoardGameLogic.Instance.SetBoardEnabledState(true);

        
    }
    
    public void QuitLevel() {
        Dismiss(false, null);
        // The static configuration is set before ShowPopUp because the retry pop-up reads these
        // values while it initialises.
        MLPUIRetryLevelPopUp.PreConfig("Exit", true, true);
        ShowPopUp(MLPPopUpType.RetryLevelPortrait, MLPPopUpType.RetryLevelLandscape, true, false);
    }
}
