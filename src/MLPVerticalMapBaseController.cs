/*
 * Manages one level base on a vertical map. It works out which level the base stands for, shows a
 * friend marker or the player's own avatar there, and adds a lock when the level is still locked.
 * Init stores the avatar and lock prefabs and starts InitCoroutine, which spreads its steps over
 * several end-of-frame waits. The coroutine picks the level id and takes the first friend at that
 * level when no player was given. It loads a friend-avatar controller from Resources when the
 * avatar or a friend must appear, and swaps it for the player avatar when needed. It then hands
 * the chosen social player to SetSocialPlayer and finally calls LoadLockPrefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine.UI;

public class MLPVerticalMapBaseController : MonoBehaviour {
    /// <summary>
    /// Position of this base inside its zone, added to the zone's lowest level id. The value 9 is
    /// treated as the zone's last base.
    /// </summary>
    public int BaseNum;


    [HideInInspector]
    public int LevelId;
    public RectTransform FriendControllerPivot;
    
    public bool UseLeft;

    public Sprite RoadFillSprite;

    protected string FRIEND_AVATAR_PATH = "Vertical Map/VerticalMapFriend";

    protected MLPVerticalMapPlayerAvatar PlayerAvatarLeft;
    protected MLPVerticalMapPlayerAvatar PlayerAvatarRight;
    protected MLPVerticalMapLockController LockPrefab;

    protected MLPFriendAvatarController currentController;

    [HideInInspector]
    public bool ShowFriend;

    public void Init(MLPAdventureZoneData zone, MLPVerticalMapPlayerAvatar avatarLeft, MLPVerticalMapPlayerAvatar avatarRight, MLPVerticalMapLockController lockPrefab, MLPSocialPlayer socialPlayer = null)
	{
        PlayerAvatarLeft = avatarLeft;
        PlayerAvatarRight = avatarRight;
        LockPrefab = lockPrefab;
        StartCoroutine(InitCoroutine(zone, socialPlayer));
    }

    protected IEnumerator InitCoroutine(MLPAdventureZoneData zone, MLPSocialPlayer socialPlayer = null) {
        yield return new WaitForEndOfFrame();
		if(zone != null) {
			// For example, a zone starting at level 41 with BaseNum 3 gives level 44. BaseNum 9
			// takes the zone's highest level id instead of the lowest plus nine.
			LevelId = zone.GetMinLevelId() + BaseNum;

            if (BaseNum == 9)
            {
                LevelId = zone.GetMaxLevelId();
            }

            Debug.Log("[VerticalMap] BaseNum: " + BaseNum);
            Debug.Log("[VerticalMap] LevelID: " + LevelId);
            Debug.Log("[VerticalMap] ZoneNum: " + zone.Id);
            Debug.Log("[VerticalMap] ZoneMilLevel: " + zone.GetMinLevelId());

            // A social player passed in is kept. Otherwise the first friend at this level, if
            // there is one, is used.
            if (socialPlayer == null) {
                List<MLPSocialPlayer> levelFriends = zone.GetLevelFriends(LevelId);

                if (levelFriends != null && levelFriends.Count > 0)
                {
                    socialPlayer = levelFriends[0];
                }
            }
		}

        yield return new WaitForEndOfFrame();

        int nextLevelId = MLPPlayerManager.Instance.GetNextLevelId();
        // If the next level has no level info, the last completed level is used for the avatar
        // check instead.
        if(MLPLevelManager.Instance.GetLevelInfo(nextLevelId) == null) {
            nextLevelId = MLPPlayerManager.Instance.GetLastCompletedLevelId();
        }

        yield return new WaitForEndOfFrame();

        // Reading the zone here needs a non-null zone.
        int maxLevelZone = zone.GetMaxLevelId();

        bool showAvatar = (nextLevelId == LevelId);
        if (nextLevelId < maxLevelZone && BaseNum == 9 && LevelId < nextLevelId)
        {
            showAvatar = true;
        }

        // The friend controller is loaded for either reason. For the player's own avatar it only
        // supplies a parent and a position, and ShowAvatar then hides it.
        if (showAvatar || socialPlayer != null) {
            currentController = Resources.Load<MLPFriendAvatarController>(FRIEND_AVATAR_PATH);

            currentController = GameObject.Instantiate(currentController);
            RectTransform rectTransform = currentController.GetComponent<RectTransform>();
            rectTransform.SetParent(FriendControllerPivot.transform);
        }

        if (showAvatar) {
            // ShowAvatar replaces socialPlayer with the Facebook player, so a friend found earlier
            // is dropped for this base.
            ShowAvatar(out socialPlayer);
		}

		yield return new WaitForEndOfFrame();

		SetSocialPlayer(socialPlayer);

		yield return new WaitForEndOfFrame();

        LoadLockPrefab();

        yield return new WaitForEndOfFrame();
    }

	public void UpdateHUD() {
		FriendControllerPivot.gameObject.SetActive(ShowFriend);

		if(currentController != null) {
			RectTransform rect = currentController.GetComponent<RectTransform>();
			rect.SetParent(FriendControllerPivot.transform);
			rect.localPosition = currentController.GetComponent<RectTransform>().localPosition;
			// With zero offsets, the controller fills the area its anchors define inside the
			// pivot.
			rect.offsetMax = Vector3.zero;
			rect.offsetMin = Vector3.zero;
			rect.localScale = Vector3.one;

			currentController.gameObject.SetActive(ShowFriend);
			currentController.UpdateHUD();
		}
	}

	/// <summary>
	/// ShowFriend becomes true only when a controller exists and a non-null player is given. The
	/// controller is still initialised when the player is null.
	/// </summary>
	public void SetSocialPlayer(MLPSocialPlayer socialPlayer) {
		ShowFriend = false;

		if(currentController != null) {
			currentController.Init(socialPlayer);

			if(socialPlayer != null) {
				ShowFriend = true;
			}
		}

		UpdateHUD();
	}

	protected void LoadLockPrefab() {
		if(LockPrefab != null) {
			MLPLevelData level = MLPLevelManager.Instance.GetLevelInfo(LevelId);
			int stars = MLPPlayerManager.Instance.GetLevelStars(LevelId);

			// A lock appears only for a locked level on which the player has no stars, and it
			// shows MinStarsToUnlock.
			if(level != null && level.IsLockedLevel && stars <= 0) {
                MLPVerticalMapLockController lockController = GameObject.Instantiate(LockPrefab);
				lockController.Init(level.MinStarsToUnlock);

				RectTransform rect = lockController.GetComponent<RectTransform>();

				if(rect != null) {
					rect.SetParent(transform);
					rect.localScale = Vector3.one;
				}
			}
		}
	}

	/// <summary>
	/// Instantiates the left or right player avatar and puts it under the friend controller's
	/// parent at the controller's position. The pivot's arrow and the friend controller are then
	/// hidden, and the avatar becomes currentController, so later UpdateHUD calls act on it.
	/// </summary>
	void ShowAvatar(out MLPSocialPlayer socialPlayer) {
		socialPlayer = MLPSocialManager.Instance.GetPlayer(MLPSocialNetwork.Facebook);

        MLPVerticalMapPlayerAvatar avatar = null;

		if(UseLeft) {
			avatar = GameObject.Instantiate(PlayerAvatarLeft);
        } else {
			avatar = GameObject.Instantiate(PlayerAvatarRight);
		}

		RectTransform rectAvatarTransform = avatar.GetComponent<RectTransform>();
		rectAvatarTransform.SetParent(currentController.transform.parent);
		rectAvatarTransform.localPosition = currentController.GetComponent<RectTransform>().localPosition;
		rectAvatarTransform.localScale = Vector3.one;

		// This lookup expects a direct child of the pivot named arrow.
		RectTransform fromArrow = FriendControllerPivot.transform.Find("arrow").GetComponent<RectTransform>();
		// The avatar's arrow mirrors the pivot's arrow; for example, a pivot arrow at y 0 and z 30
		// gives y 180 and z -30.
		avatar.Arrow.rectTransform.rotation = Quaternion.Euler(new Vector3(0, fromArrow.rotation.eulerAngles.y + 180f, -fromArrow.rotation.eulerAngles.z));

		fromArrow.gameObject.SetActive(false);
		currentController.gameObject.SetActive(false);

		currentController = avatar;
	}

}
