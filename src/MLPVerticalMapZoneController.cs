/*
 * Builds one zone of the vertical level map. Init stores the zone and prefabs and instantiates a
 * banner card from Resources, stretching it over BannerPivot. It passes the zone and prefabs to
 * the road controller. For the final zone, it shows or hides the closing road piece depending on
 * whether the last level is completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPVerticalMapZoneController : MonoBehaviour {

	protected const string CARD_PREFAB_PATH = "Vertical Map/VerticalMapCard";

	//--------------------------------------------------------------------------
	//
	// DATA

	protected MLPAdventureZoneData Zone;

	//--------------------------------------------------------------------------
	//
	// VISUALS

	// ADVENTURE STAGE
	public RectTransform BannerPivot;
	public MLPVerticalMapRoadController Road;
	public bool HaveLeftCard = false;

	// BASE
	protected MLPVerticalMapPlayerAvatar PlayerAvatarLeftPrefab;
	protected MLPVerticalMapPlayerAvatar PlayerAvatarRightPrefab;
	protected MLPVerticalMapLockController BaseLockPrefab;
	protected MLPAdventureBannerController BannerPrefab;

	// END
	public bool IsEnd;
	public Image EndRoad;

	//--------------------------------------------------------------------------
	//
	// LIFECYCLE

	public void Init(
		MLPAdventureZoneData zone,
		MLPVerticalMapPlayerAvatar avatarLeft,
		MLPVerticalMapPlayerAvatar avatarRight,
		MLPVerticalMapLockController baseLockPrefab)
	{
		Zone = zone;

		PlayerAvatarLeftPrefab = avatarLeft;
		PlayerAvatarRightPrefab = avatarRight;
		BaseLockPrefab = baseLockPrefab;

		if (BannerPivot != null) {
			// The same field first holds the loaded prefab and then the instance made from it.
			BannerPrefab = Resources.Load<MLPAdventureBannerController>(CARD_PREFAB_PATH);
			BannerPrefab = Instantiate(BannerPrefab);

			RectTransform bannerRect = BannerPrefab.GetComponent<RectTransform>();
			bannerRect.SetParent(BannerPivot.transform);
			bannerRect.offsetMax = Vector2.zero;
			if(!HaveLeftCard) {
				// Without a left card, the banner's right edge is moved 30 units to the right of
				// its anchor.
				bannerRect.offsetMax = new Vector2(30, 0);
			}
			bannerRect.offsetMin = Vector2.zero;
			bannerRect.localScale = Vector3.one;

			BannerPrefab.gameObject.SetActive(true);

			BannerPrefab.Init(Zone);
		}

		if (Road != null) {
			Road.Init(Zone, PlayerAvatarLeftPrefab, PlayerAvatarRightPrefab, BaseLockPrefab);
		}

		if (IsEnd) {
			CheckEndRoad();
		}
	}

	public void UpdateHUD() { }

	protected void CheckEndRoad()
	{
		int lastLevelCompleted = Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId();
		int totalLevels = MLPLevelManager.Instance.TotalLevels;

		// Treats level ids as running from 0 to TotalLevels-1. With 20 levels, the end road
		// appears once the last completed id is 19 or more.
		if(lastLevelCompleted >= totalLevels - 1) {
			if(EndRoad != null) {
				EndRoad.gameObject.SetActive(true);
			}
		}else {
			if (EndRoad != null) {
				EndRoad.gameObject.SetActive(false);
			}
		}
	}
}
