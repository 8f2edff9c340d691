/*
 * Test driver that on Awake loads both HUD counter image sets and initialises adventures, skipping
 * any that are unassigned.
 */
using UnityEngine;

public class SetsTest : MonoBehaviour
{

	public MLPHudDestroyLayerCounterImageSet layerSet;
	public MLPHudDestroyTileCounterImageSet tileSet;

	public MLPAdventures adventures;

	void Awake()
	{
		if(layerSet != null){
			layerSet.LoadAll();
		}

		if(tileSet != null){
			tileSet.LoadAll();
		}

		if(adventures != null){
			adventures.Init();
		}
	}
}
