/*
 * Base for HUD widgets that show a lose condition. Start calls Init, which pushes the assigned
 * LoseCondition through UpdateHUD. Subclasses override UpdateHUD to draw it and
 * IsCorrectLoseCondition to narrow the type.
 */
using System;
using UnityEngine;

public class MLPHudLoseConditionCounter : MonoBehaviour
{
    public AbstractLoseCondition LoseCondition;

    protected virtual void Init()
    {
        UpdateHUD(LoseCondition);
    }

    protected virtual void Start()
    {
        Init();
    }

    public virtual bool IsCorrectLoseCondition(AbstractLoseCondition loseCondition)
    {
        bool result = false;

        if (LoseCondition != null && loseCondition != null)
        {
            // Matches with Equals against the assigned condition, so a widget reacts only to its
            // own condition. Returns false when either side is null.
            result = LoseCondition.Equals(loseCondition);
        }

        return result;
    }

    public virtual void UpdateHUD(AbstractLoseCondition loseCondition)
    {

    }
}
