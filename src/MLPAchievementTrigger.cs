/*
 * Raises a static event carrying this trigger's own GameObject whenever a 2D collider enters it;
 * the achievement manager counts it.
 */
using UnityEngine;
using System;

public class MLPAchievementTrigger : MonoBehaviour
{
	
	public static event Action<GameObject> OnGameOnbjectTriggerEnter;

	protected virtual void OnTriggerEnter2D(Collider2D other)
	{
		if(OnGameOnbjectTriggerEnter != null)
		{
			OnGameOnbjectTriggerEnter(this.gameObject);
		}
	}
}
