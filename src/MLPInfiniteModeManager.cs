/*
 * Declares fields for board data and the current level and chapter; its Awake and Start do
 * nothing.
 */
using UnityEngine;

public class MLPInfiniteModeManager : MonoBehaviour 
{
	public BoardData CurrentLevelData;
	
	public int currentLevel;
	public int currentChapter;
	
	void Awake () 
	{
	
	}
	
	void Start () 
	{
	
	}
}
