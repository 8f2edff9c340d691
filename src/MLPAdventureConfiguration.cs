/*
 * Builds an adventure map on Start. It collects the zone components among its children and gives
 * each zone its level count. It finds the zone that holds the player's next level and clears the
 * blockers of every zone up to that one. It then loads two prefabs from Resources over later
 * frames. InitBases is separate: it places a map base on each child of a spawned icon prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MLPAdventureConfiguration : MonoBehaviour 
{
	public MLPAdventureZone[] AdventureZones;

	public int InitialAvaiableZones = -1;
	public int CurrentZone;

	public string FillTextBubblesPrefab;
	public string AnimatedElementsPrefab;
	public MLPMapBase MapBasePrefab;
	public Transform BaseIconsPrefab;

	public int FirstLevelNumber = 1;

	void Start () 
	{
		AdventureZones = GetComponentsInChildren<MLPAdventureZone>();
		
		InitZones();
		InstantiatePrefabs();
	}
	
	private void InitZones()
	{
		for(int i = 0; i < AdventureZones.Length; i ++)
		{
			// Every zone needs its count set before GetCurrentZone runs, because that method adds
			// up NumLevels for all zones.
			AdventureZones[i].InitNumLevels(i);
		}
		
		CurrentZone = GetCurrentZone();
		
		for(int i = 0; i < AdventureZones.Length; i ++)
		{
			// Zones up to the current one open without a blocker. A non-negative
			// InitialAvaiableZones also opens every zone below that index, and -1 turns this rule
			// off.
			if(i <= CurrentZone || (InitialAvaiableZones != -1 && i < InitialAvaiableZones))
			{				
				AdventureZones[i].Init(false, i);
			}
			else
			{
				AdventureZones[i].Init (true, i);
			}
		}
	}

	public int GetCurrentZone()
	{
		int currentLevel = Singleton <MLPPlayerManager>.Instance.GetNextLevelId();

		int result = 0;
		
		if (AdventureZones.Length > 0)
		{
			// Starts one below the adventure's first level id, so that each added zone count gives
			// that zone's last id. With first level 1 and zones of 10 and 15 levels, the sums are
			// 0, 10 and 25, and next level 12 falls in zone 1.
			int levelInterval = AdventureZones[0].AdventureFirstLevel () - 1;
			
			for (int i = 0; i < AdventureZones.Length; i++)
			{
				levelInterval += AdventureZones[i].NumLevels;
				if (currentLevel <= levelInterval)
				{
					return result;
				}
				
				result++;
			}

			// A next level past the last zone returns AdventureZones.Length, so InitZones opens
			// every zone.
			if (currentLevel >= levelInterval)
			{
				return result;
			}
		}

		return 0;
	}

	public void InitBases()
	{
		if (MapBasePrefab != null && BaseIconsPrefab != null)
		{
			Transform prefabBase = GameObject.Instantiate (BaseIconsPrefab) as Transform;
			prefabBase.parent = this.transform;
			prefabBase.localPosition = Vector3.zero;

			Transform [] childrenTransform = prefabBase.GetComponentsInChildren <Transform>();

			// Skip 0 (root)
			for (int i = 1; i < childrenTransform.Length; i ++)
			{
				Transform childTransform = childrenTransform [i];
				
				MLPMapBase mapBase = GameObject.Instantiate (MapBasePrefab) as MLPMapBase;
				
				mapBase.transform.parent = childTransform;
				mapBase.transform.rotation = childTransform.transform.rotation;
				mapBase.transform.localPosition = Vector3.zero;
				mapBase.transform.localScale = Vector3.one;

				// Child index i becomes level id i + FirstLevelNumber - 1, so with
				// FirstLevelNumber 1 the first child gets id 1.
				mapBase.SetLevelID (i + FirstLevelNumber -1);
			}
		}
	}
	
	protected void InstantiatePrefabs()
	{
		List <string> prefabsPath = new List <string> { ("Adventures/FillTextBubbles/" + FillTextBubblesPrefab),
														("Adventures/Animated/" + AnimatedElementsPrefab) };
		
		StartCoroutine (LoadPrefabCoroutine (prefabsPath));
	}
	
	protected IEnumerator LoadPrefabCoroutine (List <string> prefabPaths)
	{
		// Wait one frame to fix fucking small map hangout (frame drop)
		yield return null;
		
		if (prefabPaths != null && prefabPaths.Count > 0)
		{
			foreach (string prefabPath in prefabPaths)
			{
				if (!string.IsNullOrEmpty(prefabPath))
				{
                    ResourceRequest req = Resources.LoadAsync(prefabPath);

                    // Polls once per frame until the asynchronous load finishes.
                    while (!req.isDone)
                    {
                        yield return null;
                    }

                    // A path that loads nothing is skipped instead of instantiated.
                    if (req.asset != null)
                    {
                    GameObject prefabInstance = Instantiate(req.asset) as GameObject;

                    prefabInstance.transform.parent = this.transform;
					prefabInstance.transform.localPosition = Vector3.zero;
                    }
				}

				// Waits one frame between prefabs, so at most one is spawned per frame.
				yield return null;
			}
		}
		
		yield return null;
	}

    /// <summary>
    /// Empty virtual hooks for subclasses to override.
    /// </summary>
    public virtual void RegisterSounds()
    {
    }

    public virtual void PlaySoundEffect(AudioClip clip)
    {
    }
}
