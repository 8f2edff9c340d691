/*
 * Builds a vertically scrolling map of adventure zones inside a ScrollRect. Init starts a
 * coroutine that resets the scroll to the bottom, destroys old content, and loads the avatar, lock
 * and zone prefabs from Resources with a frame wait before each. It then runs the base UI setup,
 * fills the scroll with one zone per adventure zone in alternating left and right layouts, and
 * initializes the star counter. Selecting a zone closes the popup; the animation callback then
 * dismisses it and opens the map at that zone. Dismiss destroys the generated zones and unloads
 * unused assets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MLPVerticalMapController : MLPUIManager
{
    public MLPStarCounterController StarCounterController;
    public ScrollRect ScrollView;
    
    protected List<MLPSocialPlayer> Friends;
    protected Dictionary<int, List<MLPSocialPlayer>> FriendsByLevel;
    
    /// <summary>
    /// The prefab fields start out null and are loaded lazily from Resources, both in InitCoroutine
    /// and again inside FillScroll.
    /// </summary>
    protected MLPVerticalMapPlayerAvatar PlayerAvatarLeftPrefab;
    protected MLPVerticalMapPlayerAvatar PlayerAvatarRightPrefab;

    protected MLPVerticalMapLockController LockPrefab;
    
    protected MLPVerticalMapZoneController ZonePrefabLeft;
    protected MLPVerticalMapZoneController ZonePrefabRight;
    
    protected MLPVerticalMapZoneController TopZonePrefabLeft;
    protected MLPVerticalMapZoneController TopZonePrefabRight;

    protected MLPVerticalMapZoneController BottomZonePrefab;
    /// <summary>
    /// Resource paths are built as PREFAB_PATH plus a name, such as "Vertical
    /// Map/Zones/MLPVerticalMapLock" for the lock.
    /// </summary>
    protected string PREFAB_PATH = "Vertical Map/Zones/";
    protected string ZONE_LEFT_PREFAB = "MLPVerticalMapZoneControllerLeft";
    protected string ZONE_RIGHT_PREFAB = "MLPVerticalMapZoneControllerRight";
    protected string ZONE_LEFT_TOP_PREFAB = "MLPVerticalMapZoneControllerTopElementLeft";
    protected string ZONE_RIGHT_TOP_PREFAB = "MLPVerticalMapZoneControllerTopElementRight";
    protected string ZONE_BOTTOM_PREFAB = "MLPVerticalMapZoneControllerStartWay";

    protected string AVATAR_LEFT_PREFAB = "MLPVerticalMapPlayerAvatarLeft";
    protected string AVATAR_RIGHT_PREFAB = "MLPVerticalMapPlayerAvatarRight";
    
    protected string BASE_LOCK_PREFAB = "MLPVerticalMapLock";
    
    public override void Init()
    {
        // The work is moved into a coroutine, so each step can wait for the end of a frame instead
        // of all running at once.
        StartCoroutine(InitCoroutine());
    }

    protected System.Collections.IEnumerator InitCoroutine()
    {
        yield return new WaitForEndOfFrame();
        ResetScroll();

        yield return new WaitForEndOfFrame();
        ClearScroll();
        
        yield return new WaitForEndOfFrame();
        if (PlayerAvatarLeftPrefab == null)
        {
            PlayerAvatarLeftPrefab = Resources.Load<MLPVerticalMapPlayerAvatar>(PREFAB_PATH + AVATAR_LEFT_PREFAB);
        }
    
        yield return new WaitForEndOfFrame();
        if (PlayerAvatarRightPrefab == null)
        {
            PlayerAvatarRightPrefab = Resources.Load<MLPVerticalMapPlayerAvatar>(PREFAB_PATH + AVATAR_RIGHT_PREFAB);
        }
        
        yield return new WaitForEndOfFrame();
        if (LockPrefab == null)
        {
            LockPrefab = Resources.Load<MLPVerticalMapLockController>(PREFAB_PATH + BASE_LOCK_PREFAB);
        }
            
        yield return new WaitForEndOfFrame();
        if (BottomZonePrefab == null)
        {
            BottomZonePrefab = Resources.Load<MLPVerticalMapZoneController>(PREFAB_PATH + ZONE_BOTTOM_PREFAB);
        }
        
        yield return new WaitForEndOfFrame();
        if (ZonePrefabLeft == null) {
            ZonePrefabLeft = Resources.Load<MLPVerticalMapZoneController>(PREFAB_PATH + ZONE_LEFT_PREFAB);
        }
        
        yield return new WaitForEndOfFrame();
        if (ZonePrefabRight == null) {
            ZonePrefabRight = Resources.Load<MLPVerticalMapZoneController>(PREFAB_PATH + ZONE_RIGHT_PREFAB);
        }
            
        yield return new WaitForEndOfFrame();
        
        // base.Init is called here, after the prefab loads, instead of at the start of Init.
        base.Init();
        yield return new WaitForEndOfFrame();
        // Waits for FillScroll to finish, so the star counter and the focus step run with all
        // zones in place.
        yield return StartCoroutine(FillScroll());

        InitStarCounter();
        
        yield return new WaitForEndOfFrame();
        FocusOnNextLevel();
        yield return new WaitForEndOfFrame();
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        
        // Every enable restarts the whole build through Init.
        Init();
    }

    public override void Dismiss(bool clearQueue = false, System.Action<MLPAnimatorCallbackReceiver> DismissCallback = null)
    {
        base.Dismiss(clearQueue, DismissCallback);
        // Destroys the generated zone objects and then asks Unity to release assets that are no
        // longer referenced.
        ClearScroll();
        Resources.UnloadUnusedAssets();
    }

    public void SelectZone(int adventureId, int zoneId)
    {
        ClosePopUp();

        // The closure captures both ids; when the callback runs, it dismisses this popup and then
        // has the map manager load the chosen zone.
        AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager)
        {
            Dismiss();
            
            Singleton<MLPMapUIManager>.Instance.LoadMapAndGoToZone(adventureId, zoneId, true);
        };
    }

    protected void InitStarCounter()
    {
        if (StarCounterController != null)
        {
            StarCounterController.Init();
        }
    }

    protected List<T> LoadGOs<T>() where T:MonoBehaviour
    {
        var listComponents = new List<T>();
        // By default this finds only active objects, and they are copied into a new list, which is
        // empty when none are found.
        T[] components = FindObjectsOfType<T>();

        if (components != null)
        {
            foreach (T component in components)
            {
                listComponents.Add(component);
            }
        }

        return listComponents;
    }

    /// <summary>
    /// Groups Facebook friends by the id of their last completed level, skipping friends with no
    /// player data or no completed level. With no friends, FriendsByLevel is not rebuilt and the
    /// friend list comes from the fake network instead.
    /// </summary>
    protected void LoadFriends()
    {
        Friends = MLPSocialManager.Instance.GetFriends(MLPSocialNetwork.Facebook);
        if (Friends != null && Friends.Count > 0)
        {
            FriendsByLevel = new Dictionary<int, List<MLPSocialPlayer>>();

            foreach (MLPSocialPlayer friend in Friends)
            {
                if (friend.PlayerData != null)
                {
                    var playerLastCompletedLevel = friend.PlayerData.GetLastCompletedLevel();

                    if (playerLastCompletedLevel != null)
                    {
                        int PlayerCurrentLevelId = playerLastCompletedLevel.Id;

                        // Two friends whose last completed level is 12 end up in the same list
                        // under key 12.
                        if (FriendsByLevel.ContainsKey(PlayerCurrentLevelId))
                        {
                            List<MLPSocialPlayer> listPlayersInLevelId = FriendsByLevel[PlayerCurrentLevelId];
                            listPlayersInLevelId.Add(friend);
                            FriendsByLevel[PlayerCurrentLevelId] = listPlayersInLevelId;
                        }
                        else
                        {
                            var friendListForLevelId = new List<MLPSocialPlayer>();
                            friendListForLevelId.Add(friend);
                            FriendsByLevel.Add(PlayerCurrentLevelId, friendListForLevelId);
                        }
                    }
                }
            }
        }
        else
        {
            LoadFakeFriends();
        }
    }

    protected void LoadFakeFriends()
    {
        Friends = MLPSocialManager.Instance.GetFriends(MLPSocialNetwork.FakeNetwork);
    }

    protected void ResetScroll()
    {
        if (ScrollView != null)
        {
            // On a vertical ScrollRect, 0 is the bottom of the normalized range.
            ScrollView.verticalNormalizedPosition = 0f;
        }
    }

    protected void ClearScroll()
    {
        // Children are removed only when there are at least two, so a single child stays. Going
        // from the last index down keeps every index valid while the loop runs.
        if (ScrollView.content != null && ScrollView.content.transform.childCount > 1)
        {
            for (int i = ScrollView.content.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(ScrollView.content.transform.GetChild(i).gameObject);
            }
        }
    }

    private void AddScrollZone(MLPAdventureZoneData zone,  MLPVerticalMapZoneController zonePrefab)
    { 
        MLPVerticalMapZoneController zoneController = Instantiate(zonePrefab);
        if (zone != null)
        {
            zoneController.name = zone.Name;
        }
        RectTransform zoneControllerRT = zoneController.GetComponent<RectTransform>();
        if (zoneControllerRT != null)
        {
            zoneControllerRT.SetParent(ScrollView.content);
            zoneControllerRT.localScale = Vector3.one;
            // Each new zone is placed before the earlier ones, so the content's child order is the
            // reverse of the order zones are added, with the top element ending up first.
            zoneControllerRT.SetAsFirstSibling();
        }
        zoneController.gameObject.SetActive(true);
        // Top elements pass a null zone, and in that case the name is left as the prefab
        // instance's.
        zoneController.Init(zone, PlayerAvatarLeftPrefab, PlayerAvatarRightPrefab, LockPrefab);
    }
    
    
    protected System.Collections.IEnumerator FillScroll()
    {
        if (ScrollView != null)
        {
            List<MLPAdventureData> adventures = MLPLevelManager.Instance.GetAllAdventures();

            yield return new WaitForEndOfFrame();
            
            // A null adventures list adds nothing at all, while an empty list still adds a left
            // top element.
            if (adventures != null)
            {
                // The side flips after every zone across all adventures, not once per adventure,
                // so the alternation carries on across adventure boundaries.
                bool useLeft = true;
                for (int adventureIndex = 0, adventureCount = adventures.Count; adventureIndex < adventureCount; adventureIndex++)
                {
                    MLPAdventureData adventure = adventures[adventureIndex];
                    List<MLPAdventureZoneData> zones = adventure.Zones;
                    
                    for (int zoneIndex = 0, zonesCount = zones.Count; zoneIndex < zonesCount; zoneIndex++)
                    {
                        MLPAdventureZoneData zone = zones[zoneIndex];
                        MLPVerticalMapZoneController zonePrefab = ZonePrefabLeft;

                        // The first zone of the first adventure uses the bottom prefab and then
                        // the sides alternate: zone 0 is bottom, zone 1 right, zone 2 left, zone 3
                        // right.
                        if (adventureIndex == 0 && zoneIndex == 0)
                        {
                            // Each branch loads from Resources only while the cached field is
                            // null, and writes the result back into the field.
                            zonePrefab = (BottomZonePrefab != null)?BottomZonePrefab:BottomZonePrefab = Resources.Load<MLPVerticalMapZoneController>(PREFAB_PATH + ZONE_BOTTOM_PREFAB);
                        }
                        else if (!useLeft)
                        {
                            zonePrefab = (ZonePrefabRight != null)?ZonePrefabRight:ZonePrefabRight = Resources.Load<MLPVerticalMapZoneController>(PREFAB_PATH + ZONE_RIGHT_PREFAB);
                        }
                        else
                        {
                            zonePrefab = (ZonePrefabLeft != null)?ZonePrefabLeft:ZonePrefabLeft = Resources.Load<MLPVerticalMapZoneController>(PREFAB_PATH + ZONE_LEFT_PREFAB);
                        }

                        AddScrollZone(zone, zonePrefab);
                        useLeft = !useLeft;
                        yield return new WaitForEndOfFrame();
                    }
                }

                // The closing top element takes the side the next zone would have used; after two
                // zones (bottom, right) useLeft is true, so the left top prefab is added.
                if (useLeft)
                {
                    MLPVerticalMapZoneController prefab = (TopZonePrefabLeft != null)?TopZonePrefabLeft:TopZonePrefabLeft = Resources.Load<MLPVerticalMapZoneController>(PREFAB_PATH + ZONE_LEFT_TOP_PREFAB);
                    AddScrollZone(null, prefab);
                }
                else
                {
                    MLPVerticalMapZoneController prefab = (TopZonePrefabRight != null)?TopZonePrefabRight:TopZonePrefabRight = Resources.Load<MLPVerticalMapZoneController>(PREFAB_PATH + ZONE_RIGHT_TOP_PREFAB);
                    AddScrollZone(null, prefab);
                }

                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForEndOfFrame();
    }

    protected void FocusOnNextLevel()
    {
    }
}
