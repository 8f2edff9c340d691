/*
 * Shows a daily reward popup built around a spinner wheel. Each enable runs Init, which subscribes
 * to the video reward event, picks the opening animation, finds or creates the spinner, sets up
 * the claim button from whether a daily reward is available, and starts the spin after one second.
 * The first button press (StopSpin) draws the reward and plays the stop animation. Once the
 * spinner reports that it has stopped, the next press records the claim time, tracks it and grants
 * the item before closing. A completed reward video doubles the shown amount and the multiplier.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MLPUISpinnerDailyReward : MLPUIManager
{

    public Text ClaimRewardButtonText;
    public Button ClaimRewardButton;
    public RectTransform ClaimRewardButtonContent;
    public Text NotAvaiableText;
    public Button CloseButton;
    public RectTransform ClaimVideoRewardContent;
    public Image RewardImage;
    public Text RewardCountText;
    public RectTransform RewardCountContent;
    
    public const string VIDEO_REWARD_TRIGGER_IN = "VideoReward";
    public const string VIDEO_REWARD_TRIGGER_READY = "ReadyReward";
    public const string IDLE_TRIGGER = "Idle";
    
    public string SpinnerName = "Spinner";
    
    /// <summary>
    /// Filled by LoadSpinner, either with a spinner already in the scene or with a newly created
    /// one.
    /// </summary>
    protected MLPSpinnerController spinner;

    /// <summary>
    /// Index of the drawn reward, which is also cast to the spinner's stop animation type; set to
    /// -1 until StopSpin draws one.
    /// </summary>
    protected int currentPrize;
    protected string currentRewardId;

    /// <summary>
    /// False while spinning and true once the spinner stops; this flag decides whether a StopSpin
    /// press stops the wheel or claims the reward.
    /// </summary>
    protected bool canClaimReward;
    protected bool isEnabled;
    protected bool isVideoRewardAvailable;
    protected MLPStoreItemData reward;
    /// <summary>
    /// 1 by default and 2 after a rewarded video; it is handed to BuyItem when the reward is
    /// applied.
    /// </summary>
    protected int rewardMultiplier = 1;

    #region unity lyfe cicle

    protected override void OnEnable()
    {
        base.OnEnable();
        Init();
    }

    protected override void OnDisable()
    {
        // Pairs with the subscription in Init, so repeated enable and disable cycles don't pile up
        // handlers.
        MLPVideoRewardManager.OnRewardBasedVideoRewarded -= HandheldOnVideoRewarded;
        base.OnDisable();
    }

    #endregion

    public override void Init()
    {
        base.Init();
        
        MLPVideoRewardManager.OnRewardBasedVideoRewarded += HandheldOnVideoRewarded;
        
        ClaimVideoRewardContent.gameObject.SetActive(false);

        isVideoRewardAvailable = MLPVideoRewardManager.Instance.IsVideoRewardAvaiable();
      
        // A stored 1 means the popup was reopened after an orientation change. In that case the
        // entry animation is skipped and it goes straight to the ready state, using the video
        // variant when a video is available.
        bool showedFromOrientationChanged = PlayerPrefs.GetInt(MLPUIManager.PREF_SHOWED_FROM_ORITENTATION_CHANGED, 0) == 1;
        if (animator != null)
        {
            animator.enabled = true;
            if (!showedFromOrientationChanged)
            {
                animator.SetTrigger(MLPUIManager.TRIGGER_ANIM_IN);
                if (RewardCountContent != null)
                {
                    RewardCountContent.gameObject.SetActive(false);
                }
            }
            else
            {
                if (RewardCountContent != null) RewardCountContent.gameObject.SetActive(true);
                if (isVideoRewardAvailable == false)
                {
                    animator.SetTrigger(MLPUIManager.TRIGGER_ANIM_READY);
                }
                else
                {
                    animator.SetTrigger(VIDEO_REWARD_TRIGGER_READY);
                }
            }
        }

        AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager)
        {
            if (animator != null)
            {
                animator.enabled = true;
            }
        };

        // Reset on every opening, so a previous draw or a doubled multiplier doesn't carry over.
        currentPrize = -1;
        rewardMultiplier = 1;
        canClaimReward = false;
        
        LoadSpinner();
        
        SetupWindow();

        StartCoroutine(StartSpinner());
    }
    
    public override void BackButtonAction(bool thereArePopUpsInQueue = false)
    {

        // Back only works while the spinner is Ready or Spinning; in any other state the press is
        // ignored.
        if (spinner.state == MLPSpinnerState.Ready ||
            spinner.state == MLPSpinnerState.Spinning)
        {
            base.BackButtonAction(thereArePopUpsInQueue);
        }
    }

    private void SetupWindow()
    {
        isEnabled = MLPDailyRewardManager.Instance.IsRewardAvailable();
        canClaimReward = false;
        string text = SmartLocalization.LanguageManager.Instance.GetTextValue("UI_DAILY_REWARD_SPINNER_STOP");

        if (NotAvaiableText != null)
        {
            NotAvaiableText.gameObject.SetActive(!isEnabled);
        }

        if (ClaimRewardButtonContent != null)
        {
            ClaimRewardButtonContent.gameObject.SetActive(isEnabled);
        }

        if (ClaimRewardButton != null)
        {
            SetText(text, isEnabled);       
        }
        
        if (!isEnabled)
        {
            spinner.Disable();
        }
    }


    protected void LoadSpinner()
    {
        // Reuses a spinner already in the scene; otherwise it creates one from the Resources path
        // "UI/" + SpinnerName.
        spinner = FindObjectOfType<MLPSpinnerController>();

        if (spinner == null)
        {
            GameObject spinneResource = Resources.Load<GameObject>("UI/" + SpinnerName);

            if (spinneResource != null)
            {
                spinner = Instantiate(spinneResource).GetComponent<MLPSpinnerController>();
            }
        }

        spinner.Reset();
        spinner.OnSpinStopped += Spinner_OnSpinStopped;
    }

    public void StopSpin()
    {
        // Presses do nothing when no daily reward is available.
        if (isEnabled == false) return;
        if (!canClaimReward)
        {
            // Close stays locked from the moment the reward is drawn until ClaimReward unlocks it
            // again.
            CloseButton.interactable = false;
            currentPrize = GetReward();
            Debug.Log("[MLPUISpinnerDailyReward] stopped with prize: " + currentPrize);
  
            // The random value, between 0.3 and 1.5, is passed to the spinner together with the
            // prize's animation type.
            spinner.PlayAnim((MLPSpinnerAnimType)currentPrize, UnityEngine.Random.Range(0.3f,1.5f));

            // An empty string leaves the label as it is and only disables the button until the
            // spin stops.
            SetText(string.Empty, false);
        }
        else
        {
            ClaimReward();        
        }
    }


    protected void ShowClaimButton()
    {
        // The video offer appears only if a video was available when Init ran.
        if (animator != null && isVideoRewardAvailable)
        {
            ClaimVideoRewardContent.gameObject.SetActive(true);
            animator.enabled = true;
            animator.SetTrigger(VIDEO_REWARD_TRIGGER_IN);
        }
    }

    IEnumerator StartSpinner()
    {
        yield return new WaitForSeconds(1);

        if (spinner != null && isEnabled)
        {
            spinner.PlayAnim(MLPSpinnerAnimType.Spine);
        }
    }

    protected int GetReward()
    {
        int prize = -1;
        reward = MLPDailyRewardManager.Instance.Reward(out currentRewardId, false);
        if (reward != null)
        {
            Debug.Log("[MLPUIDailyRewardPopUp] Reward: " + reward.Id);
            prize = MLPDailyRewardManager.Instance.GetRewardableItemIndex(currentRewardId);

            if (RewardImage != null)
            {
                RewardImage.overrideSprite = reward.ItemImage;
            }
            
            if (RewardCountText != null)
            {
                RewardCountText.text = reward.Amount.ToString();
            }
        }
        else
        {
            // A null reward leads to a recursive redraw, which repeats until the manager returns a
            // reward.
            return GetReward();
        }

        return prize;
    }
    
    protected void SetText(string text, bool enabled = true)
    {
        // A null or empty text leaves the label unchanged, but interactability is always updated.
        if (ClaimRewardButtonText != null && !string.IsNullOrEmpty(text))
        {
            ClaimRewardButtonText.text = text;
        }
        if (ClaimRewardButton != null)
        {
            ClaimRewardButton.interactable = enabled;
        }
    }
    
    private void Spinner_OnSpinStopped()
    {
        Debug.Log("[MLPUISpinnerDailyReward] end spin");
        string text = SmartLocalization.LanguageManager.Instance.GetTextValue("UI_DAILY_REWARD_SPINNER_COLLECT");
        // From now on, the next StopSpin press goes to ClaimReward.
        canClaimReward = true;
        SetText(text);

        if (RewardCountContent != null)
        {
            RewardCountContent.gameObject.SetActive(true);
        }
    
        ShowClaimButton();
    }

    public void ClaimReward()
    {
        CloseButton.interactable = true;

        MLPDailyRewardManager.Instance.SetLastRewardTime(DateTime.Now);

        MLPAnalyticsManager.Instance.TrackReward(reward, MLPVideoRewardManager.Instance.videoRewardState);

        StartCoroutine(ApplyReward(rewardMultiplier));
    }

    public void PlayVideoReward()
    {
        MLPVideoRewardManager.Instance.PlayRewardVideo();
    }   
    
    protected void HandheldOnVideoClosed()
    {
        // If the video closed without completing, the shared video state is set to -1.
        if (MLPVideoRewardManager.Instance.hasVideoRewardComplete == false)
        {
            MLPVideoRewardManager.Instance.videoRewardState = -1;
            MLPVideoRewardManager.Instance.hasVideoRewardComplete = false;
        }
    }

    protected void HandheldOnVideoRewarded(string type, double amount)
    {
        MLPVideoRewardManager.Instance.hasVideoRewardComplete = true;
        MLPVideoRewardManager.Instance.videoRewardState = 1;

        if (animator != null)
        {
            animator.SetTrigger(IDLE_TRIGGER);
        }

        rewardMultiplier = 2;
        // The shown amount is read back and multiplied, so "50" becomes "100"; the text must hold
        // a plain integer.
        int finalPrize = int.Parse(RewardCountText.text);
        finalPrize *= rewardMultiplier;

        if (RewardCountText != null)
        {
            RewardCountText.text = finalPrize.ToString();
        }
    }

    IEnumerator ApplyReward(int multiplier)
    {
        //apply the reward to the user
        MLPStoreManager.Instance.BuyItem(currentRewardId, false,MLPAnalyticsData.MLPStoreAnalyticsData.StoreSource.None, multiplier);
        // Disables the button so it can't be pressed again during the 0.3 seconds before the popup
        // closes.
        SetText(string.Empty, false);
        yield return new WaitForSeconds(0.3f);
        ClosePopUp();
    }

    public override void ClosePopUp()
    {
        // Removes the stop and video handlers when closing; the spinner object itself is destroyed
        // in Dismiss.
        if (spinner != null)
        {
            spinner.Close();
            spinner.OnSpinStopped -= Spinner_OnSpinStopped;
        }
        MLPVideoRewardManager.OnRewardBasedVideoRewarded -= HandheldOnVideoRewarded;
        base.ClosePopUp();
    }

    public override void Dismiss(bool clearQueue = false, Action<MLPAnimatorCallbackReceiver> DismissCallback = null)
    {
        if (spinner != null)
        {
            Destroy(spinner.gameObject);
        }
        base.Dismiss(clearQueue, DismissCallback);
    }
}
