/*
 * Shows a level's earned stars. On Init it asks the level manager for the star count and
 * highlights that many of the three star slots, in order.
 */
using UnityEngine;

public class MLPLevelStarsController : MonoBehaviour
{
    public MLPLevelStar Star1;
    public MLPLevelStar Star2;
    public MLPLevelStar Star3;

    public int levelStars;
    protected int LevelId;


    public void Init(int levelId) {
        LevelId = levelId;
        InitHUD();
    }

    protected void InitHUD() {
        HightlightStars();
    }

    /// <summary>
    /// Highlights the correct stars
    /// </summary>
    protected void HightlightStars()
    {
        levelStars = MLPLevelManager.Instance.GetLevelStars(LevelId);
        // A count of 1, 2 or 3 highlights that many stars, starting from Star1. Any other value,
        // such as 0 or a negative number, leaves all three unhighlighted.
        if (levelStars == 1)
        {
            HightlightStar(Star1, true);
            HightlightStar(Star2, false);
            HightlightStar(Star3, false);
        }
        else if (levelStars == 2)
        {
            HightlightStar(Star1, true);
            HightlightStar(Star2, true);
            HightlightStar(Star3, false);
        }
        else if (levelStars == 3)
        {
            HightlightStar(Star1, true);
            HightlightStar(Star2, true);
            HightlightStar(Star3, true);
        }
        else {
            HightlightStar(Star1, false);
            HightlightStar(Star2, false);
            HightlightStar(Star3, false);
        }
    }

    protected void HightlightStar(MLPLevelStar Star, bool highlight)
    {
        // Unassigned star slots are skipped.
        if (Star != null)
        {
            Star.Highlight(highlight);
        }
    }


    /// <summary>
    /// Clears the override sprite on all three stars; each slot must be assigned.
    /// </summary>
    public void ResetStars() {
        Star1.RemoveOverrideSprite();
        Star2.RemoveOverrideSprite();
        Star3.RemoveOverrideSprite();
    }
}
