/*
 * Holds level tweak values and map reward settings parsed from JSON text, and answers per-level
 * queries from them. Init discards earlier data and fills one model per supplied string, each
 * through LoadData. Level queries are gated by an app version check and return empty, null or -1
 * when it fails. Map rewards keep the active reward id in PlayerPrefs, so once chosen it is
 * returned after every completed level until DisableMapReward removes it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Whole tweak payload: version strings, a flag that bypasses the version match, and levels keyed
/// by their id.
/// </summary>
[System.Serializable]
public class MLPTweakData
{
    public string Version;
    public string ValidAppVersion;
    public bool MustUseTweaks;
    public Dictionary<string, MLPTweakLevelData> Levels;
}

/// <summary>
/// Map reward entries keyed by the decimal text of their numeric id.
/// </summary>
[System.Serializable]
public class MLPMapRewardData
{
    public Dictionary<string, MLPMapRewardLevelData> Levels;
}

[System.Serializable]
public class MLPMapRewardLevelData
{
    public int Id;
    /// <summary>
    /// The completed level number that makes this reward active.
    /// </summary>
    public int Level_ToStart;
    public float Countdown;
}

[System.Serializable]
public class MLPTweakLevelData
{
    public string Id;
    public List<MLPTweakWinCondition> WinConditions;
    public List<MLPTweakLoseCondition> LoseConditions;
    /// <summary>
    /// Score thresholds for one, two and three stars, in that order.
    /// </summary>
    public List<int> Scores;
    /// <summary>
    /// -1 when the level entry has no max_score field.
    /// </summary>
    public int MaxScore;
}

[System.Serializable]
public class MLPTweakLoseCondition
{
    public int Count;
}

public class MLPTweakManager : Singleton<MLPTweakManager> {

    public const string TAG_ROOT_SECTION = "tweaks";
    public const string TAG_ROOT_MAP_REWARDS = "map_rewards";
    public const string TAG_VERSION = "version";
    public const string TAG_LEVELS = "levels";
    public const string TAG_LEVEL_ID = "id";
    public const string TAG_LEVEL_WIN_CONDITIONS = "win_conds";
    public const string TAG_LEVEL_LOSE_CONDITIONS = "lose_conds";
    public const string TAG_LEVEL_SCORE = "scores";
    public const string TAG_LEVEL_STAR_1 = "star_1";
    public const string TAG_LEVEL_STAR_2 = "star_2";
    public const string TAG_LEVEL_STAR_3 = "star_3";
    public const string TAG_LEVEL_MAX_SCORE = "max_score";
    public const string TAG_LEVEL_WC_INDEX = "index";
    public const string TAG_LEVEL_WC_COUNT = "count";
    /// <summary>
    /// Same key text as the win condition count.
    /// </summary>
    public const string TAG_LEVEL_LC_COUNT = "count";
    public const string TAG_VALID_APP_VERSION = "valid_app_version";
    public const string TAG_MUST_USE_TWEAKS = "must_use_tweaks";
    public const string TAG_LEVEL_TO_START = "level_to_start";
    public const string TAG_REWARD_COUNTDOWN = "reward_countdown";

    /// <summary>
    /// PlayerPrefs key holding the active reward id; -1 is read back when it is absent.
    /// </summary>
    public const string PREF_ACTIVE_MAP_REWARD = "map_reward_active";


    /// <summary>
    /// Null before Init, in which case every query returns its default.
    /// </summary>
    protected MLPTweakData Data;
    protected MLPMapRewardData MapRewardData;

    /// <summary>
    /// Each call replaces both models with empty ones first, so omitting a string clears what was
    /// loaded before. Example: Init(json) with no reward text leaves map rewards empty.
    /// </summary>
    public void Init(string jsonData = null, string jsonMapRewardData = null) {
        Data = new MLPTweakData();
        MapRewardData = new MLPMapRewardData();

        if (jsonData != null)
        {
            SimpleJSON.JSONNode nodes = SimpleJSON.JSONNode.Parse(jsonData);
            LoadData(nodes, TAG_ROOT_SECTION);
        }

        if(jsonMapRewardData != null)
        {
            SimpleJSON.JSONNode nodes = SimpleJSON.JSONNode.Parse(jsonMapRewardData);
            LoadData(nodes, TAG_ROOT_MAP_REWARDS);
        }
    }

    /// <summary>
    /// True only when a non-empty tweak version was loaded and the version check passes.
    /// </summary>
    public bool HasTweaksAvailable() {
        return !string.IsNullOrEmpty(GetTweakVersion()) && IsValidVersion();
    }

    #region Global Tweak methods
    public string GetTweakVersion() {
        string tweak = null;

        if (Data != null) {
            tweak = Data.Version;
        }

        return tweak;
    }

    public string GetValidAppVersion() {
        string tweak = null;

        if (Data != null) {
            tweak = Data.ValidAppVersion;
        }

        return tweak;
    }

    public bool GetMustUseTweaks() {
        bool tweak = false;

        if (Data != null) {
            tweak = Data.MustUseTweaks;
        }

        return tweak;
    }

    public bool IsValidVersion() {
        bool result = false;

        string validVersion = GetValidAppVersion();
        bool mustUseTweaks = GetMustUseTweaks();
        bool hasValidVersion = !string.IsNullOrEmpty(validVersion);
        // Fixed app version string that the valid_app_version field is compared against.
        string appVersion = "1.4.60";

        // Passes when no valid version is given, when it equals the app version, or when
        // must_use_tweaks is set. Example: a valid version of 1.4.59 without the flag fails, so
        // every level query below returns its empty answer.
        if ((hasValidVersion && (validVersion == appVersion || mustUseTweaks)) || !hasValidVersion) {
            result = true;
        }

        return result;
    }
    #endregion

    #region Levels Tweak methods
    /// <summary>
    /// Returns an empty list rather than null when levels are missing or the check fails.
    /// </summary>
    public List<string> GetLevelIdList() {
        List<string> ids = new List<string>();
        Dictionary<string, MLPTweakLevelData> levels = GetLevelTweaks();
        if (levels != null && levels.Count > 0) {
            foreach (string id in levels.Keys) {
                ids.Add(id);
            }
        }
        return ids;
    }

    /// <summary>
    /// Gives an empty dictionary when the check fails, but otherwise passes Levels on as is, which
    /// is null if no tweak JSON was loaded.
    /// </summary>
    public Dictionary<string, MLPTweakLevelData> GetLevelTweaks() {
        Dictionary<string, MLPTweakLevelData> levels = new Dictionary<string, MLPTweakLevelData>();

        if (Data != null && IsValidVersion()) {
            levels = Data.Levels;
        }

        return levels;
    }

    /// <summary>
    /// Null for a null or unknown id, for missing data, or when the version check fails.
    /// </summary>
    public MLPTweakLevelData GetLevelTweak(string levelId) {
        MLPTweakLevelData tweak = null;

        if (levelId != null && Data != null && Data.Levels != null) {
            if (Data.Levels.ContainsKey(levelId) && IsValidVersion()) {
                tweak = Data.Levels[levelId];
            }
        }

        return tweak;
    }

    public List<MLPTweakWinCondition> GetLevelTweakWinConditions(string levelId) {
        List<MLPTweakWinCondition> tweak = null;

        MLPTweakLevelData levelTweak = GetLevelTweak(levelId);
        if (levelTweak != null && levelTweak.WinConditions != null) {
            tweak = levelTweak.WinConditions;
        }

        return tweak;
    }

    /// <summary>
    /// Retrieves the tweak score for the specified level.
    /// </summary>
    /// <returns>Levels scores.</returns>
    /// <param name="levelId">Level identifier.</param>
    public List<int> GetTweakScore(string levelId) {
        // Starts as an empty list, so callers get no thresholds rather than null when there is no
        // tweak.
        List<int> tweak = new List<int>();

        if (IsValidVersion()) {
            MLPTweakLevelData levelTweak = GetLevelTweak(levelId);
            if (levelTweak != null) {
                tweak = levelTweak.Scores;
            }
        }

        return tweak;
    }

    /// <summary>
    /// Retrieves the tweak max score for the specified level.
    /// </summary>
    /// <returns>Levels max score.</returns>
    /// <param name="levelId">Level identifier.</param>
    public int GetTweakMaxScore(string levelId) {
        // -1 marks no tweak, the same value a loaded level without max_score carries.
        int tweak = -1;

        if (IsValidVersion()) {
            MLPTweakLevelData levelTweak = GetLevelTweak(levelId);
            if (levelTweak != null) {
                tweak = levelTweak.MaxScore;
            }
        }

        return tweak;
    }

    /// <summary>
    /// Retrieves the desired tweak win condition
    /// </summary>
    /// <returns>The level tweak win condition.</returns>
    /// <param name="levelId">Level ID.</param>
    /// <param name="index">Win Condition index in the current level.</param>
    public MLPTweakWinCondition GetLevelTweakWinCondition(string levelId, int index) {
        if (!IsValidVersion())
            return null;

        MLPTweakWinCondition tweakWin = null;

        List<MLPTweakWinCondition> winConditions = GetLevelTweakWinConditions(levelId);
        if (winConditions != null && winConditions.Count > 0) {

            // Linear search returning the first condition whose Index matches; conditions parsed
            // with a bad index hold -1, so asking for -1 can match them.
            foreach (MLPTweakWinCondition winCond in winConditions) {
                if (winCond.Index == index) {
                    tweakWin = winCond;
                    break;
                }
            }
        }

        return tweakWin;
    }

    public List<MLPTweakLoseCondition> GetLevelTweakLoseConditions(string levelId) {
        if (!IsValidVersion())
            return null;

        List<MLPTweakLoseCondition> tweak = null;

        MLPTweakLevelData levelTweak = GetLevelTweak(levelId);
        if (levelTweak != null && levelTweak.LoseConditions != null) {
            tweak = levelTweak.LoseConditions;
        }

        return tweak;
    }
    #endregion

    #region Common Parsers
    /// <summary>
    /// Fields are read straight from the node passed in, and nodeToParse only picks which model is
    /// filled; any other tag does nothing.
    /// </summary>
    public void LoadData(SimpleJSON.JSONNode dataNode, string nodeToParse) {
        if (dataNode != null) {
            if (nodeToParse == TAG_ROOT_SECTION) {
                MLPTweakData data = new MLPTweakData();

                data.Version = dataNode[TAG_VERSION];
                data.ValidAppVersion = dataNode[TAG_VALID_APP_VERSION];
                bool mustUseTweaks;
                // TryParse accepts true or false in any letter case; anything else, or a missing
                // field, leaves the flag false.
                bool.TryParse((string)dataNode[TAG_MUST_USE_TWEAKS], out mustUseTweaks);
                data.MustUseTweaks = mustUseTweaks;

                data.Levels = LoadLevels(dataNode[TAG_LEVELS]);

                Data = data;
            } else if (nodeToParse == TAG_ROOT_MAP_REWARDS) {

                MLPMapRewardData data = new MLPMapRewardData();
                data.Levels = LoadMapRewards(dataNode[TAG_LEVELS]);
                MapRewardData = data;
            }

        }
    }

    /// <summary>
    /// Entries without an id are skipped; a repeated id makes Dictionary.Add throw, which ends the
    /// parse.
    /// </summary>
    protected Dictionary<string, MLPTweakLevelData> LoadLevels(SimpleJSON.JSONNode levelsNode) {
        Dictionary<string, MLPTweakLevelData> levels = new Dictionary<string, MLPTweakLevelData>();
        if (levelsNode != null) {
            SimpleJSON.JSONArray items = levelsNode.AsArray;
            if (items != null && items.Count > 0) {
                foreach (SimpleJSON.JSONNode node in items) {
                    MLPTweakLevelData level = new MLPTweakLevelData();
                    level.Id = node[TAG_LEVEL_ID];
                    level.WinConditions = LoadWinConditions(node[TAG_LEVEL_WIN_CONDITIONS]);
                    level.LoseConditions = LoadLoseConditions(node[TAG_LEVEL_LOSE_CONDITIONS]);
                    level.Scores = LoadScores(node[TAG_LEVEL_SCORE]);
                    level.MaxScore = LoadMaxScore(node);
                    if (!string.IsNullOrEmpty(level.Id)) {
                        levels.Add(level.Id, level);
                    }
                }
            }
        }

        return levels;
    }

    /// <summary>
    /// Each entry keeps its position in the list but is matched later by its parsed index.
    /// </summary>
    protected List<MLPTweakWinCondition> LoadWinConditions(SimpleJSON.JSONNode condsNode) {
        List<MLPTweakWinCondition> conditions = new List<MLPTweakWinCondition>();
        if (condsNode != null) {
            SimpleJSON.JSONArray items = condsNode.AsArray;
            if (items != null && items.Count > 0) {
                foreach (SimpleJSON.JSONNode node in items) {
                    MLPTweakWinCondition winCond = new MLPTweakWinCondition();
                    try {
                        winCond.Index = node[TAG_LEVEL_WC_INDEX].AsInt;
                    } catch (System.Exception e) {
                        Debug.LogException(e);
                        winCond.Index = -1;
                    }
                    // Negative or unreadable indexes become -1; parse errors are logged and do not
                    // stop the loop.
                    if (winCond.Index < 0)
                        winCond.Index = -1;

                    try {
                        winCond.Count = node[TAG_LEVEL_WC_COUNT].AsInt;
                    } catch (System.Exception e) {
                        Debug.LogException(e);
                        winCond.Count = -1;
                    }
                    // Counts of zero or less also become -1, so a count of 0 is stored as -1.
                    if (winCond.Count <= 0)
                        winCond.Count = -1;

                    conditions.Add(winCond);
                }
            }
        }

        return conditions;
    }

    protected List<MLPTweakLoseCondition> LoadLoseConditions(SimpleJSON.JSONNode condsNode) {
        List<MLPTweakLoseCondition> conditions = new List<MLPTweakLoseCondition>();

        if (condsNode != null) {
            SimpleJSON.JSONArray items = condsNode.AsArray;
            if (items != null && items.Count > 0) {
                foreach (SimpleJSON.JSONNode node in items) {
                    MLPTweakLoseCondition loseCond = new MLPTweakLoseCondition();

                    try {
                        loseCond.Count = node[TAG_LEVEL_LC_COUNT].AsInt;
                    } catch (System.Exception e) {
                        Debug.LogException(e);
                        loseCond.Count = -1;
                    }
                    // Same rule as win counts: zero, negative or unreadable values become -1.
                    if (loseCond.Count <= 0)
                        loseCond.Count = -1;

                    conditions.Add(loseCond);
                }
            }
        }

        return conditions;
    }

    /// <summary>
    /// Always three entries in star order when the node exists; an absent node gives an empty list.
    /// </summary>
    protected List<int> LoadScores(SimpleJSON.JSONNode scoresNode) {
        List<int> scores = new List<int>();

        if (scoresNode != null) {
            scores.Add(scoresNode[TAG_LEVEL_STAR_1].AsInt);
            scores.Add(scoresNode[TAG_LEVEL_STAR_2].AsInt);
            scores.Add(scoresNode[TAG_LEVEL_STAR_3].AsInt);
        }

        return scores;
    }

    /// <summary>
    /// Takes the whole level node, not the max_score field itself.
    /// </summary>
    protected int LoadMaxScore(SimpleJSON.JSONNode maxScoreNode) {
        int score = -1;
        if (maxScoreNode[TAG_LEVEL_MAX_SCORE] != null) {
            score = maxScoreNode[TAG_LEVEL_MAX_SCORE].AsInt;
        }
        return score;
    }

    /// <summary>
    /// Ids are parsed as numbers and stored as strings for the keys; two entries with the same id
    /// make Add throw.
    /// </summary>
    protected Dictionary<string, MLPMapRewardLevelData> LoadMapRewards(SimpleJSON.JSONNode levelsNode)
    {
        Dictionary< string, MLPMapRewardLevelData> rewards = new Dictionary<string, MLPMapRewardLevelData>();
        if (levelsNode != null)
        {
            SimpleJSON.JSONArray items = levelsNode.AsArray;
            if (items != null && items.Count > 0)
            {
                foreach (SimpleJSON.JSONNode node in items)
                {
                    MLPMapRewardLevelData level = new MLPMapRewardLevelData();
                    level.Level_ToStart = node[TAG_LEVEL_TO_START].AsInt;
                    level.Id = node[TAG_LEVEL_ID].AsInt;
                    level.Countdown = node[TAG_REWARD_COUNTDOWN].AsFloat;

                    rewards.Add(level.Id.ToString(), level);
                }
            }
        }

        return rewards;
    }
    #endregion

    #region Map Rewards
    public int MapRewardActive()
    {
        // -1 means no reward is active.
        int data = PlayerPrefs.GetInt(PREF_ACTIVE_MAP_REWARD, -1);
        return data;
    }

    public void DisableMapReward()
    {
        PlayerPrefs.DeleteKey(PREF_ACTIVE_MAP_REWARD);
    }

    /// <summary>
    /// A stored active reward wins regardless of the completed level. Otherwise the first entry, in
    /// dictionary order, whose Level_ToStart equals completedLevel is chosen and saved. Example:
    /// finishing level 12 with an entry of id 3 starting at 12 returns true, sets levelToShow to 3
    /// and stores 3.
    /// </summary>
    public bool MustShowRewardInLevel(int completedLevel, out int levelToShow)
    {
        bool isRewardToBeShown = false;
        levelToShow = -1;

        int mapActive = MapRewardActive();
        if (mapActive != -1)
        {
            isRewardToBeShown = true;
            levelToShow = mapActive;
        }
        else
        {
            if (MapRewardData != null && MapRewardData.Levels != null && MapRewardData.Levels.Count > 0)
            {
                foreach(KeyValuePair<string, MLPMapRewardLevelData> item in MapRewardData.Levels)
                {
                    if(item.Value.Level_ToStart == completedLevel)
                    {
                        isRewardToBeShown = true;
                        levelToShow = item.Value.Id;
                        PlayerPrefs.SetInt(PREF_ACTIVE_MAP_REWARD, levelToShow);
                        break;
                    }
                }
            }
        }

        return isRewardToBeShown;
    }

    /// <summary>
    /// Scans the values by numeric Id rather than looking up the key, and returns null when none
    /// matches.
    /// </summary>
    public MLPMapRewardLevelData GetRewardData(int level)
    {
        MLPMapRewardLevelData data = null;
        if (MapRewardData != null && MapRewardData.Levels != null && MapRewardData.Levels.Count > 0)
        {
            foreach (KeyValuePair<string, MLPMapRewardLevelData> item in MapRewardData.Levels)
            {
                if (item.Value.Id == level)
                {
                    data = item.Value;
                    break;
                }
            }
        }

        return data;
    }

    #endregion
}

/// <summary>
/// One win condition override, matched to the level's condition by Index.
/// </summary>
[System.Serializable]
public class MLPTweakWinCondition
{
    /// <summary>
    /// -1 when negative or unparsable.
    /// </summary>
    public int Index;
    /// <summary>
    /// -1 when zero, negative or unparsable.
    /// </summary>
    public int Count;
}
