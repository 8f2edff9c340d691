using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the level complete confetti before the level complete popup.
/// </summary>
public class MLPLevelCompleteConfetti : MLPUIManager
{
    public GameObject   AnimationPrefab;
    protected GameObject   AnimationObject;
    public Image        LevelCompleteImageText;
    public float        TimeInScreen = 3f;

    protected string levelCompleteKey = "Level-Complete";

    public override void Init ()
    {
        // Init Base
        base.Init ();

        // Set Text from atlas
        if (LevelCompleteImageText != null)
        {
            LevelCompleteImageText.overrideSprite = Singleton<MLPSpriteProvider>.Instance.GetAtlasSprite (SpriteAtlas.PartyText, levelCompleteKey);
        }

        // Instance Animation
        if (AnimationObject == null)
        {
            // The animation is created once and then kept, so later enables do not spawn another.
            AnimationObject = InstantiateAnimation ();
        }

        // Dismiss after
        Invoke ("ChangePopUp", TimeInScreen);
    }

    protected override void OnEnable ()
    {
        // Here Init runs before base.OnEnable, so the close timer is scheduled on every enable.
        Init ();

        base.OnEnable ();
    }

    protected override void OnDisable ()
    {
        base.OnDisable();

    }

    /// <summary>
    /// Gets the type of the pop up.
    /// </summary>
    /// <returns>The pop up type.</returns>
    protected override MLPPopUpType GetPortraitType()
    {
        return MLPPopUpType.LevelCompleteConfetti;
    }

    /// <summary>
    /// Gets the type of the pop up.
    /// </summary>
    /// <returns>The pop up type.</returns>
    protected override MLPPopUpType GetLandscapeType()
    {
        return MLPPopUpType.LevelCompleteConfettiLandscape;
    }

    /// <summary>
    /// overrides the parent method as this popup has its own workflow to follow
    /// </summary>
    public override void BackButtonAction(bool thereArePopUpsInQueue)
    {
        // The back button is ignored so the timed sequence of confetti, close, then level complete
        // is not cut short.
        Debug.LogWarning("[MLPLevelCompleteConfetti] Ignoring BackButton");
    }

    private GameObject InstantiateAnimation ()
    {
        GameObject anim = null;

        anim                        = (GameObject)Instantiate (AnimationPrefab);

        return anim;
    }
	
    /// <summary>
    /// This is called by name through Invoke, so renaming it silently stops the timer.
    /// </summary>
    protected void ChangePopUp()
    {
        ClosePopUp ();
    }

    public override void ClosePopUp()
    {
        base.ClosePopUp ();

        // restore the animation to original
        AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager)
        {
            // The level complete popup appears 0.3 s after the close animation, through the method
            // name string.
            Invoke ("ShowLevelComplete", 0.3f);
        };
    }

    private void ShowLevelComplete()
    {
        ShowPopUp (MLPPopUpType.LevelCompletePortrait, MLPPopUpType.LevelCompleteLandscape, true, false, GM3ScreenOrientation.None, false);
    }
}
