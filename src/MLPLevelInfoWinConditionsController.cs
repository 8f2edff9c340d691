/*
 * Shows a level's win conditions on the level info screen, creating one counter per condition
 * under the parent objects the base class provides. Init reads the conditions for LevelId and
 * starts an empty parent list. It then calls ShowWinConditions before InitCounters, so the parents
 * exist before any counter is placed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MLPLevelInfoWinConditionsController : MLPHudWinConditionsController
{
    public List<MLPUILevelWinCondition> UIWinConditions;
    public int LevelId = -1;
    public MLPHudLevelInfoWinConditionCounter WinConditionCounterPrefab;

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public override void Init()
    {
        MLPLevelData data = MLPLevelManager.Instance.GetLevelInfo(LevelId);
        // Relies on GetLevelInfo returning data for LevelId.
        UIWinConditions = data.UIWinConditions;

        winConditionCountersParent = new List<GameObject>();

        ShowWinConditions(UIWinConditions.Count);
        InitCounters();
    }

    /// <summary>
    /// Draw Win Conditions Counters
    /// </summary>
    protected override void InitCounters()
    {
        base.InitCounters();
        if (UIWinConditions != null && UIWinConditions.Count > 0 && winConditionCountersParent != null && winConditionCountersParent.Count > 0)
        {
            winConditionCounters = new List<MLPHudWinConditionCounter>();
            // Pairs conditions and parents by index, up to the shorter list. For example, 3
            // conditions and 2 parents give 2 counters.
            for (int index = 0, count = Mathf.Min(UIWinConditions.Count, winConditionCountersParent.Count); index < count; index++)
            {
                GameObject parent = winConditionCountersParent[index];
                MLPHudLevelInfoWinConditionCounter counter = GameObject.Instantiate(WinConditionCounterPrefab);
                counter.UIWinCondition = UIWinConditions[index];
                counter.transform.position = parent.transform.position;

                RectTransform rectTransform = counter.GetComponent<RectTransform>();
                if (rectTransform != null)
                {
                    rectTransform.SetParent(parent.transform);
                    // Zero offsets stretch the counter to fill its parent's rect.
                    rectTransform.offsetMin = new Vector2(0f, 0f);
                    rectTransform.offsetMax = new Vector2(0f, 0f);
                    rectTransform.localScale = new Vector3(1f, 1f, 1f);
                }
                else
                {
                    // A counter without a RectTransform is just parented, keeping the parent's
                    // position set above.
                    counter.transform.parent = parent.transform;
                }
                winConditionCounters.Add(counter);
            }
        }
    }
}
