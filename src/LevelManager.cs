using UnityEngine;

/// <summary>
/// Base of the level manager: knows the level being played and gives the prefab of a level.
/// </summary>
public abstract class LevelManager : Singleton<LevelManager>
{
	/// <summary>
	/// Id of the level being played (the first level until one is chosen).
	/// </summary>
	public int CurrentLevel
	{
		get { return currentLevel; }
		set { currentLevel = value; }
	}

	int currentLevel = 1;

	/// <summary>
	/// Chapter (adventure) of the level being played.
	/// </summary>
	public int CurrentChapter { get; set; }

	/// <summary>
	/// Data of the level being played.
	/// </summary>
	public MLPLevelData LevelData { get; set; }

	/// <summary>
	/// Gives the prefab of the level <paramref name="id"/> of the chapter <paramref name="chapter"/>.
	/// </summary>
	public abstract GameObject LoadLevel(int chapter, int id);
}
