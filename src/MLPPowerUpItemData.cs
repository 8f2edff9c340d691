/*
 * Declares a serializable subtype of MLPStoreItemData that adds no fields or behaviour of its own.
 */
using System;

[Serializable]
public class MLPPowerUpItemData : MLPStoreItemData
{
	public MLPPowerUpItemData()
	{
	}
}
