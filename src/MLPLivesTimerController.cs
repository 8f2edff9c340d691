/*
 * Shows the player's life count and a countdown, reading everything from MLPLivesManager each
 * frame. With limited lives, the countdown is the time to the next life and the refill button
 * shows. With infinite lives, the countdown is the time until they end, the life count is hidden
 * and the infinite icon shows. A countdown that formats to an empty string is replaced by the
 * localized full text. Init must run before Update, so the manager is initialized and the starting
 * life count is recorded for the add-life effect.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class MLPLivesTimerController : MonoBehaviour {
    protected const string TIMER_FORMAT = "{0:D2}:{1:D2}:{2:D2}";
    protected const string MINUTES_FORMAT = "{0:D2}:{1:D2}";
    protected const string SECONDS_FORMAT = "{0:D2}";
    protected const string LIVES_FULL = "Full";
    protected const string LIVES_FULL_TEXT_KEY = "UI_LIVES_FULL";
    public Text TimerText;
    public Text LivesText;
    public Image InfiniteImage;
    public Animator FxAnimator;
    protected const string ADD_LIVES_TRIGGER = "Add_Lives_Fx";
    public RectTransform RefillButton;

    /// <summary>
    /// The last life count the add-life effect played for. It starts at the count read in Init and
    /// only ever rises.
    /// </summary>
    protected int lives;
    protected int CurrentLives;
    protected int MaxLives;
    protected double TimeToNextLife;
    protected double TimeToEndInfiniteLives;

    public void Init()
    {
        Singleton<MLPLivesManager>.Instance.Init();
        bool hasKey = LanguageManager.Instance.HasKey(LIVES_FULL_TEXT_KEY);
        CurrentLives = Singleton<MLPLivesManager>.Instance.CurrentLives;
        lives = CurrentLives;
        MaxLives = Singleton<MLPLivesManager>.Instance.MaxLives;

        // Only the timer for the current mode is refreshed. The other keeps its last value, which
        // ShowTime ignores because it checks the mode again.
        if (Singleton<MLPLivesManager>.Instance.haveInfiniteLives)
        {
            UpdateTimeToEndInfiniteLives();
        }
        else
        {
            UpdateTimeToNextLife();
        }
    }

    void Update()
    {
        if (Singleton<MLPLivesManager>.Instance.haveInfiniteLives)
        {
            UpdateTimeToEndInfiniteLives();
        }
        else
        {
            UpdateTimeToNextLife();
        }
        UpdateLives();
        ShowTime();
        ShowLives();
    }

    protected void UpdateTimeToNextLife()
    {
        TimeToNextLife = Singleton<MLPLivesManager>.Instance.TimeToNextLife();
    }

    protected void UpdateTimeToEndInfiniteLives()
    {
        TimeToEndInfiniteLives = Singleton<MLPLivesManager>.Instance.TimeToEndInfiniteLives();
    }

    protected void UpdateLives()
    {
        CurrentLives = Singleton<MLPLivesManager>.Instance.CurrentLives;
        MaxLives = Singleton<MLPLivesManager>.Instance.MaxLives;
    }

    protected void ShowTime() {
        if (TimerText != null) {
            bool showRefill = false;
            // Values of zero or more are formatted. A negative value falls through to the empty
            // string, and therefore to the full text.
            if (TimeToNextLife >= 0 && !Singleton<MLPLivesManager>.Instance.haveInfiniteLives)
            {
                TimerText.text = GetTimerText(TimeToNextLife);
                showRefill = true;
            }
            else if (TimeToEndInfiniteLives >= 0 && Singleton<MLPLivesManager>.Instance.haveInfiniteLives)
            {
                TimerText.text = GetTimerText(TimeToEndInfiniteLives);
            }
            else
            {
                TimerText.text = string.Empty;
            }

            // GetTimerText returns an empty string below one second, so 0.4 s left shows the full
            // text and hides the refill button.
            if (string.IsNullOrEmpty(TimerText.text)) {
                TimerText.text = LanguageManager.Instance.GetTextValue(LIVES_FULL_TEXT_KEY);
                showRefill = false;
            }
            if (RefillButton != null) {
                RefillButton.gameObject.SetActive(showRefill);
            }
            TimerText.gameObject.SetActive(true);
        }
    }
     protected void ShowLives()
     {
         if (!Singleton<MLPLivesManager>.Instance.haveInfiniteLives)
         {
             if (LivesText != null) {
                 LivesText.gameObject.SetActive(!Singleton<MLPLivesManager>.Instance.haveInfiniteLives);
                 LivesText.text = CurrentLives.ToString();
                 // The effect plays only when the count exceeds the recorded one, for example
                 // going from 3 to 4, and only if FxAnimator is set. Drops are not recorded, so
                 // after a fall from 4 to 3 the effect does not play again until the count passes
                 // 4.
                 if (lives < CurrentLives && FxAnimator != null) {
                     FxAnimator.enabled = true;
                     FxAnimator.SetTrigger(ADD_LIVES_TRIGGER);
                     // Passes the animator to MLPUIUtils to be disabled after 1f, so it stays on
                     // only around the effect.
                     MLPUIUtils.DisableAnimator(FxAnimator, 1f);
                     lives = CurrentLives;
                 }
             }
             if (InfiniteImage != null) {
                 InfiniteImage.gameObject.SetActive(Singleton<MLPLivesManager>.Instance.haveInfiniteLives);            
             }
         }
         else
         {
             if (LivesText != null) {
                 LivesText.gameObject.SetActive(!Singleton<MLPLivesManager>.Instance.haveInfiniteLives);                
             }
             if (InfiniteImage != null) {
                 InfiniteImage.gameObject.SetActive(Singleton<MLPLivesManager>.Instance.haveInfiniteLives);            
             }
         }
    }

    protected string GetTimerText(double seconds) {
        System.TimeSpan t = System.TimeSpan.FromSeconds(seconds);
        string answer = string.Empty;
        // t.Hours excludes whole days, so 90000 s (1 day and 1 hour) shows as 01:00:00.
        if (t.Hours <= 0)
        {
            if (t.Minutes > 0)
            {
                // 125 s gives "02:05". 5 s takes the next branch and gives "00:05". 3725 s goes to
                // the hour branch and gives "01:02:05".
                answer = string.Format(MINUTES_FORMAT, t.Minutes, t.Seconds);
            }
            else if (t.Seconds > 0)
            {
                answer = string.Format(MINUTES_FORMAT, 0, t.Seconds);
            }
            else
            {
                answer = string.Empty;
            }
        }
        else
        {
            answer = string.Format(TIMER_FORMAT, t.Hours, t.Minutes, t.Seconds);
        }
        return answer;
    }
}
