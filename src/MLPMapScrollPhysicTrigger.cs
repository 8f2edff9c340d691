/*
 * Scroll pickup: entering it raises the achievement event, logs an analytics interaction, hides
 * the sprite, detaches the burn particles at half scale and destroys both two seconds later.
 */
using UnityEngine;

public class MLPMapScrollPhysicTrigger : MLPAchievementTrigger
{
	public GameObject particlesBurn;
	public SpriteRenderer scrollSprite;
	
	protected override void OnTriggerEnter2D(Collider2D other)
	{
		base.OnTriggerEnter2D (other);
		MLPAnalyticsManager.FlowTracker.ActionableInteraction(this.gameObject.name,string.Empty);
		if (scrollSprite != null)
			scrollSprite.enabled = false;
		if (particlesBurn != null)
		{
			particlesBurn.SetActive (true);	
			particlesBurn.transform.localScale = new Vector3 (particlesBurn.transform.localScale.x / 2, particlesBurn.transform.localScale.y / 2, particlesBurn.transform.localScale.z / 2);	
			particlesBurn.transform.parent = null;
		}
		// Invoke finds the method by its name, so renaming DestroyScroll stops the delayed
		// cleanup.
		Invoke ("DestroyScroll", 2f);
	}
	
	protected void DestroyScroll()
	{
		Destroy (particlesBurn);
		Destroy (this.gameObject);
	}
}
