/*
 * Holds the adventure, zone and level data for the game and answers lookups on it. Init loads a
 * copy of the adventures asset from Resources into a dictionary keyed by adventure id. It then
 * applies remote tweaks to level win conditions and star scores. Most lookups go through
 * GetAdventureInfo, and lookups by level id alone first find the adventure by scanning every
 * adventure for that id. Access goes through the static Instance property, which finds or creates
 * one persistent object.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using System;
using System.Linq;

public class MLPLevelManager : LevelManager
{
    public MLPAdventures AdventuresSet;

    /// <summary>
    /// Set from the return value of the adventures set's Init and used as the upper bound for level
    /// ids.
    /// </summary>
    public int TotalLevels;
    public int TotalAdventures;
    public GameObject currentAdventure;

    public string AdventuresPath = "Levels";
    public string SetName = "MLPAdventures";
    

    /// <summary>
    /// Backing field for Instance, filled lazily under the lock.
    /// </summary>
    private static MLPLevelManager _instance;
    protected Dictionary<int, MLPAdventureData> Adventures;
    public bool isInitialized;
    protected MLPLevelManager()
    {
    }

    /// <summary>
    /// Static, so once OnDestroy sets it, it stays set and Instance returns null from then on.
    /// </summary>
    private static bool applicationIsQuitting = false;
    private static object _lock = new object();
    /// <summary>
    /// When Unity quits, it destroys objects in a random order.
    /// In principle, a Singleton is only destroyed when application quits.
    /// If any script calls Instance after it have been destroyed, 
    ///   it will create a buggy ghost object that will stay on the Editor scene
    ///   even after stopping playing the Application. Really bad!
    /// So, this was made to be sure we're not creating that buggy ghost object.
    /// </summary>
    public static MLPLevelManager Instance
    {
        get
        {
            if (applicationIsQuitting)
            {
                Debug.LogWarning("[Singleton] Instance '" + typeof(MLPLevelManager) +
                    "' already destroyed on application quit." +
                    " Won't create again - returning null.");
                return null;
            }

            // The lock keeps two threads from each creating an instance at the same moment.
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (MLPLevelManager)FindObjectOfType(typeof(MLPLevelManager));

                    // When more than one exists in the scene, the error is logged and the first
                    // one found is kept.
                    if (FindObjectsOfType(typeof(MLPLevelManager)).Length > 1)
                    {
                        Debug.LogError("[Singleton] Something went really wrong " +
                            " - there should never be more than 1 singleton!" +
                            " Reopening the scene might fix it.");
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        // New instances are parented under a shared "_Singletons" root, which is
                        // kept first in the hierarchy and survives scene loads.
                        GameObject singleton = GameObject.Find("_Singletons");

                        if (singleton == null)
                        {
                            singleton = new GameObject("_Singletons");
                            singleton.transform.SetAsFirstSibling();
                            DontDestroyOnLoad(singleton);
                        }
                        else
                        {
                            singleton.transform.SetAsFirstSibling();
                        }

                        GameObject singletonObject = new GameObject();
                        singletonObject.transform.parent = singleton.transform;
                        _instance = singletonObject.AddComponent<MLPLevelManager>();
                        singletonObject.name = "(singleton) " + typeof(MLPLevelManager).ToString();

                        DontDestroyOnLoad(singletonObject);

                        Debug.Log("[Singleton] An instance of " + typeof(MLPLevelManager) +
                            " is needed in the scene, so '" + singletonObject +
                            "' was created with DontDestroyOnLoad.");
                    }
                    else
                    {
                        Debug.Log("[Singleton] Using instance already created: " +
                            _instance.gameObject.name);
                    }
                }

                return _instance;
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Destroying this object, not only quitting the application, stops Instance from creating
        // a replacement.
        applicationIsQuitting = true;
    }


    private void Awake()
    {
    }

    public void Init( )
    {
        // isInitialized is set by LoadData, so later calls do nothing.
        if(!this.isInitialized){
            this.LoadData();
            this.LoadRemoteData();
        }
    }

    public void LoadData()
    {
        string path = PathUtils.Combine(this.AdventuresPath, this.SetName);

        MLPAdventures tmp = Resources.Load(path, typeof(MLPAdventures)) as MLPAdventures;

        // A copy is made so that remote tweaks written into level data change the copy, not the
        // asset loaded from Resources.
        AdventuresSet = Instantiate(tmp) as MLPAdventures;

        if(AdventuresSet != null){
            TotalLevels = AdventuresSet.Init();
            Adventures = new Dictionary<int, MLPAdventureData>();
            foreach (var item in AdventuresSet.content)
            {
                // With duplicate ids, the later entry replaces the earlier one.
                if (!Adventures.ContainsKey(item.Id))
                    Adventures.Add(item.Id, item);
                else
                    Adventures[item.Id] = item;
            }
        }

        // Counts unique adventure ids, which can be fewer than the entries in the set.
        TotalAdventures = Adventures.Count;
        isInitialized = true;
    }

    /// <summary>
    /// Loads the levels tweak parameters
    /// </summary>
    public void LoadRemoteData()
    {
        // Needs LoadData to have run first, since tweaks are written into levels found through the
        // adventures dictionary.
        if (MLPTweakManager.Instance.HasTweaksAvailable())
        {
            Dictionary<string, MLPTweakLevelData> remoteData = MLPTweakManager.Instance.GetLevelTweaks();

            if (remoteData!=null && remoteData.Count>0)
            {
                foreach (string levelIdKey in remoteData.Keys)
                {
                    try
                    {
                        // The key is parsed as a level id. A key that is not a number throws, the
                        // catch logs it, and the loop goes on with the next key.
                        MLPLevelData levelData = GetLevelInfo(int.Parse(levelIdKey));
                        if (levelData != null)
                        {
                            for (int i = 0, iMax = levelData.UIWinConditions.Count; i < iMax; i++)
                            {
                                MLPUILevelWinCondition aux = levelData.UIWinConditions[i];
                                MLPTweakWinCondition tweakLevelWinConditions = MLPTweakManager.Instance.GetLevelTweakWinCondition(levelIdKey, i);
                                // A tweak count of zero or more replaces the local target. The
                                // element is written back into the list so the changed value is
                                // what the list holds.
                                if (tweakLevelWinConditions != null && tweakLevelWinConditions.Count >= 0)
                                {
                                    aux.Count = tweakLevelWinConditions.Count;
                                    levelData.UIWinConditions[i] = aux;
                                }
                            }
                            List<int> auxScores = MLPTweakManager.Instance.GetTweakScore(levelIdKey);
                            // The score tweak must hold exactly four values, and only the first
                            // three are used as the one-, two- and three-star thresholds. A -1 in
                            // any of those slots keeps the local value. Example: [-1, 2000, 5000,
                            // any] keeps ScoreStar1, sets ScoreStar2 to 2000 and sets ScoreStar3
                            // to 5000.
                            if(auxScores != null && auxScores.Count == 4)
                            {
                                levelData.ScoreStar1 = (auxScores[0] == -1) ? levelData.ScoreStar1 : auxScores[0];
                                levelData.ScoreStar2 = (auxScores[1] == -1) ? levelData.ScoreStar2 : auxScores[1];
                                levelData.ScoreStar3 = (auxScores[2] == -1) ? levelData.ScoreStar3 : auxScores[2];
                            }
                            int auxMaxScore = MLPTweakManager.Instance.GetTweakMaxScore(levelIdKey);
                            // Here too, -1 means keep the local maximum score.
                            levelData.MaxScore = (auxMaxScore == -1) ? levelData.MaxScore : auxMaxScore;
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }

    public MLPLevelData GetLevelInfo(int chapter, int id)
    {

        // Chapter -1, which GetAdventureForLevel returns when nothing is found, and ids above
        // TotalLevels return null without a search.
        if (chapter == -1 || id > TotalLevels)
            return null;

        MLPAdventureData adventure = GetAdventureInfo(chapter);
        if (adventure != null && adventure.Zones != null)
        {
            // The first zone that holds the level decides the result.
            foreach (var zone in adventure.Zones)
            {
                MLPLevelData level =  zone.GetLevel(id);
                if (level != null)
                    return level;
            }
        }
        
        return null;
    }

    public MLPLevelData GetLevelInfo(int id)
    {
        // The adventure is found by scanning all of them, so this costs one zone search per
        // adventure before the real lookup.
        return GetLevelInfo(GetAdventureForLevel(id), id);
    }

    public MLPLevelData GetCurrentLevelInfo()
    {
        return GetLevelInfo(CurrentLevel);
    }

    public int GetAdventureLastLevelId(int chapter){
        int lastLevel = -1;
        
        MLPAdventureData adventure = GetAdventureInfo(chapter);
        if (adventure != null){
            lastLevel = adventure.GetLastLevelIndex();
        }
        return lastLevel;
    }
    

    public float GetLevelScore(int id)
    {
        // Scores and stars come from the player's saved progress, not from the level data.
        float score = MLPPlayerManager.Instance.GetLevelScore(id);
        return score;
    }

    public int GetLevelStars(int id)
    {
        int stars = MLPPlayerManager.Instance.GetLevelStars(id);
        return stars;
    }

    public AbstractWinCondition GetLevelWinCondition(int id)
    {
        AbstractWinCondition aux = null;
        MLPLevelData level = GetLevelInfo(id);
        if (level != null){
            aux = level.GetWinCondition();
        }
        return aux;
    }

       public AbstractLoseCondition GetLevelLoseCondition(int id)
    {
        AbstractLoseCondition aux = null;
        MLPLevelData level = GetLevelInfo(id);
        if (level != null){
            aux = level.GetLoseCondition();
        }
        return aux;
    }

    public MLPAdventureData GetAdventureInfo(int id)
    {
        MLPAdventureData adventure = null;

        if (Adventures != null && Adventures.ContainsKey(id))
            adventure = Adventures[id];

        return adventure;
    }

    public MLPAdventureZoneData GetZoneInfo(int ChapterID, int zoneID)
    {
        MLPAdventureData adventure = GetAdventureInfo(ChapterID);

        MLPAdventureZoneData zone = null;

        if(zoneID>=0 && adventure.Zones.Count > zoneID)
            zone = adventure.Zones[zoneID];
        return zone;
    }

    public int GetAdventureStars(int id)
    {
        int stars = 0;
        MLPAdventureData adventure = GetAdventureInfo(id);
        if (adventure != null){
            stars = adventure.CurrentStars();
        }
        return stars;
    }

    public int GetAdventureMinStars(int id)
    {
        int stars = 0;
        MLPAdventureData adventure = GetAdventureInfo(id);
        if (adventure != null){
            stars = adventure.MinStars;
        }

        return stars;
    }

    public int GetAdventuresCount()
    {
       // Returns 0 before data is loaded instead of failing.
       return Adventures != null? Adventures.Count : 0;
    }

    public Dictionary<int, string> GetMapsPrefabs(){
        Dictionary<int, string> paths = new Dictionary<int, string>();

        foreach (int key in  Adventures.Keys)
        {
            MLPAdventureData adventure = Adventures[key];

            if (adventure != null){
                // Only the first path per adventure id is kept.
                if (!paths.ContainsKey(adventure.Id))
                    paths.Add(adventure.Id, adventure.GetAdventurePath() );
                
            }
        }
        return paths;
    }

    public int GetAdventureForLevel(int id)
    {

        int adventure = -1;
        // Loads the data on first use if nothing has been loaded yet.
        if (Adventures == null)
        {
            Init();
        }

        // Ids at or past the end are clamped to the last level. Example: with TotalLevels 100, id
        // 150 is looked up as 99.
        if (TotalLevels <= id){
            id = TotalLevels-1;
        }

        // Every adventure is checked. If more than one holds the id, the last one in dictionary
        // order wins, and the result is the level's own Adventure field rather than the dictionary
        // key.
        foreach (var key in Adventures.Keys)
        {
            MLPLevelData level = GetLevelInfo(key, id);
            if (level != null)
                adventure = level.Adventure;
            
        }

        return adventure;
    }

    public int GetZoneForLevel(int id)
    {
        int zone = -1;
        // The result is the Id field of the last zone holding the level, or -1 when no zone does.
        MLPAdventureData adventureObject = GetAdventureInfo(GetAdventureForLevel(id));
        if (adventureObject != null && adventureObject.Zones != null)
        {
            for (int i = 0, len = adventureObject.Zones.Count; i < len; i++)
            {
                MLPAdventureZoneData castedZone = adventureObject.Zones[i];
                MLPLevelData level =  castedZone.GetLevel(id);
                if (level != null)
                    zone = castedZone.Id;
            }
        }

        return zone;
    }

    public bool IsLastLevelOfAdventure(int levelID)
    {
        int adventureID = GetAdventureForLevel(levelID);
        int lastLevelID = GetLastLevelIndexForAdventure(adventureID);
        // When the adventure is unknown, the last index falls back to 0, so any level id of 0 or
        // more counts as the last level.
        if (levelID >= lastLevelID)
            return true;
        return false;
    }

    public bool IsLastAdventure(int adventureID)
    {
        // Example: with TotalAdventures 5, ids 5 and up count as the last adventure, while 4 does
        // not.
        if (adventureID >= TotalAdventures){
            return true;
        }

        return false;
    }

    public int GetNumberOfLevelsForAdventure(int chapter)
    {
        int levels = 0;
        if (Adventures != null)
        {
            if (Adventures.ContainsKey(chapter))
            {
                MLPAdventureData adventure = Adventures[chapter];

                if (adventure != null)
                {
                    levels = adventure.NumLevels();
                }
                
            }
        }

        return levels;
    }

    public int GetLastLevelIndexForAdventure(int chapter)
    {
        int levels = 0;
        if (Adventures != null)
        {
            if (Adventures.ContainsKey(chapter))
            {
                MLPAdventureData adventure = Adventures[chapter];
                
                if (adventure != null)
                {
                    levels = adventure.GetLastLevelIndex();
                }
                
            }
        }
        
        return levels;
    }

    public int GetFirstLevelIndexForAdventure(int chapter)
    {
        int levels = 0;
        if (Adventures != null)
        {
            if (Adventures.ContainsKey(chapter))
            {
                MLPAdventureData adventure = Adventures[chapter];
                
                if (adventure != null)
                {
                    levels = adventure.GetFirstLevelIndex();
                }
                
            }
        }
        
        return levels;
    }

    public int GetLevelsCountForZone(int adventure, int zoneNumber)
    {
        MLPAdventureData adventureInfo = Instance.GetAdventureInfo(adventure);
        // A missing adventure, missing zones or a zone number past the end logs an error and
        // returns -1.
        if (adventureInfo == null || adventureInfo.Zones == null || adventureInfo.Zones.Count <= zoneNumber)
        {
            Debug.LogError("[MLPLevelManager] You are trying to get levels for zone that it does not exist");
            return -1;
        }

        return adventureInfo.Zones[zoneNumber].Levels.Count;
    }

    public List<MLPAdventureData> GetAllAdventures()
    {
        // Returns null, not an empty list, when there are no adventures.
        List<MLPAdventureData> aux = null;
        if (Adventures != null)
        {
            if (Adventures.Count > 0)
            {
                aux = new List<MLPAdventureData>();
                foreach (var key in Adventures.Keys)
                {
                    MLPAdventureData ad = Adventures[key];
                    aux.Add(ad);
                }
                // Sorted with the default comparison of MLPAdventureData.
                aux.Sort();
            }
        }
        return aux;
    }

    public bool CheckZoneUnlocked(MLPLevelData levelInfo)
    {
        bool unlocked = false;
        int nextZone = levelInfo.Zone + 1;
        MLPAdventureZoneData zoneInfo = GetZoneInfo(levelInfo.Adventure, nextZone);
        if (zoneInfo != null && zoneInfo.Levels != null && zoneInfo.Levels.Count > 0)
        {
            MLPLevelData firstLevelInNextZone = zoneInfo.Levels[0];
            // True only when the given level is directly followed by the first level of the next
            // zone. Example: level 14 in zone 0 with zone 1 starting at level 15 gives true.
            if (levelInfo.Id + 1 == firstLevelInNextZone.Id)
                unlocked = true;
        }
        return unlocked;
    }

    public void ZoneUnlocked(MLPLevelData levelInfo)
    {
        int zoneId = levelInfo.Zone + 1;
        // The zone objects come from the MLPAdventureConfiguration in the scene, so nothing is
        // unlocked, only logged, when none is found.
        MLPAdventureConfiguration mlpAdventureConfiguration = FindObjectOfType<MLPAdventureConfiguration>();
        if (mlpAdventureConfiguration != null &&
            mlpAdventureConfiguration.AdventureZones != null &&
            mlpAdventureConfiguration.AdventureZones.Length > zoneId)
        {
            // Zone + 1 is used as an index into AdventureZones, so zone ids must match positions
            // in that array.
            MLPAdventureZone zone = mlpAdventureConfiguration.AdventureZones[zoneId];
            zone.UnlockZone();
        }
        else
        {
            Debug.LogWarning("levelInfo.Adventure " + levelInfo.Adventure + " levelInfo.Zone " + levelInfo.Zone + " levelInfo.Id " + levelInfo.Id + " DID NOT HAVE A RESULT");
            if (mlpAdventureConfiguration != null)
            {
                Debug.LogWarning("<color=red>==>> <mlpAdventureConfiguration.AdventureZones.Length </color> = " + mlpAdventureConfiguration.AdventureZones.Length);
            }
        }
    }

    public override GameObject LoadLevel(int chapter, int id)
    {
        return GetLevelInfo(chapter, id).PrefabLevel;
    }

    public void SetLevel(int levelId)
    {
        // The chapter is looked up from the level id before CurrentLevel is set, so both describe
        // the same level.
        CurrentChapter = GetAdventureForLevel(levelId);
        CurrentLevel = levelId;
    }
}
