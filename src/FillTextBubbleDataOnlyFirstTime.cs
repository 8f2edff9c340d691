/*
 * Lets the bubble use a different disappear time. A timeToDissapearSecondTime of -2 means unset,
 * and any larger value replaces timeToDissapear each time the component is enabled, before the
 * base hook runs.
 */
using UnityEngine;

public class FillTextBubbleDataOnlyFirstTime : FillTextBubbleData
{
    public float timeToDissapearSecondTime = -2;

    public override void OnEnable()
    {
        // Any value above -2, including -1, counts as set.
        if (timeToDissapearSecondTime > -2)
        {
            this.timeToDissapear = timeToDissapearSecondTime;
        }
        base.OnEnable();
    }

    private void OnlyFirstTime(int actualStoryLevel)
    {
        int nextLevel = Singleton<MLPPlayerManager>.Instance.GetNextLevelId();

        if (nextLevel > actualStoryLevel && timeToDissapearSecondTime > -2)
        {
            this.timeToDissapear = timeToDissapearSecondTime;
        }
    }
}
