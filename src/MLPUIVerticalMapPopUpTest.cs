/*
 * A popup whose Init runs the base setup and then four steps in a fixed order: loading bases,
 * showing adventures, showing bases and filling the completed road. Only ShowAdventures does any
 * work. For each adventure id in the adventures dictionary, it adds up the most stars every level
 * of that adventure can award into a local total.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MLPUIVerticalMapPopUpTest : MLPUIManager
{

    [System.Serializable]
    public class VerticalMapBaseData
    {
        public MLPAdventureData Adventure;
        public MLPLevelData Level;
    }

    public RectTransform AdventuresParent;
    public RectTransform BasesParent;

    /// <summary>
    /// Maps each adventure id to its bases, each base being an adventure and level pair.
    /// </summary>
    protected Dictionary<int, List<VerticalMapBaseData>> adventures;    
    protected List<VerticalMapBaseData> bases;    


    public override void Init()
    {
        base.Init();

        LoadAllBases();
        
        ShowAdventures();

        ShowAllBases();

        FillCompletedRoad();
    }

    protected void LoadAllBases()
    {
    }


    protected void ShowAllBases()
    {
        if (BasesParent != null && bases != null && bases.Count > 0)
        {
        }
    }

    protected void ShowAdventures()
    {
        if (AdventuresParent != null && adventures != null && adventures.Count > 0)
        {       
            foreach (int adventureId in adventures.Keys)
            {
                List<VerticalMapBaseData> adventureBases = adventures[adventureId];

                int possibleStars = 0;

                if (adventureBases != null && adventureBases.Count > 0)
                {
                    foreach (VerticalMapBaseData adventureBase in adventureBases)
                    {
                        if (adventureBase.Level != null)
                        {
                            // Asking GetLevelStars about the level's own MaxScore gives the most
                            // stars that level can award; two levels worth 3 stars each add up to
                            // 6.
                            int starsForLevel = adventureBase.Level.GetLevelStars(adventureBase.Level.MaxScore);
                            possibleStars += starsForLevel;
                        }
                    }
                }
            }
        }
    }


    protected void FillCompletedRoad()
    {
    }
}
