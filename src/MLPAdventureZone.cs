/*
 * A map zone component. It reads its level count from the level manager for the current chapter
 * and shows or hides its Blocker object. Subclasses override UnlockZone to animate the unlock.
 */
using UnityEngine;

public class MLPAdventureZone : MonoBehaviour 
{
	private int numLevels;
	public GameObject Blocker;
	
	protected int zoneNumber;

	public void InitNumLevels(int zoneNumber = -1)
	{
		int adventureNumber = Singleton<MLPMapUIManager>.Instance.CurrentChapter;
		// A negative zone number leaves both zoneNumber and the level count unchanged.
		if (zoneNumber >= 0)
		{
			this.zoneNumber = zoneNumber;
			NumLevels = MLPLevelManager.Instance.GetLevelsCountForZone (adventureNumber, zoneNumber);
		}
	}
	
	public virtual void Init(bool blocker = false, int zoneNumber = -1)
	{

		if(Blocker != null)
		{
			Blocker.SetActive(blocker);
		}
	}

	public virtual void UnlockZone()
	{

	}
	
	public int AdventureFirstLevel()
	{
		int adventureNumber = Singleton<MLPMapUIManager>.Instance.CurrentChapter;
	
		int result = MLPLevelManager.Instance.GetFirstLevelIndexForAdventure (adventureNumber);
		
		return result;
	}

	public int NumLevels
	{
		get
		{
			// Logs an error while the count is unset or zero but still returns it.
			if (numLevels <= 0)
			{
				Debug.LogError ("this level does not have the levels initializated.");
			}
			return numLevels;
		}
		set
		{
			numLevels = value;
		}
	}
}
