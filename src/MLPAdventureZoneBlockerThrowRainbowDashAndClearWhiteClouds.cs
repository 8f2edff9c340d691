/*
 * Extends the white-cloud unlock. It also shows the extra blockers, triggers the listed animators
 * after offsetToStartOutAnimationList seconds, and hides those blockers timeToDismissList seconds
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

public class MLPAdventureZoneBlockerThrowRainbowDashAndClearWhiteClouds : MLPAdventureZoneBlockerWhiteClouds
{
	public List <GameObject> blokersToActivate;
	public List <Animator> animatorsToPlay;
	
	public float offsetToStartOutAnimationList = 1.0f;
	public float timeToDismissList = 3.0f;

	public override void Init (bool blocker = false, int zoneNumber = -1)
	{
		base.Init (blocker, zoneNumber);
	}
	
	public override void UnlockZone()
	{
		base.UnlockZone ();
		
		if (blokersToActivate != null)
		{
			foreach (GameObject blocker in blokersToActivate)
			{
				if (blocker != null)
				{
					blocker.SetActive(true);
				}
			}
		}
		
		// Invoke calls the method by its name string, so renaming StartAnimationList breaks this
		// timer silently.
		Invoke ("StartAnimationList", offsetToStartOutAnimationList);
	}
	
	public void StartAnimationList()
	{
		// Timed from the start of the animation, so the blockers hide offset plus dismiss seconds
		// after the unlock.
		Invoke ("DismissBlockers", timeToDismissList);
		
		if (animatorsToPlay != null)
		{
			foreach (Animator anim in animatorsToPlay)
			{
				if (anim != null)
				{
					anim.SetTrigger("ACTION_TRIGGER_1");
				}
			}
		}
	}
	
	public void DismissBlockers()
	{
		foreach (GameObject blocker in blokersToActivate)
		{
			if (blocker != null)
			{
				blocker.SetActive(false);
			}
		}
	}
}
