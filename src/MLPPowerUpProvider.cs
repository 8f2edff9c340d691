/*
 * Adapts the base power-up provider to the player's saved data. Counts are read from and written
 * back to the player manager. When power-ups are unlocked, the available list is rebuilt from the
 * board's power-up prefab set before base initialisation runs. It also maps rechargeable power-up
 * ids to regular power-up ids, building that table once from the first set passed in.
 */
using System;
using System.Collections.Generic;

public class MLPPowerUpProvider : PowerUpProvider
{
    private Dictionary<string, string> rechargeableToPU_ID;

    /// <summary>
    /// Copies the current power-up, the available list and the count table from another provider.
    /// </summary>
    public void InitWith(PowerUpProvider puProvider)
    {
        this.currentPowerUp = puProvider.currentPowerUp;
        this.PowerUpsAvaiables = puProvider.PowerUpsAvaiables;
        this.PowerUpsCount = puProvider.PowerUpsCount;
    }

    protected override void Init ()
	{
        // When power-ups are locked, the available list is left as it is before base.Init runs.
        if (Singleton<MLPPlayerManager>.Instance.HasPowerUpsUnlocked())
        {
            PowerUpsAvaiables = new List<BasicPowerUp>();
            BoardData boardData = gameObject.GetComponent<BoardData>();
            // Empty prefab slots and prefabs without a BasicPowerUp component are skipped.
            for (int i = 0; i < boardData.PowerUpSet.prefabs.Length; i++)
            {
                var powUp = boardData.PowerUpSet.prefabs[i];
                if (powUp != null)
                {
                    BasicPowerUp basicPowerUp = powUp.GetComponent<BasicPowerUp>();
                    if (basicPowerUp != null)
                    {
                        PowerUpsAvaiables.Add(basicPowerUp);
                    }
                }
            }
            
        }
        // Runs last so that base initialisation sees the rebuilt list.
        base.Init();

    }

    protected override int GetPowerUpsAvaiables(string id)
    {
        return Singleton<MLPPlayerManager>.Instance.GetPowerUpCount(id);
    }

    protected override void HandleOnUsingPowerUp(BasicPowerUp obj)
    {
        base.HandleOnUsingPowerUp(obj);
        // After the base handler has run, the count for this id as it now stands in PowerUpsCount
        // is saved to the player manager.
        Singleton<MLPPlayerManager>.Instance.SetPowerUpCount(obj.id, PowerUpsCount[obj.id], true);
    }
    
    public string GetPUIdForRechargeable(string rechargeablePU, MLPRechargeablePowerUpSet rechargeableSet)
    {
        // The table is built only once; later calls ignore their rechargeableSet argument and use
        // the cached mapping. A duplicate Id in the set makes Dictionary.Add throw.
        if (rechargeableToPU_ID == null)
        {
            rechargeableToPU_ID = new Dictionary<string, string>();

            for (int i = 0; i < rechargeableSet.PowerUps.Length; i++)
            {
                MLPRechargeablePowerUpData puData = rechargeableSet.PowerUps[i];
                // The value comes from the prefab's PowerUpId, not from this entry's own PowerUpId
                // field.
                rechargeableToPU_ID.Add(puData.Id, puData.Prefab.PowerUpId);
            }
        }

        if (rechargeableToPU_ID != null && rechargeableToPU_ID.ContainsKey(rechargeablePU))
            return rechargeableToPU_ID[rechargeablePU];

        // Ids that are not in the table give an empty string.
        return string.Empty;
    }
}

/// <summary>
/// Serializable so that Unity can store these entries in serialized fields.
/// </summary>
[Serializable]
public class MLPRechargeablePowerUpData
{
	public string Id;
	public string PowerUpId;
	public MLPRechargeablePowerUp Prefab;
}
