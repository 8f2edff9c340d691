/*
 * Shows the player's avatar in one of two images: UserAvatar when logged into Facebook, Avatar
 * otherwise, and only that image is left active. The sprite comes from the Facebook player when
 * that player exists and has a sprite; otherwise it comes from the fake-network player. The border
 * is updated only when a Facebook player exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPUIAvatarController : MonoBehaviour
{
    public Image Border;
    public Image UserAvatar;
    public Image Avatar;

    public void Init()
    {
        UpdateAvatar();
    }

    public void UpdateAvatar()
    {
        bool isLoggedIn = MLPSocialManager.Instance.IsLoggedIn(MLPSocialNetwork.Facebook);
        Image avatarImage;

        if (isLoggedIn)
        {
            avatarImage = UserAvatar;
        }
        else
        {
            avatarImage = Avatar;
        }

        if (avatarImage != null)
        {
            MLPSocialPlayer currentUser = null;
            currentUser = MLPSocialManager.Instance.GetPlayer(MLPSocialNetwork.Facebook);
            MLPSocialPlayer fakeUser = MLPSocialManager.Instance.GetPlayer(MLPSocialNetwork.FakeNetwork);

            if (currentUser != null)
            {
                Sprite sprite = currentUser.GetAvatarSprite();

                if (sprite != null)
                {
                    avatarImage.overrideSprite = sprite;
                }
                else if (fakeUser != null)
                {
                    avatarImage.overrideSprite = fakeUser.GetAvatarSprite();
                }

                UpdateBaseBorder(currentUser, isLoggedIn);
            }
            else if (fakeUser != null)
            {
                avatarImage.overrideSprite = fakeUser.GetAvatarSprite();
            }
        }

        Avatar.gameObject.SetActive(!isLoggedIn);
        UserAvatar.gameObject.SetActive(isLoggedIn);
    }

    protected void UpdateBaseBorder(MLPSocialPlayer player, bool isLoggedIn)
    {
        if (Border != null)
        {
            if (player != null && player.PlayerData != null)
            {
                // When logged out, -1 is passed as the border number in place of the player's
                // BaseBorder.
                int borderNum = -1;
                bool isAnim = true;

                if (isLoggedIn)
                {
                    borderNum = player.PlayerData.BaseBorder;
                }

                Sprite border = Singleton<MLPAvatarManager>.Instance.GetAvatarBorder(borderNum, true, isAnim);

                Border.overrideSprite = border;
            }
        }
    }
}
