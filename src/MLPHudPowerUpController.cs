/*
 * Sets up the power-up bar in the HUD. Init collects every MLPHudPowerUp under this object,
 * inactive ones included, initialises each and hides its description, and shows the description of
 * the board's current power-up. It then hands the ColorSelector transform to the change-tile-color
 * power-up and activates the bar, since CheckShowPowerUpBar returns true.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using P31.Utilities.Extensions;

public class MLPHudPowerUpController : MonoBehaviour
{
	public Transform ColorSelector;

	public List<MLPHudPowerUp> PowerUps;

	public void Init()
	{
		LoadPowerUps();

		InitChangeTileColorPowerUp();

		bool showPowerUpBar = CheckShowPowerUpBar();

		this.gameObject.SetActive(showPowerUpBar);
	}

	public virtual void BindEvents()
	{

	}
	
	public virtual void UnBindEvents()
	{

	}

	protected virtual void LoadPowerUps()
	{
		PowerUps = new List<MLPHudPowerUp>();

		MLPHudPowerUp[] tempArray = GetComponentsInChildren<MLPHudPowerUp>(true);
		if (tempArray != null && tempArray.Length > 0)
		{
			PowerUps.AddRange(tempArray);
		}

		foreach (var powerUp in PowerUps)
		{
			powerUp.Init();
			powerUp.DescriptionContainer.SetActive(false);
		}

		// Only the first HUD entry whose id matches the board's current power-up shows its
		// description.
		foreach (var powerUp in PowerUps)
		{
			if (Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.currentPowerUp != null
				&& Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.currentPowerUp.id == powerUp.powerUpId)
			{
				powerUp.ShowPUDescription(powerUp.powerUpId);
				break;
			}
		}
	}
	
	protected virtual void InitChangeTileColorPowerUp()
	{
		MLPChangeTileColorPowerUp tempPowerUp = GameObject.FindObjectOfType<MLPChangeTileColorPowerUp>();

		if (PowerUps != null && PowerUps.Count > 0)
		{
			MLPChangeTileColorPowerUp colorPowerUp = null;

			PowerUpProvider powerUpProvider = Match3BoardGameLogic.Instance.BoardData.PowerUpProvider;
			// A change-tile-color power-up already in the scene takes priority; otherwise the
			// provider's prefabs are looked up by each HUD id in order and the first of that type
			// is used.
			if (tempPowerUp != null)
			{
				colorPowerUp = tempPowerUp;
			}
			else if (powerUpProvider != null)
			{
				for (int i = 0, powerUpsCount = PowerUps.Count; i < powerUpsCount; i++)
				{
					var tempHUDPowerUp = PowerUps[i];

					var powerUpId = tempHUDPowerUp.powerUpId;
					if (powerUpId != null)
					{
						var tempPowerupPrefab = powerUpProvider.GetPowerUpPrefab<BasicPowerUp>(powerUpId);
						if (tempPowerupPrefab != null && tempPowerupPrefab is MLPChangeTileColorPowerUp)
						{
							colorPowerUp = (MLPChangeTileColorPowerUp)tempPowerupPrefab;
							break;
						}
					}
				}
			}

			if (colorPowerUp != null)
			{
				colorPowerUp.ColorSelector = ColorSelector;

				// Only the scene instance has its selector hidden and is activated here; a prefab
				// found through the provider only receives the selector.
				if (tempPowerUp != null)
				{
					colorPowerUp.HideColorSelector();
					colorPowerUp.ActivatePowerUp();
				}
			}
		}
	}

	protected bool CheckShowPowerUpBar()
	{
		return true;
	}
}
