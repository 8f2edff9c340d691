/*
 * Shows the result after the player beats one or more Facebook friends' scores on a level: the
 * player's avatar and score, the friend's avatar, score and a localized message, plus a share or
 * continue button. The friend ids and level id arrive through PlayerPrefs. Init reads them on
 * every enable, deletes the keys, resolves the ids into a sorted friend list and the level data,
 * then fills the HUD. On an orientation change the keys are written back before the popup is shown
 * again, so the next Init finds the same data.
 */
using SmartLocalization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup shown when the user defeat a friend result
/// </summary>
public class MLPBeatFriendPopUp : MLPUIManager
{
    /// <summary>
    /// PlayerPrefs keys that carry this popup's input. Init consumes them and
    /// HandLeOnOrientationChanged restores them.
    /// </summary>
    public const string FRIEND_BEATEN_IDS_PREF = "friend_beaten_ids_pref";
    public const string FRIEND_BEATEN_LEVEL_PREF = "friend_beaten_level_pref";

    /// <summary>
    /// friendIds holds several ids joined by this character. For example, "a,b" is split into two
    /// GetFriend lookups.
    /// </summary>
    public const char FRIEND_ID_SEPARATOR = ',';

    /// <summary>
    /// Localized format strings. SetFriendTexts puts the colored friend name into the main one, a
    /// second name or a count into one of the alternatives, and the level id into the suffix.
    /// </summary>
    public const string MESSAGE_MAIN_KEY = "UI_BEAT_FRIEND_MESSAGE_DOWN01";
    public const string MESSAGE_ALT1_KEY = "UI_BEAT_FRIEND_MESSAGE_DOWN02";
    public const string MESSAGE_ALT2_KEY = "UI_BEAT_FRIEND_MESSAGE_DOWN03";
    public const string MESSAGE_SUFFIX_KEY = "UI_BEAT_FRIEND_MESSAGE_DOWN_LEVEL";
    public const string YOU_KEY = "UI_BEAT_FRIEND_YOU";

    public Text         UserPoints;
    public Image        UserAvatar;
    public Image        RealUserAvatar;

    public Text         FriendShortName;
    public Text         Message;
    public Image        FriendAvatar;
    public Image        RealFriendAvatar;

    public Text         ShareText;

    protected string                    friendName;
    /// <summary>
    /// -1 means no level was passed. Init then leaves level unresolved.
    /// </summary>
    protected int                       levelId = -1;
    protected MLPLevelData              level;

    /// <summary>
    /// The friends that could be resolved from friendIds, sorted for levelId. The HUD shows the
    /// last entry and Share sends the first.
    /// </summary>
    protected List<MLPSocialPlayer>     friendsBeaten;
    /// <summary>
    /// The raw joined id string is kept so the orientation handler can save it back to PlayerPrefs
    /// unchanged.
    /// </summary>
    protected string                    friendIds;

    /// <summary>
    /// Setups the popup
    /// </summary>
    public override void Init ()
    {
        // Get Player Data
        friendIds   = PlayerPrefs.GetString (FRIEND_BEATEN_IDS_PREF, null);
        // When the key is absent, friendIds falls back to null and levelId to -1, and both skip
        // their branches below.
        levelId     = PlayerPrefs.GetInt    (FRIEND_BEATEN_LEVEL_PREF, -1);

        // Delete saved data
        PlayerPrefs.DeleteKey (FRIEND_BEATEN_IDS_PREF);
        // The keys are removed right after reading, so the data is shown only once. A later enable
        // finds nothing unless the keys were written again.
        PlayerPrefs.DeleteKey (FRIEND_BEATEN_LEVEL_PREF);

        // Get data from social manager
        if (friendIds != null)
        {
            friendsBeaten           = new List<MLPSocialPlayer>();
            // Splitting a non-null string always yields at least one element, even for an empty
            // string.
            string[] friends_ids    = friendIds.Split (FRIEND_ID_SEPARATOR);

            if (friends_ids != null && friends_ids.Length > 0)
            {
                foreach (string friendId in friends_ids)
                {
                    // Ids that GetFriend cannot resolve are skipped, so friendsBeaten can be
                    // shorter than the id list or empty.
                    MLPSocialPlayer friend = Singleton<MLPSocialManager>.Instance.GetFriend (MLPSocialNetwork.Facebook, friendId);

                    if (friend != null)
                    {
                        friendsBeaten.Add (friend);
                    }
                }
            }

            // Sort friends beaten
            friendsBeaten.Sort (new MLPSocialManager.MLPSocialPlayerLevelScoreComparer (levelId));
        }

        // Get level info
        if (levelId >= 0)
        {
            // If the level cannot be found, level stays null, and ShowFriendData and Share then do
            // nothing with the friends.
            level = MLPLevelManager.Instance.GetLevelInfo (levelId);
        }

        // Init Base
        base.Init ();

        // Fill HUD
        InitHUD ();
    }

    protected override void OnEnable ()
    {
        base.OnEnable ();

        // Init runs on every enable, which is how freshly saved prefs reach the HUD each time the
        // popup is shown.
        Init ();
    }

    /// <summary>
    /// Closes the popup
    /// </summary>
    public override void ClosePopUp()
    {
        base.ClosePopUp ();
        // restore the animation to original
        AnimationFinishedCallback = (uimanager)=>
            {
                // Set after base.ClosePopUp, so when the callback fires this popup is dismissed.
                Dismiss (false, null);
            };
        // Unlike the dismissal, the map level selection happens immediately rather than when the
        // callback fires.
        Singleton<MLPMapUIManager>.Instance.SelectLevel (Singleton<MLPMapUIManager>.Instance.CurrentMapBase);
    }

    ///
    /// HUD
    /// 


    /// <summary>
    /// Initializes the hud
    /// </summary>
    protected void InitHUD ()
    {
        // avatars
        ShowUserAvatar ();
        // The user's score comes from the score manager, not from the social data.
        ShowUserData ();
        ShowFriendAvatar ();
        // This fills the name, points and message only when friends and level data are both
        // available.
        ShowFriendData ();

        // When logged in to Facebook the button reads as share, otherwise as continue. Share
        // behaves the same way, sending only when it has data.
        if (ShareText != null)
        {
            if (Singleton<MLPSocialManager>.Instance.IsLoggedIn (MLPSocialNetwork.Facebook))
            {
                ShareText.text = LanguageManager.Instance.GetTextValue ("UI_BEAT_FRIEND_SHAREBTN");
            }
            else
            {
                ShareText.text = LanguageManager.Instance.GetTextValue ("UI_LEVEL_COMPLETE_CONTINUEBTN");
            }
        }
    }

    /// <summary>
    /// Shows the friend name and points
    /// </summary>
    protected void ShowFriendData ()
    {
        // level is required because SetFriendTexts formats level.Id, and the friend's score is
        // looked up for that level.
        if (friendsBeaten != null && friendsBeaten.Count > 0 && level != null)
        {
            // the closest friend is the last one
            MLPSocialPlayer friend = friendsBeaten [friendsBeaten.Count - 1];

            if (friend != null)
            {
                // The friend's stored score for this level is formatted through
                // MLPUIUtils.GetUINumber before it is displayed.
                SetFriendTexts (friend.FirstName, MLPUIUtils.GetUINumber (friend.GetLevelScore (level.Id)));
            }
        }
    }

    /// <summary>
    /// Shows the friend avatar
    /// </summary>
    protected void ShowFriendAvatar ()
    {
        if (friendsBeaten != null && friendsBeaten.Count > 0 && FriendAvatar != null)
        {
            MLPSocialPlayer target_friend       = friendsBeaten [friendsBeaten.Count - 1];

            if (target_friend != null)
            {
                // Both image slots get the same sprite. Which slot is visible is decided just
                // below.
                Sprite sprite = target_friend.GetAvatarSprite ();

                if (FriendAvatar != null)
                {
                    FriendAvatar.overrideSprite = sprite;
                }

                if (RealFriendAvatar != null)
                {
                    RealFriendAvatar.overrideSprite = sprite;
                }

                if (target_friend.Avatar != null)
                {
                    // When the friend has a loaded Avatar, the plain image is hidden and the real
                    // avatar image is shown. Otherwise their active states are left as they are.
                    FriendAvatar.gameObject.SetActive(false);
                    RealFriendAvatar.gameObject.SetActive(true);
                }
            }
        }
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

            if (target_player.Avatar != null)
            {
                // Same swap as for the friend: a loaded Avatar switches the display to
                // RealUserAvatar.
                UserAvatar.gameObject.SetActive(false);
                RealUserAvatar.gameObject.SetActive(true);
            }
        }
    }

    protected void ShowUserData ()
    {
        float points = Singleton<MLPScoreManager>.Instance.CurrentScore;

        if (UserPoints != null)
        {
            // Two lines: the localized "you" label, then the formatted current score.
            UserPoints.text = LanguageManager.Instance.GetTextValue (YOU_KEY) + "\n" + MLPUIUtils.GetUINumber (points);
        }
    }

    /// <summary>
    /// Sets friend name and score in message
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="score">Score.</param>
    protected void SetFriendTexts (string name, string points)
    {
        if (name != null)
        {
            // Show Player Name
            FriendShortName.text = name;
            // Show Points
            FriendShortName.text += "\n" + points;

            // Show Message
            friendName      = "<Color=#ffff00ff>" + name + "</Color>";
            // The name is wrapped in a yellow rich-text color tag before it fills the main
            // message's placeholder.
            Message.text    = string.Format (LanguageManager.Instance.GetTextValue (MESSAGE_MAIN_KEY), friendName);

            // The count picks the extra sentence. With 3 friends, the second alternative is added
            // with 3 - 1 = 2. With 2 friends, the first alternative is added with the name at
            // index 0. With 1 friend, nothing extra is added.
            if (friendsBeaten.Count > 2)
            {
                Message.text += " " + string.Format (LanguageManager.Instance.GetTextValue (MESSAGE_ALT2_KEY), (friendsBeaten.Count - 1));
            }
            else if (friendsBeaten.Count > 1)
            {
                string previousFriendName   = "<Color=#ffff00ff>" + friendsBeaten [friendsBeaten.Count - 2].FirstName + "</Color>";
                Message.text                += " " + string.Format (LanguageManager.Instance.GetTextValue (MESSAGE_ALT1_KEY), previousFriendName);
            }

            // The level id is always appended last, after any alternative sentence.
            Message.text += " " + string.Format (LanguageManager.Instance.GetTextValue (MESSAGE_SUFFIX_KEY), level.Id);
        }
    }
 
    /// <summary>
    /// Button callback to share
    /// </summary>
    public void Share()
    {
        if (friendsBeaten != null && friendsBeaten.Count > 0 && level != null)
        {
            // The first sorted friend is shared, while the HUD displays the last one. The popup
            // closes whether or not anything was shared.
            Singleton<MLPSocialManager>.Instance.ShareFriendBeaten(MLPSocialNetwork.Facebook, friendsBeaten [0].Id, level.Id);
        }
        ClosePopUp();
    }

    protected override void HandLeOnOrientationChanged (GM3ScreenOrientation newOrientation)
    {
        base.HandLeOnOrientationChanged (newOrientation);

        // Set Player Data
        if (friendIds != null && levelId >= 0)
        {
            // The keys are restored because Init deleted them. Without this, the popup shown for
            // the new orientation would find no friend or level data.
            PlayerPrefs.SetString (FRIEND_BEATEN_IDS_PREF, friendIds);
            PlayerPrefs.SetInt (FRIEND_BEATEN_LEVEL_PREF, levelId);
        }

        // This shows the portrait or landscape variant for the new orientation.
        ShowPopUp (MLPPopUpType.BeatFriend, MLPPopUpType.BeatFriendLandscape, true, true, newOrientation, false);
    }
}
