/*
 * Before the base bubble setup runs on enable, replaces the bubble's disappear time with the
 * second-time value when the player's next level id is beyond the current story level, which is
 * taken from the open map or, failing that, the last played level.
 */
using UnityEngine;

public class FillTextBubbleDataOnlyFirstTime : FillTextBubbleData
{
    public float timeToDissapearSecondTime = -2;

    public override void OnEnable()
    {
        OnlyFirstTime((Singleton<MLPMapUIManager>.Instance.CurrentMapBase != null) ? Singleton<MLPMapUIManager>.Instance.CurrentMapBase.LevelId : Singleton<MLPPlayerManager>.Instance.GetLastPlayedLevelId());
        base.OnEnable();
    }

    private void OnlyFirstTime(int actualStoryLevel)
    {
        int nextLevel = Singleton<MLPPlayerManager>.Instance.GetNextLevelId();

        // The default of -2 means no second-time value was set, so only values above -2 override
        // timeToDissapear.
        if (nextLevel > actualStoryLevel && timeToDissapearSecondTime > -2)
        {
            this.timeToDissapear = timeToDissapearSecondTime;
        }
    }
}
