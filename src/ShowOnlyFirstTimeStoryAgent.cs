/*
 * Before the special-or-normal decision, swaps in the alternative object lists when
 * useNormalOnlyFirstTime is set and the player's next level is beyond the story level being shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowOnlyFirstTimeStoryAgent : ShowIfActionStoryAgent
{
    public bool useNormalOnlyFirstTime = false;

    public List<GameObject> showIfSpecialActionNotFirst;
    public List<GameObject> showIfNormalActionNotFirst;

    protected override void ShowMapAnimations(bool enableSpecialAction = true)
    { 
        // The story level comes from the current map base, or from the last played level when no
        // map base is open.
        int actualStoryLevel =(Singleton<MLPMapUIManager>.Instance.CurrentMapBase != null)?  Singleton<MLPMapUIManager>.Instance.CurrentMapBase.LevelId : Singleton<MLPPlayerManager>.Instance.GetLastPlayedLevelId();
        int nextLevel = Singleton<MLPPlayerManager>.Instance.GetNextLevelId();

        // The swap overwrites the base lists, so it stays in effect for every later call on this
        // instance.
        if (nextLevel > actualStoryLevel && useNormalOnlyFirstTime)
        {
            showIfSpecialAction = showIfSpecialActionNotFirst;
            showIfNormalAction = showIfNormalActionNotFirst;
        }

        base.ShowMapAnimations(enableSpecialAction);
    }
}
