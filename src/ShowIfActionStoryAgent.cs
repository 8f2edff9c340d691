/*
 * Toggles two groups of objects according to the story agent's decision. A special action
 * activates showIfSpecialAction and deactivates showIfNormalAction, and a normal action does the
 * reverse.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowIfActionStoryAgent : StoryAgent
{
    public List<GameObject> showIfSpecialAction;
    public List<GameObject> showIfNormalAction;

    public override void SpecialAction()
    {
        this.ActiveSpecialActions(true);
    }

    public override void NormalAction()
    {
        this.ActiveSpecialActions(false);
    }

    /// <summary>
    /// Entries that compare as null, including destroyed objects, are skipped, so the lists can
    /// hold stale references.
    /// </summary>
    protected virtual void ActiveSpecialActions(bool activeSpecialActions)
    {
        foreach (var item in showIfSpecialAction)
        {
            if (item != null)
            {
                item.SetActive(activeSpecialActions);
            }
        }

        foreach (var item in showIfNormalAction)
        {
            if (item != null)
            {
                item.SetActive(!activeSpecialActions);
            }
        }
        
    }


}
