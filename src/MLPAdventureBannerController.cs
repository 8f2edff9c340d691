/*
 * Draws one zone banner on an adventure map and opens that zone when the banner is tapped. Init
 * stores the zone and reads its total stars once, hooks the Button click and then calls UpdateHUD.
 * UpdateHUD must run CheckBannerState first, because that step sets the unlocked flag that the
 * click handler reads. It then fills in the image, name and star text. A click always plays the
 * Action trigger, but it only calls LoadMap on an unlocked banner. LoadMap passes the zone to the
 * nearest MLPVerticalMapController above this object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class MLPAdventureBannerController : MonoBehaviour {

    #region Variables

    /// <summary>
    /// Current stars over total stars: 7 of 30 reads "7/30".
    /// </summary>
    protected const string STAR_COUNTER_FORMAT = "{0}/{1}";

    protected const string TRIGGER_ACTION = "Action";

    public int ZoneId ;
    public RectTransform NormalBannerContainer;
    public RectTransform LockedBannerContainer;

    public Image BannerImage;

    public Text Name;

    public Text StarCounter;

    /// <summary>
    /// Set only in Init, from Zone.TotalStars(), so it stays 0 for a null zone and UpdateHUD never
    /// refreshes it.
    /// </summary>
    protected int TotalStars;

    protected MLPAdventureZoneData Zone;

    /// <summary>
    /// Fetched from the atlas on the first UpdateHUD that has a banner path, then reused; Init does
    /// not reset it.
    /// </summary>
    protected Sprite bannerImageCached;

    protected Animator animator;

    /// <summary>
    /// Written by CheckBannerState and read by OnClickButton to decide whether a click opens the
    /// map.
    /// </summary>
    protected bool unlocked;



    #endregion

    #region Initialization

    /// <summary>
    /// Each call adds another onClick listener, so calling Init twice makes one tap run
    /// OnClickButton twice.
    /// </summary>
    public void Init(MLPAdventureZoneData zone)
    {
        this.TotalStars = 0;
        this.Zone = zone;
        if (this.Zone != null)
        {
            this.TotalStars = Zone.TotalStars();
        }


        animator = GetComponent<Animator>();

        Button b = GetComponent<Button>();
        b.onClick.AddListener(() => {
            OnClickButton();
        });


        UpdateHUD();
    }

    #endregion

    /// <summary>
    /// The animator is enabled before the trigger because LoadMap turns it off. Locked banners
    /// still animate but do not open the map.
    /// </summary>
    protected void OnClickButton() {

        if (animator != null) {
            animator.enabled = true;
            animator.SetTrigger(TRIGGER_ACTION);
        }

        if (unlocked) {
            LoadMap();
        }
    }

    public void UpdateHUD()
    {
        CheckBannerState();

        UpdateBannerImage();

        UpdateName();

        UpdateStars();
        
    }

    /// <summary>
    /// Searches this object and its parents for the map controller and does nothing if there is
    /// none. Zone must be set when a controller is found, because its ids are read.
    /// </summary>
    public void LoadMap()
    {
        if (animator != null)
            animator.enabled = false;
        MLPVerticalMapController vm = GetComponentInParent<MLPVerticalMapController>();

        if (vm != null)
        {
            vm.SelectZone(Zone.AdventureId, Zone.Id);
        }
    }

    protected void CheckBannerState()
    {
        // A zone is unlocked once the player's next level id reaches its minimum level id: next 12
        // with minimum 10 unlocks it, and minimum 15 keeps it locked. A null zone is always
        // locked.
        int nextLevelId = Singleton<MLPPlayerManager>.Instance.GetNextLevelId();
        
        unlocked = Zone != null && nextLevelId >= Zone.GetMinLevelId();

        // Exactly one of the two containers is active, chosen by the unlocked flag.
        if (NormalBannerContainer !=null)
            NormalBannerContainer.gameObject.SetActive(unlocked);

        if (LockedBannerContainer !=null)
            LockedBannerContainer.gameObject.SetActive(!unlocked);
    }


    protected void UpdateBannerImage()
    {
        // The zone must have a non-empty banner path, but the sprite itself is looked up by
        // BannerImageName in the CardBanner atlas. overrideSprite leaves the Image's own sprite
        // untouched.
        if (BannerImage != null && Zone != null && !string.IsNullOrEmpty(Zone.GetBannerImagePath())) {

            if (bannerImageCached ==null)
                bannerImageCached = Singleton<MLPSpriteProvider>.Instance.GetAtlasSprite(SpriteAtlas.CardBanner, Zone.BannerImageName);

            BannerImage.overrideSprite =bannerImageCached;
        }
    }


    protected void UpdateName()
    {
        if (Name != null && Zone != null)
        {
            Name.text = Zone.Name;
        }
    }


    protected void UpdateStars()
    {
        // With no zone both counts are 0, so the text reads "0/0".
        int zoneCurrentStars = 0;

        if (Zone != null)
        {
            zoneCurrentStars = Zone.CurrentStars();
        }

        if (StarCounter != null)
        {
            StarCounter.text = string.Format(STAR_COUNTER_FORMAT, zoneCurrentStars.ToString(), TotalStars.ToString());
        }
    }
}
