/*
 * On enable, optionally rebuilds the special level list from a level range, then picks a
 * subclass's SpecialAction or NormalAction from the current map level and the map UI manager's
 * animation flag. On destroy it removes ShowMapAnimations from the manager's ShowMapAnimations
 * delegate.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class StoryAgent : MonoBehaviour
{
    public List<int> specialLevelID;
    public bool FromLevelToLevel;
    public int FirstLevelIndex;
    public int LastLevelIndex;
    private int testLevelNumber = -1;
    public void OnEnable()
    {
        if (FromLevelToLevel)
        {
            // The range is inclusive and replaces any list set beforehand: FirstLevelIndex 3 and
            // LastLevelIndex 5 add 3, 4 and 5.
            specialLevelID = new List<int>(LastLevelIndex - FirstLevelIndex);
            for (int i = FirstLevelIndex; i <= LastLevelIndex; i++)
            {
                specialLevelID.Add(i);
            }
        }
        InvokeAnimations();
    }
    public void OnDestroy()
    {
        // Skips removal when the manager is already gone or its delegate has no handlers.
        if (Singleton<MLPMapUIManager>.Instance != null && Singleton<MLPMapUIManager>.Instance.ShowMapAnimations != null)
        {
            Singleton<MLPMapUIManager>.Instance.ShowMapAnimations -= ShowMapAnimations;
        }
    }

    protected void InvokeAnimations()
    {
        ShowMapAnimations(Singleton<MLPMapUIManager>.Instance.ShowAnimations);        
    }

    protected virtual void ShowMapAnimations(bool enableSpecialAction = true)
    {
        // Uses the open map's level when one exists, otherwise the last played level.
        int actualStoryLevel = (Singleton<MLPMapUIManager>.Instance.CurrentMapBase != null) ? Singleton<MLPMapUIManager>.Instance.CurrentMapBase.LevelId : Singleton<MLPPlayerManager>.Instance.GetLastPlayedLevelId();    
        int testLevelNumber = actualStoryLevel;

        bool isLastNormalLevel = false;

        isLastNormalLevel = MLPLevelManager.Instance.IsLastLevelOfAdventure(Singleton<MLPPlayerManager>.Instance.GetLastPlayedLevelId());

        // Special needs every condition: the level is listed, a map is open, the flag is set, and
        // the last played level is neither the final level overall nor the last of its adventure.
        // Otherwise NormalAction runs.
        if (specialLevelID.IndexOf(testLevelNumber) != -1 && 
            Singleton<MLPMapUIManager>.Instance.CurrentMapBase != null && 
            enableSpecialAction &&
            Singleton<MLPPlayerManager>.Instance.GetLastPlayedLevelId() < (MLPLevelManager.Instance.TotalLevels - 1) &&
            !isLastNormalLevel)
        {
            this.SpecialAction();
        }
        else
        {
            this.NormalAction();
        }
    }

    public abstract void SpecialAction();
    
    public abstract void NormalAction();
}
