/*
 * Shows the win conditions on the retry-level HUD. Up to four slots are the first children of a
 * horizontal layout, and the number switched on matches the win-condition count. Each visible slot
 * is added to the inherited winConditionCountersParent collection. The watch icon appears only
 * when the lose condition is time-based. After the base class builds its counters, InitCounters
 * sets every destroy-tile and destroy-layer counter to show a red cross.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class MLPRetryLevelWinConditionsController : MLPHudWinConditionsController {

    public HorizontalLayoutGroup layout;

    public Image Watch;

    public override void Init()
    {
        base.Init();
    }

    protected override void ShowWinConditions(int winConditionsCount)
	{
        bool a = false;
        bool b = false;
        bool c = false;
        bool d = false;

        // For example, a count of 3 sets a, b and c, so the first three slots are shown. Any count
        // outside 1 to 4 leaves all four flags false.
        switch (winConditionsCount)
        {
            case 1:
                a = true;
                break;
            case 2:
                a = true;
                b = true;
                break;
            case 3:
                a = true;
                b = true;
                c = true;
                break;
            case 4:
                a = true;
                b = true;
                c = true;
                d = true;
                break;
            default:
                a = false;
                b = false;
                c = false;
                d = false;
                break;
        }

        // This block requires a, so a count of zero or above four changes nothing. Once the block
        // is entered, the layout needs at least four children, because indexes 0 to 3 are read.
        if (layout != null && a && layout.transform.childCount > 0)
        {
            layout.transform.GetChild(0).gameObject.SetActive(a);
            layout.transform.GetChild(1).gameObject.SetActive(b);
            layout.transform.GetChild(2).gameObject.SetActive(c);
            layout.transform.GetChild(3).gameObject.SetActive(d);

            if (a)
            {
                winConditionCountersParent.Add(layout.transform.GetChild(0).gameObject);
            }

            if (b)
            {
                winConditionCountersParent.Add(layout.transform.GetChild(1).gameObject);
            }

            if (c)
            {
                winConditionCountersParent.Add(layout.transform.GetChild(2).gameObject);
            }

            if (d)
            {
                winConditionCountersParent.Add(layout.transform.GetChild(3).gameObject);
            }
        }

        // The watch is left as it is when no lose condition is set.
        if (Watch != null && loseCondition != null)
        {
            if (loseCondition is TimeLoseCondition)
            {
                Watch.gameObject.SetActive(true);
            }
            else {
                Watch.gameObject.SetActive(false);
            }
        }
    }

	protected override void InitCounters()
	{
		base.InitCounters();

		if(winConditionCounters != null && winConditionCounters.Count > 0) {
			// Vamos poniendo en rojo las viejas
			for(int i = 0, count = winConditionCounters.Count; i < count; i++) {
				MLPHudWinConditionCounter counter = winConditionCounters[i];

				// Only these two counter types get the red-cross flag; other counters are left
				// unchanged.
				if(counter is MLPHudDestroyTileCounter) {
					((MLPHudDestroyTileCounter)counter).ShowRedCross = true;
				} else if(counter is MLPHudDestroyLayerCounter) {
					((MLPHudDestroyLayerCounter)counter).ShowRedCross = true;
				}
			}
		}
	}
}
