/*
 * Serialized settings for one level: prefab and background names, star score thresholds, lock
 * rules and scoring ratios. The level prefab loads lazily from Resources. Win conditions, lose
 * conditions and the board version are read from components inside that prefab. Star counts come
 * from comparing a score with the thresholds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/*
Adventure > Levels
levels pertenecen a adventures
un mapa puede reutilizarse, pero siempre pertenece a un adventure.
un nivel tambien.

Adventures: mapas como Ponyville, Cloudsdale... etc
Levels: configuracion de cada nivel, de cada mapa.
*/

[System.Serializable]
public class MLPLevelData 
{
	public const string LEVELS_RES_FOLDER = "Levels/";
	   
	/// <summary>
	/// Id, Adventure and Zone are overwritten by MLPAdventures.Init.
	/// </summary>
	[HideInInspector]
	public int Id;

	public GameObject prefabLevel;
	public string PrefabLevelName;

	[HideInInspector]
	public int Adventure;
	public int Zone;

	public int TutorialId;
	public bool ShowLevelInfoTutorial;

	public string GameBackgroundName;

	public string Name;
	public MLPLevelType Type;
	public string Boss_ID;
	public string RechargeablePU_ID;
	public MLPBossDifficultyLevel BossDifficultyLevel;

	public float ScoreStar1 = 7000.0f;
	public float ScoreStar2 = 10000.0f;
	public float ScoreStar3 = 15000.0f;
	public float MaxScore = 20000.0f;

	public bool IsLockedLevel;
	public int MinStarsToUnlock;

	public string ItemToShow = string.Empty;
	public bool EnableBooster = true;

	public MLPSoundTrackStatusManager LevelSoundTrack;

	public bool showActualLevel = true;
	
	public bool IsRechargeablePUConsumible = true;
	public float MinScoreForRechargeablePU = 7000.0f;

	public List<MLPUILevelWinCondition> UIWinConditions;

	public float MainTileScorePercentage = 1.0f;
	
	public float SecondaryTilesScorePercentage = 0.5f;
	
	public GameObject PrefabLevel
	{
		get
		{
			// Loads the prefab on first access only and then caches it, so later calls reuse the
			// same asset.
			if (prefabLevel == null)
			{
				prefabLevel = Resources.Load (GetLevelPath ()) as GameObject;
			}
			return prefabLevel;
		}
	}
	
	public string GetLevelPath()
	{
		return LEVELS_RES_FOLDER + PrefabLevelName;
	}
	
	public string GetBackgroundPath()
	{
		string result = string.Empty;
		
		if (!string.IsNullOrEmpty(GameBackgroundName))
		{
			result = "Backgrounds/" + GameBackgroundName;
		}
		
		return result;
	}
	
    /// <summary>
    /// Each threshold must be exceeded strictly. With the default values, a score of 10000 gives 1
    /// star and 15001 gives 3.
    /// </summary>
    public virtual int GetLevelStars(float score)
    {
        int result = 0;

        if (score > ScoreStar1)
            result++;

        if (score > ScoreStar2)
            result++;

        if (score > ScoreStar3)
            result++;

        return result;
    }

	public AbstractWinCondition GetWinCondition()
	{
		AbstractWinCondition result = null;
		
		if (PrefabLevel != null)
		{
			// Passing true also searches inactive children. Only the first match is used.
			AbstractWinCondition [] winConditions = PrefabLevel.GetComponentsInChildren <AbstractWinCondition>(true);

			if (winConditions != null && winConditions.Length > 0)
			{
				result = winConditions[0];
			}
		}
		
		return result;
	}
	
	public AbstractLoseCondition GetLoseCondition()
	{
		AbstractLoseCondition result = null;
		
		if (PrefabLevel != null)
		{
			AbstractLoseCondition [] loseConditions = PrefabLevel.GetComponentsInChildren <AbstractLoseCondition>(true);
			
			if (loseConditions != null && loseConditions.Length > 0)
			{
				result = loseConditions[0];
			}
		}
		
		return result;
	}
	
	public List <MLPUILevelWinCondition> GetUIWinConditions(MLPHudDestroyTileCounterImageSet tileSet, MLPHudDestroyLayerCounterImageSet layerSet)
	{
		List<MLPUILevelWinCondition> result = new List<MLPUILevelWinCondition>();
		
		AbstractWinCondition winCondition = GetWinCondition();
		// Only a combined win condition yields entries. Any other condition gives an empty list.
		if (winCondition != null && winCondition is CombinedWinCondition)
		{
			CombinedWinCondition combineWinCondition = (CombinedWinCondition)winCondition;
			
			List<AbstractWinCondition> conditions = combineWinCondition.Conditions;
			
			if (conditions != null && conditions.Count > 0)
			{
				foreach (AbstractWinCondition cond in conditions)
				{
					MLPUILevelWinCondition uiCond = null;
					
					if (cond != null)
					{
						if (cond is DestroyTileWinCondition)
						{
							DestroyTileWinCondition destroyCond = (DestroyTileWinCondition)cond;
							
							MLPHudDestroyTileCounterData data = null;
							TileType tileType = TileType.NORMAL;
							TileColorType tileColor = TileColorType.None;
							int tileCount = destroyCond.MinTiles;
							
							if (destroyCond.CheckTileType)
							{
								tileType = destroyCond.TileType;
							}
							// For list-based tile conditions, the first listed type replaces any
							// single type.
							if (destroyCond is DestroyListTileTypesWinCondition)
							{
								tileType = ((DestroyListTileTypesWinCondition)destroyCond).TileTypes[0];
							}

							if (destroyCond.CheckTileColor)
							{
								tileColor = destroyCond.TileColor;
								// Multicolor applies only when the tile color is checked.
								if (destroyCond is DestroyListTileColorsWinCondition && ((DestroyListTileColorsWinCondition)destroyCond).IsMulticolor)
								{
									tileColor = TileColorType.Multicolor;
								}
							}
							// A condition whose tile and color have no image in the set is left
							// out.
							data = tileSet.GetImage(tileType, tileColor);
							if (data != null)
							{
								uiCond = CreateUIWinCondition (SpriteAtlas.Goals, data.ImageName, tileCount);
							}
						}
						else if (cond is MLPDestroyLayerWinCondition)
						{
							MLPDestroyLayerWinCondition destroyLayerWinCond = (MLPDestroyLayerWinCondition)cond;
							
							MLPHudDestroyLayerCounterData dataLayer = layerSet.GetImage(destroyLayerWinCond.LayerType, destroyLayerWinCond.LayerColor);
							
							uiCond = CreateUIWinCondition (SpriteAtlas.Goals, dataLayer.ImageName, destroyLayerWinCond.MinLayersToDestroy);
						}
						
						if (uiCond != null)
						{
							result.Add(uiCond);
						}
					}
				}
			}
		}
		return result;
	}
	
	protected MLPUILevelWinCondition CreateUIWinCondition(SpriteAtlas atlas, string spriteName, int count)
	{
		return new MLPUILevelWinCondition() { atlas = atlas, spriteName = spriteName, Count = count};
	}
	
	/// <summary>
	/// Returns the version of the first BoardData in the prefab, or null when the prefab or the
	/// component is missing.
	/// </summary>
	public string GetLevelVersion ()
	{
		string result = null;
		
		if (PrefabLevel != null)
		{
			BoardData [] components = PrefabLevel.GetComponentsInChildren <BoardData>(true);
			if (components != null && components.Length > 0)
			{
				BoardData level = components[0];
				result = level.version;
			}
		}
		
		return result;
	}
}
