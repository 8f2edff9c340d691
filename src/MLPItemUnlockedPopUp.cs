/*
 * Shows an item-unlocked popup for the selected level, or a first-day prize in its place when one
 * is owed. SetItemImage picks the level from a pref, maps the level's item name to a prefab and
 * places it in the container. FillTexts then uses the item it chose. The button claims the prize,
 * starts a Facebook share or closes the popup. A finished share arrives through the OnShare event
 * and closes the popup. The close callback claims any still-owed prize, sets the level, plays a
 * sound and opens the level info popup.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls unlock item popup
/// </summary>
public class MLPItemUnlockedPopUp : MLPUIManager
{
    /// <summary>
    /// The base Resources folder for the item prefabs. PrefabsPath appends a prefab name to it.
    /// </summary>
    public const string POWERUP_UNLOCKED_PREFAB_PATH    = "Store/BuyItemPopUp/";
    public const string TITLE_KEY_UNLOCK_ITEM           = "UI_ITEM_UNLOCKED_TITLE";
    public const string TITLE_KEY_FIRST_PRIZE           = "UI_BEAT_FRIEND_MESSAGE_UP";
    public const string DESCRIPTION_KEY_FIRST_PRIZE     = "UI_FIRST_PRIZE_DESCRIPTION";

    /// <summary>
    /// The Resources path loaded in place of the item prefab while the first-day prize is owed.
    /// </summary>
    public const string FIRST_PRIZE_PREFAB_PATH         = "Store/BuyItemPopUp/FirstPrize";

    // HUD References
    public RectTransform    ItemImageContainer;
    public Text             TitleText;
    public Text             ButtonText;
    public Text             ItemTitle;
    public Text             ItemDescription;
    public Text             CounterText;
    public GameObject       CloseButton;

    /// <summary>
    /// The item name taken from the level data by SetItemImage. FillTexts and the share call read
    /// it afterwards.
    /// </summary>
    protected string itemToShow;
    /// <summary>
    /// This array runs parallel to PrefabsPath: the name at index i selects the path at index i.
    /// For example, "powerup_column" at index 2 maps to POWERUP_UNLOCKED_PREFAB_PATH +
    /// "HUD_RainbowDash". "None" maps to the bare folder path.
    /// </summary>
    protected string[] ItemsToShow = new string[] { "None", "powerup_single", "powerup_column", "powerup_row", "powerup_square", "powerup_changecolor", "powerup_destroycolor" };
    protected string[] PrefabsPath = new string[] { POWERUP_UNLOCKED_PREFAB_PATH, POWERUP_UNLOCKED_PREFAB_PATH + "HUD_AppleJack", POWERUP_UNLOCKED_PREFAB_PATH + "HUD_RainbowDash", POWERUP_UNLOCKED_PREFAB_PATH + "HUD_Fluttershy",
                                                        POWERUP_UNLOCKED_PREFAB_PATH + "HUD_PinkiePie", POWERUP_UNLOCKED_PREFAB_PATH + "HUD_Rarity", POWERUP_UNLOCKED_PREFAB_PATH + "HUD_Twilight" };

    /// <summary>
    /// This keeps its old value when the selected level cannot be found. It is used for SetLevel
    /// and sharing.
    /// </summary>
    protected int currentLevelId = -1;

    /// <summary>
    /// Overrides OnEnable from UIElement
    /// </summary>
    protected override void OnEnable ()
    {
        base.OnEnable ();

        // Subscribe to Callbacks
        MLPSocialManager.OnShare += HandleOnShare;

        // The handler is subscribed before Init, and OnDisable removes it. This pairing keeps the
        // static event from holding the popup or calling it twice.
        Init ();
    }

    /// <summary>
    /// Overrides OnDisable from UIElement
    /// </summary>
    protected override void OnDisable ()
    {
        base.OnDisable();

        // Unsubscribe callbacks
        MLPSocialManager.OnShare -= HandleOnShare;
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    public override void Init ()
    {
        // Init Base
        base.Init ();

        if (ItemImageContainer != null)
        {
            // SetItemImage also sets itemToShow and currentLevelId. Without a container those keep
            // their previous values when FillTexts runs.
            SetItemImage ();
        }

        FillTexts ();
    }

    public override void ClosePopUp()
    {
        base.ClosePopUp ();

        // restore the animation to original
        AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager)
            {
                // The prize is claimed here if it is still owed, for example when the popup closes
                // by a path other than ContinueButton.
                if (MLPUIUtils.MustClaimFirstDayPrize())
                {
                    MLPUIUtils.ClaimFirstDayPrize();
                }

                // This re-sets the level chosen in SetItemImage before the level info popup is
                // opened.
                MLPLevelManager.Instance.SetLevel (currentLevelId);
                Singleton<SoundManager>.Instance.Play (OpenSoundEffect);
                MLPUIManager.ShowCorrectPopUp (MLPPopUpType.LevelInfoPortrait, MLPPopUpType.LevelInfoLandscape, true);
            };
    }

    protected override MLPPopUpType GetPortraitType()
    {
        return MLPPopUpType.ItemUnlocked;
    }

    protected override MLPPopUpType GetLandscapeType()
    {
        return MLPPopUpType.ItemUnlockedLandscape;
    }


    ///
    /// HUD Logic
    /// 


    /// <summary>
    /// Sets the item image
    /// </summary>
    protected void SetItemImage ()
    {
        string prefabPath                       = string.Empty;
        // The level comes from a pref when present. Otherwise it falls back to the last played
        // level id.
        int selectedLevelId = PlayerPrefs.GetInt ("Unlock_Item_Selected_Level_Pref", Singleton<MLPPlayerManager>.Instance.GetLastPlayedLevelId());
        MLPLevelData levelData                  = MLPLevelManager.Instance.GetLevelInfo (selectedLevelId);
        currentLevelId                          = levelData != null ? levelData.Id : currentLevelId;

        // The prize takes precedence over the level's item, and its close button is hidden so the
        // popup is left through the button.
        if (MLPUIUtils.MustClaimFirstDayPrize())
        {
            prefabPath = FIRST_PRIZE_PREFAB_PATH;
            if (CloseButton != null)
            {
                CloseButton.SetActive (false);
            }
        }
        else if (levelData != null)
        {
            itemToShow  = levelData.ItemToShow;

            for (int i = 0; i < ItemsToShow.Length; i++)
            {
                // This is a linear search over the names. If nothing matches, prefabPath stays
                // empty and no image is added.
                if (itemToShow.Equals (ItemsToShow[i]))
                {
                    prefabPath = PrefabsPath[i];
                    CloseButton.SetActive (true);
                    break;
                }
            }
        }

        if (!string.IsNullOrEmpty (prefabPath))
        {
            // Resources.Load returns null for an unknown path, and then nothing is instantiated.
            GameObject prefab = (GameObject)Resources.Load (prefabPath);

            if (prefab != null)
            {
                GameObject iconObj      = (GameObject)Instantiate (prefab);
                RectTransform rectIcon  = iconObj.GetComponent<RectTransform>();
                rectIcon.SetParent(ItemImageContainer);
                rectIcon.localScale     = Vector3.one;
                // Zero offsets stretch the icon to fill its anchors inside the container.
                rectIcon.offsetMax      = Vector2.zero;
                rectIcon.offsetMin      = Vector2.zero;
                rectIcon.gameObject.SetActive (true);
            }
        }
    }

    /// <summary>
    /// Fills all the text for the hud
    /// </summary>
    protected void FillTexts ()
    {
        if (MLPUIUtils.MustClaimFirstDayPrize ())
        {
            if (TitleText != null)
            {
                TitleText.text = LanguageManager.Instance.GetTextValue (TITLE_KEY_FIRST_PRIZE);
            }

            if (ButtonText != null)
            {
                ButtonText.text = LanguageManager.Instance.GetTextValue ("UI_FIRST_PRIZE_BUTTON");
            }

            if (CounterText != null)
            {
                // The prize amount from the app config is shown as a count, for example 5 becomes
                // "x5". The same value fills the description.
                CounterText.text = string.Format ("x{0}", Singleton<MLPConfigManager>.Instance.AppConfig.FirstDayPrize);
            }

            if (ItemTitle != null)
            {
                ItemTitle.gameObject.SetActive (false);
            }

            if (ItemDescription != null)
            {
                ItemDescription.text = string.Format (LanguageManager.Instance.GetTextValue (DESCRIPTION_KEY_FIRST_PRIZE), Singleton<MLPConfigManager>.Instance.AppConfig.FirstDayPrize);
            }
        }
        else
        {
            // The item name set by SetItemImage is looked up in the store. When it is not found,
            // the item title, description and counter are left unchanged.
            MLPStoreItemData itemData = Singleton<MLPStoreManager>.Instance.GetItem (itemToShow);

            if (TitleText != null)
            {
                TitleText.text  = LanguageManager.Instance.GetTextValue (TITLE_KEY_UNLOCK_ITEM);
            }

            if (ButtonText != null)
            {
                // This uses the same condition as share_after_unlock in ContinueButton, so the
                // label matches what the button does.
                if (Singleton<MLPSocialManager>.Instance.IsLoggedIn (MLPSocialNetwork.Facebook) && MLPGameConfig.Instance.IsAdventureMode())
                {
                    ButtonText.text = LanguageManager.Instance.GetTextValue ("UI_BEAT_FRIEND_SHAREBTN");
                }
                else
                {
                    ButtonText.text = LanguageManager.Instance.GetTextValue ("UI_LEVEL_COMPLETE_CONTINUEBTN");
                }
            }

            if (itemData != null)
            {
                if (ItemTitle != null)
                {
                    ItemTitle.text = LanguageManager.Instance.GetTextValue (itemData.Name);
                }

                if (ItemDescription != null)
                {
                    ItemDescription.text = LanguageManager.Instance.GetTextValue (itemData.Description);
                }

                if (CounterText != null)
                {
                    // The counter always shows "x3" for an unlocked item.
                    CounterText.text = "x" + "3";
                }
            }
        }
    }

    /// <summary>
    /// Callback to button event
    /// </summary>
    public void ContinueButton()
    {
        bool share_after_unlock = Singleton<MLPSocialManager>.Instance.IsLoggedIn (MLPSocialNetwork.Facebook) && MLPGameConfig.Instance.IsAdventureMode();

        if (MLPUIUtils.MustClaimFirstDayPrize ())
        {
            MLPUIUtils.ClaimFirstDayPrize();
            ClosePopUp ();
        }
        else if (share_after_unlock)
        {
            // Sharing does not close the popup here. HandleOnShare closes it when the social
            // manager raises OnShare.
            Singleton<MLPSocialManager>.Instance.ShareItemUnlocked(MLPSocialNetwork.Facebook, itemToShow, currentLevelId);
        }
        else
        {
            ClosePopUp();
        }
    }

    protected void HandleOnShare (MLPSocialNetwork network, string message)
    {
        // The network and message are ignored. Any share event while the popup is enabled closes
        // it.
        ClosePopUp();
    }
}
