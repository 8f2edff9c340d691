/*
 * Shows a social player's avatar image and frame border. Awake subscribes to the static
 * OnAvatarUpdated event and finds the "UserImage" child when UserAvatar is unset; OnDestroy
 * removes the subscription. Init stores the player and redraws. The loaded avatar is shown in
 * UserAvatar only when the player has an avatar and the user is logged in; otherwise the plain
 * Avatar image is shown. A later avatar update for the same player id triggers a redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class MLPFriendAvatarController : MonoBehaviour {

    #region Variables
    public Image Avatar;
    public Image UserAvatar;
    public Image Arrow;

    public Sprite DefaultSprite;

    public Image Border;

    #endregion

    #region Data
    [HideInInspector]
    public MLPSocialPlayer SocialPlayer;
    #endregion

    #region Initialization

    private void Awake()
    {
        MLPSocialManager.OnAvatarUpdated += HandleOnAvatarUpdated;
        if (UserAvatar == null)
            UserAvatar = transform.Find("UserImage").GetComponent<Image>();
    }

    private void OnDestroy()
    {
        MLPSocialManager.OnAvatarUpdated -= HandleOnAvatarUpdated;
    }

    public void Init(MLPSocialPlayer socialPlayer = null)
    {
        this.SocialPlayer = socialPlayer;
        
        UpdateHUD();
    }

    public void UpdateHUD()
    {
        ShowPlayerAvatar();
    }

    #endregion

    protected void ShowPlayerAvatar()
    {
        if (SocialPlayer != null)
        {
            MLPSocialPlayer userPlayer = Singleton<MLPSocialManager>.Instance.GetPlayer(MLPSocialNetwork.Facebook);

            // Marks the shown player as the logged-in user by comparing ids with the manager's own
            // player, and this choice changes the border.
            bool isCurrentPlayer = userPlayer != null && userPlayer.Id.Equals(SocialPlayer.Id);
            bool isLoggedIn = SocialPlayer.Avatar != null && Singleton<MLPSocialManager>.Instance.IsLoggedIn(MLPSocialNetwork.Facebook);
            Sprite s = SocialPlayer.GetAvatarSprite();

            if (Avatar != null)
            {
                Avatar.overrideSprite = s;
            }

            if (UserAvatar != null)
            {
                UserAvatar.overrideSprite = s;
            }

            // Avatar and UserAvatar are used here without null checks, so both must be assigned.
            Avatar.gameObject.SetActive(!isLoggedIn);
            UserAvatar.gameObject.SetActive(isLoggedIn);
            UpdateBaseBorder(SocialPlayer, isLoggedIn, isCurrentPlayer);
        }
        else
        {
            if (Avatar != null)
            {
                Avatar.overrideSprite = DefaultSprite;
            }

            if (UserAvatar != null)
            {
                UserAvatar.overrideSprite = DefaultSprite;
            }

            Avatar.gameObject.SetActive(true);
            UserAvatar.gameObject.SetActive(false);
            // With a null player UpdateBaseBorder returns early, so Border keeps whatever sprite
            // it had.
            UpdateBaseBorder(null,false,false);
        }
    }

    protected void UpdateBaseBorder(MLPSocialPlayer player, bool isLoggedIn, bool isPlayer)
    {
        if (Border != null && player != null && player.PlayerData !=null)
        {
            // -1 is passed when not logged in, instead of the player's saved border.
            int avatarBaseBorder = -1;

            if (isLoggedIn)
            {
                avatarBaseBorder = player.PlayerData.BaseBorder;
            }

            Sprite border = Singleton<MLPAvatarManager>.Instance.GetAvatarBorder(avatarBaseBorder, true, isPlayer);

            Border.overrideSprite = border;
        }
    }

    protected void HandleOnAvatarUpdated(MLPSocialPlayer player)
    {
        // Ignores updates for other player ids and updates that carry no avatar. A match replaces
        // the stored player with the updated one.
        if (player != null && this.SocialPlayer != null && 
            player.Id.Equals(this.SocialPlayer.Id)&& player.Avatar !=null)
        {
            this.SocialPlayer = player;
            this.ShowPlayerAvatar();
        }
    }

    
    
}
