/*
 * Holds game-wide settings in a single instance that survives scene loads: the current game mode,
 * reset to Adventure in every Awake, and level thresholds for starter packs and a discord mode.
 */
using UnityEngine;

public class MLPGameConfig : MonoBehaviour 
{
	//Singleton
	public static MLPGameConfig Instance = null;
	
	//Attributes
	public MLPGameMode GameMode;
	public int LevelToEnableDiscordMode;
	public int LevelToDisableDiscordMode;
	public int LevelToActivateDiscordMode;
	
	public int MaxLevelStarterPack;
	public int MinLevelStarterPack = 8;
	
	//Awake
	void Awake()
	{
		if(Instance == null){
			Instance = this;
		} else if(Instance != this)
		{
			Destroy(this.gameObject);
		}
		
		//Default Game Mode
		GameMode = MLPGameMode.Adventure;

		DontDestroyOnLoad(this);
	}
	
	//Validations
	public bool IsAdventureMode()
	{
		return GameMode == MLPGameMode.Adventure;
	}
	
	public bool IsInfiniteMode()
	{
		return GameMode == MLPGameMode.Infinite;
	}
	
	//Set Game Mode
	public void SetGameMode(MLPGameMode newGameMode)
	{
		GameMode = newGameMode;
	}

	//Condiciones para EnableMode
	public bool DiscordModeAvaiable()
	{
		// Compares the last completed level id with the threshold, e.g. level 12 with
		// LevelToEnableDiscordMode 10 gives true; the activation check works the same way with its
		// own threshold.
		return Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId() >= LevelToEnableDiscordMode;
	}

	//Condiciones para ActivarMode
	public bool DiscordModeActive()
	{
		return Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId() >= LevelToActivateDiscordMode;
	}
}
