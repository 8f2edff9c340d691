/*
 * A profile purchase button for a booster. It unlocks when the player's next level id reaches the
 * level listed for StoreItemId in MLPConstants.BoosterStoreUnlockLevels. It buys through the
 * parent pop-up using StoreItemId, and its counter shows the owned count for BoosterId.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPProfileBoosterButton : MLPProfilePurchaseButton
{
    protected const string LOCKED_TEXT_KEY = "UI_PROFILE_BOOSTER_LOCKED_TEXT";
    public string BoosterId;

    public override bool IsButtonUnlocked()
    {
        bool result = false;
        int nextLevel = Singleton<MLPPlayerManager>.Instance.GetNextLevelId();
        int levelUnlock = GetLevelToUnlock();
        // An id missing from the table gives -1, so the button counts as unlocked for any next
        // level id of -1 or more.
        result = nextLevel >= levelUnlock;        
        return result;
    }

    public override void BuyItem()
    {
        if (ParentPopUp != null && !string.IsNullOrEmpty(StoreItemId))
        {
            ParentPopUp.BuyBooster(StoreItemId);
        }
    }

    protected override void UpdateCounterText() {
        if (CounterText != null && !string.IsNullOrEmpty(BoosterId))
        {
            int itemCount = Singleton<MLPPlayerManager>.Instance.GetBoosterCount(BoosterId);
            // A negative count from the player manager is shown as 0.
            if (itemCount < 0) { 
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
            && MLPConstants.BoosterStoreUnlockLevels.ContainsKey(StoreItemId))
        {
            result = MLPConstants.BoosterStoreUnlockLevels[StoreItemId];
        }
        return result;
    }
}
