/*
 * Shows a popup when the player overtakes a Facebook friend, with the friend's name and avatar,
 * the player's avatar, a localized message and a share or continue button. One friend id and a
 * level id arrive through PlayerPrefs. Init reads them on each enable, deletes the keys, resolves
 * the friend and level, and fills the HUD. Share posts only when both were resolved, then always
 * closes. The close callback re-selects the map level and dismisses the popup.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup shown when the current user moves forward in the global leaderboard when
/// a friend of the player is passed
/// </summary>
public class MLPFriendPassedPopUp : MLPUIManager
{
    /// <summary>
    /// PlayerPrefs keys holding the passed friend's id and the level id. They are deleted as soon
    /// as Init reads them.
    /// </summary>
    public const string FRIEND_PASSED_ID_PREF = "friend_passed_id_pref";
    public const string FRIEND_PASSED_LEVEL_ID_PREF = "friend_passed_level_id_pref";

    /// <summary>
    /// A localized format string whose placeholder receives the colored friend name.
    /// </summary>
    public const string MESSAGE_KEY = "UI_FRIEND_PASSED_MESSAGE_DOWN";

    // playerName
    public Text friendShortName;
    // playersName
    public Text Message;

    public Image    FriendAvatar;
    public Image    RealFriendAvatar;

    public Image    PlayerAvatar;
    public Image    RealPlayerAvatar;

    public Text     ButtonText;

    protected string            friendName;
    /// <summary>
    /// Resolved through the social manager. It stays null when no id was saved or the id is
    /// unknown.
    /// </summary>
    protected MLPSocialPlayer   friend;
    protected MLPLevelData      level;

    public override void Init ()
    {
        // Init Base
        base.Init ();

        // Get Player Data
        string friendId = PlayerPrefs.GetString (FRIEND_PASSED_ID_PREF, null);
        // -1 is the default when the key is missing, and it skips the level lookup below.
        int levelId = PlayerPrefs.GetInt (FRIEND_PASSED_LEVEL_ID_PREF, -1);

        // Delete saved data
        PlayerPrefs.DeleteKey (FRIEND_PASSED_ID_PREF);
        // Removing the keys makes the data one-shot for this display.
        PlayerPrefs.DeleteKey (FRIEND_PASSED_LEVEL_ID_PREF);

        // Get data from social manager
        if (friendId != null)
        {
            friend             = Singleton<MLPSocialManager>.Instance.GetFriend (MLPSocialNetwork.Facebook, friendId);
        }

        // Get level info
        if (levelId != -1)
        {
            level = MLPLevelManager.Instance.GetLevelInfo (levelId);
        }

        // Fill HUD
        InitHUD ();
    }

    protected override void OnEnable ()
    {
        base.OnEnable ();

        // Init runs on every enable so saved prefs are read each time the popup appears.
        Init ();
    }

    /// <summary>
    /// Closes the popup
    /// </summary>
    public override void ClosePopUp()
    {
        base.ClosePopUp ();

        // restore the animation to original
        AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager)
        {
            // Both the map selection and the dismissal wait until the callback fires.
            Singleton<MLPMapUIManager>.Instance.SelectLevel (Singleton<MLPMapUIManager>.Instance.CurrentMapBase);
            Dismiss (false, null);
        };
    }

    protected override MLPPopUpType GetPortraitType()
    {
        return MLPPopUpType.PassFriend;
    }

    protected override MLPPopUpType GetLandscapeType()
    {
        return MLPPopUpType.PassFriendLandscape;
    }

    ///
    /// HUD Logic
    /// 

    /// <summary>
    /// Initializes the hud
    /// </summary>
    protected void InitHUD ()
    {
        // Each part checks its own data, so a missing friend leaves the name and avatar untouched
        // while the player's avatar can still be set.
        ShowFriendName ();
        ShowFriendAvatar ();
        ShowPlayerAvatar ();

        if (ButtonText != null)
        {
            // The label follows the Facebook login state, choosing share or continue.
            if (Singleton<MLPSocialManager>.Instance.IsLoggedIn (MLPSocialNetwork.Facebook))
            {
                ButtonText.text = LanguageManager.Instance.GetTextValue ("UI_BEAT_FRIEND_SHAREBTN");
            }
            else
            {
                ButtonText.text = LanguageManager.Instance.GetTextValue ("UI_LEVEL_COMPLETE_CONTINUEBTN");
            }
        }
    }

    /// <summary>
    /// Shows the friend name
    /// </summary>
    protected void ShowFriendName ()
    {
        if (friend != null)
        {
            string name = friend.FirstName;

            // Show Name
            SetNameTexts (name);
        }
    }

    /// <summary>
    /// Shows the friend avatar
    /// </summary>
    protected void ShowFriendAvatar ()
    {
        // Only FriendAvatar and friend are checked. RealFriendAvatar is used as assigned.
        if (FriendAvatar != null && friend != null)
        {
            Sprite sprite = friend.GetAvatarSprite ();

            FriendAvatar.overrideSprite = sprite;
            RealFriendAvatar.overrideSprite = sprite;

            // When the friend has a loaded Avatar, the real avatar image is shown in place of the
            // plain one.
            if (friend.Avatar != null)
            {
                FriendAvatar.gameObject.SetActive(false);
                RealFriendAvatar.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Show the  player avatar
    /// </summary>
    protected void ShowPlayerAvatar ()
    {
        MLPSocialPlayer player = Singleton<MLPSocialManager>.Instance.GetPlayer (MLPSocialNetwork.Facebook);

        if (PlayerAvatar != null && player != null)
        {
            Sprite sprite = player.GetAvatarSprite ();

            if (PlayerAvatar != null)
            {
                PlayerAvatar.overrideSprite = sprite;
            }

            if (RealPlayerAvatar != null)
            {
                RealPlayerAvatar.overrideSprite = sprite;
            }

            // The same visibility swap is applied to the player's two images.
            if (player.Avatar != null)
            {
                PlayerAvatar.gameObject.SetActive(false);
                RealPlayerAvatar.gameObject.SetActive(true);
            }
        }
    }


    protected void SetNameTexts(string name)
    {
        friendShortName.text = name;
        // The name is wrapped in a yellow rich-text color tag before it is placed into the message
        // format.
        friendName = "<Color=#ffff00ff>" + name + "</Color>";
        if (Message != null)
        {
            Message.text = string.Format (LanguageManager.Instance.GetTextValue (MESSAGE_KEY), friendName);
        }
    }

    /// <summary>
    /// Button callback to share
    /// </summary>
    public void Share()
    {
        if (friend != null && level != null)
        {
            // The friend and level ids are sent to the Facebook share. The popup closes either
            // way.
            Singleton<MLPSocialManager>.Instance.ShareFriendPassed (MLPSocialNetwork.Facebook, friend.Id, level.Id);
        }

        ClosePopUp ();
    }
}
