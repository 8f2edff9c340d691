using UnityEngine;

/// <summary>
/// Power up that changes the colour of a tile to a colour the player selects.
/// </summary>
public class MLPChangeTileColorPowerUp : BasicPowerUp
{
	/// <summary>
	/// The HUD colour selector.
	/// </summary>
	[HideInInspector]
	public Transform ColorSelector;

	public void HideColorSelector()
	{
		if (ColorSelector != null)
		{
			ColorSelector.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Makes the power up ready to be used.
	/// </summary>
	public void ActivatePowerUp()
	{
		throw new System.NotImplementedException();
	}
}
