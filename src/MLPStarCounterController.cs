/*
 * Shows the player's total stars. UpdateHUD sums CurrentStars over every zone in the level
 * manager's adventure set and writes the sum to the text; Init only calls UpdateHUD.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine.UI;

public class MLPStarCounterController : MonoBehaviour {
	public Text StarCounterText;

	protected int Stars;

	public void Init() {
		UpdateHUD();
	}

	public void UpdateHUD() {
		Stars = GetStarsCount();

		if(StarCounterText != null) {
			StarCounterText.text = Stars.ToString();
		}
	}

	protected int GetStarsCount() {
		int stars = 0;

		// A missing set or a missing zone list gives a total of 0.
		if(MLPLevelManager.Instance.AdventuresSet != null) {
			List<MLPAdventureData> zones = MLPLevelManager.Instance.AdventuresSet.content;

			if(zones != null) {
				foreach(MLPAdventureData zone in zones) {
					stars += zone.CurrentStars();
				}
			}
		}

		return stars;
	}
}
