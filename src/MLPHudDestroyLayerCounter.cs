/*
 * Shows progress of a destroy-layer win condition in the HUD. CheckConditionByType keeps a
 * condition only when it is an MLPDestroyLayerWinCondition whose layer type and color agree with
 * this counter's settings. InitHUD picks the icon from ImageSet, using the condition's own type
 * and color where it checks them. UpdateHUD refreshes the objectives left and switches between
 * showing the number, a tick or a red cross.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPHudDestroyLayerCounter : MLPHudWinConditionCounter
{
    public Match3ElementLayerType LayerType;
    public TileColorType LayerColor;

    public Text counterText;
    public Image tick;
    public Image redCross;
    public Image image;
    public MLPHudDestroyLayerCounterImageSet ImageSet;

    /// <summary>
    /// Type matching applies only when both this flag and the condition's CheckLayerType are set.
    /// In every other case any layer type is accepted.
    /// </summary>
    public bool CheckLayerType = true;

    /// <summary>
    /// Like CheckLayerType: color must match only when both this flag and the condition's
    /// CheckLayerColor are set.
    /// </summary>
    public bool CheckLayerColor = false;

    public bool ShowCounterText = true;

    /// <summary>
    /// With this set, reaching zero replaces the number with the tick. ShowRedCross instead shows
    /// the cross while objectives remain.
    /// </summary>
    public bool ShowTick = false;

    public bool ShowRedCross = false;

    protected override AbstractWinCondition CheckConditionByType(AbstractWinCondition cond)
    {
        AbstractWinCondition result = null;

        if (cond is MLPDestroyLayerWinCondition)
        {
            MLPDestroyLayerWinCondition destroyLayerWinCond = (MLPDestroyLayerWinCondition)cond;
            result = CheckDestroyLayerWinCondition(destroyLayerWinCond);
        }

        return result;
    }

    protected override void InitHUD(AbstractWinCondition winCondition)
    {
        base.InitHUD(winCondition);
        if (IsCorrectWinCondition(winCondition) && ImageSet != null)
        {
            MLPDestroyLayerWinCondition destroyLayerWinCond = (MLPDestroyLayerWinCondition)winCondition;
            // Starts from the inspector values and takes the condition's value for each attribute
            // the condition checks, so the icon follows the level data.
            Match3ElementLayerType layerType = LayerType;
            TileColorType layerColor = LayerColor;

            if (destroyLayerWinCond.CheckLayerType)
            {
                layerType = destroyLayerWinCond.LayerType;
            }

            if (destroyLayerWinCond.CheckLayerColor)
            {
                layerColor = destroyLayerWinCond.LayerColor;
            }

            MLPHudDestroyLayerCounterData imageData = ImageSet.GetImage(layerType, layerColor);

            if (imageData != null && image != null)
            {
                image.sprite = imageData.Image;
            }
        }
    }

    public override void UpdateHUD(AbstractWinCondition winCondition, bool forceUpdate = false)
    {
        base.UpdateHUD(winCondition, forceUpdate);

        if (winCondition != null && IsCorrectWinCondition(winCondition))
        {
            DestroyLayerWinCondition destroyLayerCond = (DestroyLayerWinCondition)winCondition;

            // Stored in the inherited counter field.
            counter = destroyLayerCond.GetObjectivesLeft();

            // Example: ShowTick on, ShowRedCross off. Counter 3 shows the number, and counter 0
            // shows only the tick. With both flags off the number is always shown, even at zero or
            // below.
            bool isCompleted = ShowTick && counter <= 0;

            bool isUncompleted = ShowRedCross && counter > 0;

            bool showCounter = isCompleted == false && isUncompleted == false;

            if (counterText != null)
            {
                counterText.text = counter.ToString();
                counterText.gameObject.SetActive(showCounter);
            }

            if (tick != null)
            {
                tick.gameObject.SetActive(isCompleted);
            }

            if (redCross != null)
            {
                redCross.gameObject.SetActive(isUncompleted);
            }
        }
    }

    protected virtual AbstractWinCondition CheckDestroyLayerWinCondition(MLPDestroyLayerWinCondition cond)
    {
        AbstractWinCondition result = null;

        var conditionTypeMatch = true;

        if (CheckLayerType && cond.CheckLayerType)
        {
            conditionTypeMatch = (cond.LayerType == LayerType);
        }

        var conditionColorMatch = true;

        if (CheckLayerColor && cond.CheckLayerColor)
        {
            conditionColorMatch = (cond.LayerColor == LayerColor);
        }

        // Returns the same condition object on a match and null otherwise; callers use null to
        // mean "rejected".
        if (conditionTypeMatch && conditionColorMatch)
        {
            result = cond;
        }

        return result;
    }
}
