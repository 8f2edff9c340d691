/*
 * A singleton that draws random levels for the infinite game mode. It draws from a pool that
 * ResetLevelsPlayed fills, and it records each drawn level. A drawn level is removed from the
 * pool, so no level repeats until the next reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class MLPGameModeController : Singleton <MLPGameModeController> 
{
	public List <int> PlayedLevels;
	public List <int> AvaiableLevels;
	
	
	protected MLPGameModeController()
	{}
	
	public void AddLevelPlayed(int level)
	{
		if (PlayedLevels == null)
		{
			PlayedLevels = new List <int>();
		}

		PlayedLevels.Add(level);
		
		// AvaiableLevels must already exist here, for example after ResetLevelsPlayed.
		if (AvaiableLevels.Contains(level))
		{
			AvaiableLevels.Remove (level);
		}
	}
	
	
	public void GetNewLevel(MLPGameMode gameMode, out int level, out int adventure)
	{
		level = -1;
		adventure = -1;
		
		if (gameMode == MLPGameMode.Infinite)
		{
			if (AvaiableLevels != null && AvaiableLevels.Count > 0)
			{
				//Grab and remove a level
				int i = Random.Range(0, AvaiableLevels.Count);
				
				level = AvaiableLevels[i];
				adventure = MLPLevelManager.Instance.GetAdventureForLevel(level);
				
				// REALLY NASTY STUFF
				MLPLevelData levelData = MLPLevelManager.Instance.GetLevelInfo(level);
				levelData.Boss_ID = "boss_discord"; // HAX!
				
				AddLevelPlayed(level);
				
			}
		}
	}
	
	public void InitLevelsForGameMode(MLPGameMode gameMode)
	{
		ResetLevelsPlayed ();
	}

	public void ResetLevelsPlayed()
	{
		if (PlayedLevels == null)
		{
			PlayedLevels = new List <int>();
		}
		
		PlayedLevels.Clear ();
		
		if (AvaiableLevels == null)
		{
			AvaiableLevels = new List<int>();
		}
		
		AvaiableLevels.Clear ();
		
		// Refills the pool with ids from 9 up to TotalLevels - 1.
		for (int i = 9; i < MLPLevelManager.Instance.TotalLevels; i++)
		{
			AvaiableLevels.Add (i);
		}
	}
}
