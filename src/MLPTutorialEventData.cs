using System;
using System.Collections.Generic;
using Match3BoardClasses;

/// <summary>
/// One tutorial step: its prefabs (portrait and landscape), its message, the condition that starts it,
/// the board pieces or the power-up it points at, and the step that follows (-1 for none).
/// </summary>
[Serializable]
public class MLPTutorialEventData
{
	public int Id;
	public int NextId = -1;

	public MLPTutorialType Type;
	public MLPTutorialEventCondition TutorialCondition;
	public TileColorType TileColorToDestroy;
	public TileType TileTypeToDestroy;

	public string PrefabName;
	public string PrefabLandscapeName;
	public MLPTutorialEvent Prefab;
	public MLPTutorialEvent PrefabLandscape;

	public string Message;
	public bool showMessage;

	public string powerUpID;
	public List<BoardPosition> BoardPieceList;
}
