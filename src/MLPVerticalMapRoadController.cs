/*
 * Fills the road of one vertical-map zone up to the player's progress. Init stores the zone and
 * prefabs and starts a coroutine that works one frame apart. It collects every active base
 * controller below this object, initialises each with the zone and prefabs, then calls UpdateHUD.
 * UpdateHUD turns the next level id into a position within the zone. It then picks the road fill
 * sprite from the furthest base the player has reached, or shows the full road once the zone is
 * passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine.UI;

public class MLPVerticalMapRoadController : MonoBehaviour {
    public Image Road;
    public Image RoadFillImage;

    public Sprite FilledImage;

    protected string PREFAB_PATH = "Vertical Map/Zones/";
    
    protected string AVATAR_LEFT_PREFAB = "MLPVerticalMapPlayerAvatarLeft";
    protected string AVATAR_RIGHT_PREFAB = "MLPVerticalMapPlayerAvatarRight";
    protected string BASE_LOCK_PREFAB = "MLPVerticalMapLock";

    protected MLPVerticalMapPlayerAvatar PlayerAvatarLeftPrefab;
    protected MLPVerticalMapPlayerAvatar PlayerAvatarRightPrefab;
    protected MLPVerticalMapLockController BaseLockPrefab;

    protected MLPAdventureZoneData Zone;

    protected List<MLPVerticalMapBaseController> Bases;
    protected float NextLevel;

    public void Init(MLPAdventureZoneData zone, MLPVerticalMapPlayerAvatar avatarLeft, MLPVerticalMapPlayerAvatar avatarRight, MLPVerticalMapLockController baseLockPrefab)
	{
        Zone = zone;
        PlayerAvatarLeftPrefab = avatarLeft;
        PlayerAvatarRightPrefab = avatarRight;
        BaseLockPrefab = baseLockPrefab;
        StartCoroutine(InitCoroutine());
    }

    protected IEnumerator InitCoroutine() {
        yield return new WaitForEndOfFrame();
        LoadBases();
        yield return new WaitForEndOfFrame();
        UpdateHUD();
        yield return new WaitForEndOfFrame();
    }

    public void UpdateHUD()
    {
        int progress = GetProgress();
        FillRoad(progress);
    }

    protected void LoadBases()
    {
        Bases = LoadGOs<MLPVerticalMapBaseController>();

        if(Bases != null) {
            foreach(MLPVerticalMapBaseController verticalMapBase in Bases) {
                verticalMapBase.Init(Zone, PlayerAvatarLeftPrefab, PlayerAvatarRightPrefab, BaseLockPrefab);
            }
        }
	}

    /// <summary>
    /// Returns -1 before the zone, the next level's offset from the zone's first level inside it,
    /// and int.MaxValue past it; a missing or empty zone also gives -1. For example, with levels 41
    /// to 60 and next level 45, progress is 4.
    /// </summary>
    protected int GetProgress() {
		int progress = -1;

		if(Zone != null && Zone.NumLevels > 0) {
            NextLevel = MLPPlayerManager.Instance.GetNextLevelId();

			int min = Zone.GetMinLevelId();
			int max = Zone.GetMaxLevelId();

			int relLevel = (int)NextLevel - min;

			if(NextLevel > max) {
				progress = int.MaxValue;
			} else if(NextLevel < min) {
				progress = -1;
			} else {
				progress = relLevel;
			}
		}

		return progress;
	}

    protected void FillRoad(int progress)
    {
		if(Bases != null && Bases.Count > 0 && RoadFillImage != null) {
			int numLevels = Zone.NumLevels;

			// Progress equal to or above the level count, such as int.MaxValue past the zone,
			// shows the fully filled road.
			if(progress >= numLevels) {
				RoadFillImage.overrideSprite = FilledImage;
				RoadFillImage.enabled = true;
            } else {
                Sprite fillSprite = null;
                int maxBaseSpriteFilled = -1;
                // Picks the base with the highest BaseNum not above progress; for example, bases
                // 0, 3 and 6 with progress 4 give base 3's sprite. If no base qualifies, as with
                // progress -1, or that base has no sprite, the fill is hidden.
                foreach (MLPVerticalMapBaseController verticalMapBase in Bases) {
                    int baseNum = verticalMapBase.BaseNum;
                    if(baseNum <= progress && baseNum > maxBaseSpriteFilled) {
                        maxBaseSpriteFilled = baseNum;
                        fillSprite = verticalMapBase.RoadFillSprite;
                    }
                }

                if(fillSprite != null) {
                    RoadFillImage.overrideSprite = fillSprite;
					RoadFillImage.enabled = true;
                } else {
					RoadFillImage.enabled = false;
				}
            }
		}


    }

	/// <summary>
	/// Collects components of type T on this object and its active children into a new list, which
	/// is empty when none are found.
	/// </summary>
	protected List<T> LoadGOs<T>() where T : MonoBehaviour {
		List<T> GOs = new List<T>();

		T[] Bases = GetComponentsInChildren<T>();

		if(Bases != null) {
			foreach(T verticalMapBase in Bases) {
				GOs.Add(verticalMapBase);
			}
		}

		return GOs;
	}
}
