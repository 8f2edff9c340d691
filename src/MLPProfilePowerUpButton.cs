/*
 * A profile purchase button for a power-up. It is unlocked once the player's PowerUps_Unlocked
 * flag is set, or otherwise when the next level id reaches the level listed for StoreItemId in
 * MLPConstants.PUStoreUnlockLevels. It buys through the parent pop-up using StoreItemId, and its
 * counter shows the owned count for PowerUpId.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPProfilePowerUpButton : MLPProfilePurchaseButton
{
    protected const string LOCKED_TEXT_KEY = "UI_PROFILE_PU_LOCKED_TEXT";
    public string PowerUpId;

    public override bool IsButtonUnlocked()
    {
        bool result = false;
        // When the flag is set, the level check is skipped entirely.
        if (Singleton<MLPPlayerManager>.Instance.PlayerData.PowerUps_Unlocked)
        {
            result = true;
        }
        else
        {
            int nextLevel = Singleton<MLPPlayerManager>.Instance.GetNextLevelId();
            int levelUnlock = GetLevelToUnlock();
            // A missing table entry gives -1, so any next level id of -1 or more unlocks the
            // button.
            result = nextLevel >= levelUnlock;
        }
        return result;
    }

    public override void BuyItem()
    {
        if (ParentPopUp != null && !string.IsNullOrEmpty(StoreItemId))
        {
            ParentPopUp.BuyPowerUp(StoreItemId);
        }
    }

    protected override void UpdateCounterText() {
        if (CounterText != null && !string.IsNullOrEmpty(PowerUpId))
        {
            int itemCount = Singleton<MLPPlayerManager>.Instance.GetPowerUpCount(PowerUpId);
            // Negative counts from the player manager are shown as 0.
            if (itemCount < 0)
            {
                itemCount = 0;
            }
            CounterText.text = itemCount.ToString();
        }
    }

    protected override void ShowLockedMessage(bool show)
    {
        base.ShowLockedMessage(show);
        if (show && LockedMessage != null)
        {
            string lockedText = SmartLocalization.LanguageManager.Instance.GetTextValue(LOCKED_TEXT_KEY);
            if (lockedText != null)
            {
                // The unlock level fills the first placeholder of the localized text. If
                // StoreItemId is missing from the table, -1 is shown.
                lockedText = string.Format(lockedText, GetLevelToUnlock().ToString());
                LockedMessage.text = lockedText;
            }
        }
    }

    public int GetLevelToUnlock()
    {
        int result = -1;
        if (!string.IsNullOrEmpty(StoreItemId)
            && MLPConstants.PUStoreUnlockLevels.ContainsKey(StoreItemId))
        {
            result = MLPConstants.PUStoreUnlockLevels[StoreItemId];
        }
        return result;
    }
}
