/*
 * On unlock, waits offsetToStartOutAnimation seconds and fires a trigger on the first Animator
 * under Blocker. It then hides Blocker after timeToDismiss seconds. With no Animator found, the
 * blocker stays visible.
 */
using UnityEngine;

public class MLPAdventureZoneBlockerWhiteClouds : MLPAdventureZone
{
	public float offsetToStartOutAnimation = 1.0f;
	public float timeToDismiss = 2.0f;
	
	public override void Init(bool blocker = false, int zoneNumber = -1)
	{
		base.Init (blocker, zoneNumber);
	}
	
	public override void UnlockZone()
	{	
		Invoke ("StartUnlockZoneAnimation", offsetToStartOutAnimation);
	}
	
	public void StartUnlockZoneAnimation()
	{
		if (Blocker != null)
		{
			Animator anim = Blocker.GetComponentInChildren <Animator>();
			
			if (anim != null)
			{
				anim.SetTrigger ("ACTION_TRIGGER_1");
				
				Invoke ("DismissBlocker", timeToDismiss);
			}
		}
	}
	
	public void DismissBlocker()
	{
		Blocker.SetActive(false);
	}
}
