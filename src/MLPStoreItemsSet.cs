using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store catalogue, loaded by MLPStoreManager from Resources.
/// </summary>
public class MLPStoreItemsSet : ScriptableObject
{
	public bool AutoConsumePurchases;

	public List<MLPStoreItemData> Items;
	public List<MLPBoosterItemData> Boosters;
	public List<MLPPowerUpItemData> PowerUps;
	public List<MLPInAppStoreItemData> InAppItems;
	public List<MLPStoreItemData> Continues;
}
