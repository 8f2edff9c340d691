/*
 * Drives the booster picker in a level info pop-up. It collects the booster buttons under this
 * object, keeps the player's picks in SelectedBoosters and saves them through
 * MLPGameBoostersManager after each change. Init must run first: it zeroes the tutorial hand,
 * reads the level data and calls InitHUD, which hides the whole object unless boosters exist and
 * the level enables them. In the level's tutorial mode the buttons unlock one at a time in
 * BoosterIdsOrder, and the hand steps along with them. The tutorial closes once boosterNeeded
 * picks are made.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MLPLevelBoostersController : MLPAnimatorCallbackReceiver
{
    /// <summary>
    /// Number of picks that closes the tutorial in AddBooster.
    /// </summary>
    public int boosterNeeded = 3;
    public List<MLPBoosterButton> BoosterButtons;
    public GameObject BoosterTutorialContainer;
    public GameObject SpikeHand;
    /// <summary>
    /// Expected pick order in tutorial mode: entry n is the booster that pick n+1 must match for
    /// the tutorial to advance.
    /// </summary>
    public List<string> BoosterIdsOrder;

    protected List<MLPStoreItemData> Boosters;
    protected List<MLPStoreItemData> ShowedBoosters;
    protected List<MLPStoreItemData> SelectedBoosters;
    protected MLPLevelData levelData;
    protected MLPUILevelInfoPopUp parentManager;
    protected Transform spikeHandParent;
    protected Animator animator;
    

    public void Init(int levelId, MLPUILevelInfoPopUp parentManager)
    {
        this.parentManager = parentManager;
        if (SpikeHand != null) {
            spikeHandParent = SpikeHand.transform.parent;
            // The hand's parent starts at zero, so each ChangeHandPivot step moves it from a known
            // point.
            spikeHandParent.localPosition = Vector3.zero;
        }
        // Hides the tutorial until ShowTutorial decides from the level data.
        CheckTutorialLevel(false);
        SelectedBoosters = new List<MLPStoreItemData>();
        Boosters = MLPGameBoostersManager.GetBoosters();
        levelData = MLPLevelManager.Instance.GetLevelInfo(levelId);
        // Buttons found under this object replace any list assigned in the inspector.
        MLPBoosterButton[] btnsAux = GetComponentsInChildren<MLPBoosterButton>();
        if (btnsAux != null) {
            BoosterButtons = new List<MLPBoosterButton>(btnsAux);
        }
        if (BoosterIdsOrder == null) {
            BoosterIdsOrder = new List<string>();
        }
        for (int i = 0; i < BoosterButtons.Count; i++)
        {
            // Button ids are appended after any ids already in BoosterIdsOrder, so those earlier
            // entries come first in the tutorial order.
            BoosterIdsOrder.Add(BoosterButtons[i].BoosterID);
            // In tutorial mode with three buttons, i=0 disables button 0, i=1 re-enables 0 and
            // disables 1, and i=2 disables 2. That leaves only button 0 clickable. With a single
            // button, that button ends up disabled.
            EnableBoosterButton(i, true);
        }
        // Clears the saved selection so picks from an earlier level do not carry over.
        MLPGameBoostersManager.CleanPrefs();
        animator = GetComponent<Animator>();
        InitHUD();
    }

    protected void InitHUD()
    {
        if (Boosters != null && Boosters.Count > 0 && levelData != null && levelData.EnableBooster)
        {
            gameObject.SetActive(true);
            ShowBoosterButtons();
            ShowTutorial();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    protected void ShowBoosterButtons()
    {
        if (Boosters != null && Boosters.Count > 0 && BoosterButtons != null && BoosterButtons.Count > 0)
        {
            ShowedBoosters = new List<MLPStoreItemData>();
            for (int i = 0, count = BoosterButtons.Count; i < count; i++)
            {
                MLPBoosterButton button = BoosterButtons[i];
                button.Init(this);
                // ShowedBoosters keeps the same order as BoosterButtons. Entries the store does
                // not return may be null, and SelectBooster skips them.
                ShowedBoosters.Add(Singleton<MLPStoreManager>.Instance.GetItem(button.BoosterID));
            }

        }
    }

    protected void ShowTutorial()
    {
        CheckTutorialLevel(levelData.ShowLevelInfoTutorial);
    }

    public void CheckTutorialLevel(bool show)
    {
        if (show) {
            Singleton<MLPVoiceManager>.Instance.PlayVoice("UI_LEVEL_INFO_TUTORIAL_BOOSTER", MLPVoiceType.Tutorial);
            if (BoosterTutorialContainer != null)
            {
                BoosterTutorialContainer.SetActive(true);
            }
            if (SpikeHand != null) { 
                SpikeHand.SetActive(true);
            }
        } else {
            if (BoosterTutorialContainer != null)
            {
                BoosterTutorialContainer.SetActive(false);
            }
            if (SpikeHand != null) { 
                SpikeHand.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Adds the specified booster from the selected ones.
    /// </summary>
    /// <param name="boosterId">Booster id.</param>
    public bool SelectBooster(string boosterId)
    {
        bool result = false;
        MLPItemData player_item = Singleton<MLPPlayerManager>.Instance.GetItem(boosterId);
        // A booster the player owns none of is rejected, and the saved selection is left
        // unchanged.
        if (player_item == null || player_item.Count <= 0)
        {
            Debug.LogWarning("[MLPLevelBoostersController] You don't have this booster: " + boosterId);
            result = false;
        }
        else
        {
            if (ShowedBoosters != null && ShowedBoosters.Count > 0)
            {
                foreach (MLPStoreItemData item in ShowedBoosters)
                {
                    if (item != null && item.Id.Equals(boosterId))
                    {
                        // Outside the tutorial, picking the same booster again deselects it. In
                        // tutorial mode every pick adds it again.
                        if (SelectedBoosters.Contains(item) && !levelData.ShowLevelInfoTutorial)
                        {
                            SelectedBoosters.Remove(item);
                        }
                        else
                        {
                            AddBooster(item);
                        }
                        result = true;
                    }
                }
            }
            // Saves whenever the player owns the booster, even if it was not among the shown ones;
            // in that case the result stays false.
            MLPGameBoostersManager.SavePrefs(SelectedBoosters);
        }
        return result;
    }

    private void AddBooster(MLPStoreItemData item) {
        if (BoosterIdsOrder != null && BoosterIdsOrder.Count > 0)
        {
            int count = SelectedBoosters.Count;
            // The entry at the current selection count is the booster expected next. Once the
            // count reaches the list length, nothing is expected and the buttons stay as they are.
            string boosterNeeded = BoosterIdsOrder.Count > count ? BoosterIdsOrder[count] : string.Empty;
            if (!string.IsNullOrEmpty(boosterNeeded) && levelData.ShowLevelInfoTutorial && item.Id == boosterNeeded)
            {
                EnableBoosterButton(count, false);
                ChangeHandPivot(count);
            }
        }            
        SelectedBoosters.Add(item);
        // Uses equality, so the tutorial closes exactly when the count reaches boosterNeeded, for
        // example on the third pick with the default of 3.
        if (SelectedBoosters.Count == this.boosterNeeded && levelData.ShowLevelInfoTutorial)
        {
            CheckTutorialLevel(false);
        }
    }

    public virtual void ShowBuyBoosterPopUp(string boosterPackId)
    {
        if (parentManager != null)
        {
            parentManager.ShowBuyBoosterPopUp(boosterPackId);
        }
    }

    protected void ChangeHandPivot(int index)
    {        
        if (spikeHandParent != null) { 
            // Init zeroes the parent, so each call moves it 90 units along x while y and z stay at
            // zero, unless something else moves it.
            spikeHandParent.localPosition += new Vector3(90f, spikeHandParent.localPosition.y, spikeHandParent.localPosition.z);
        }
    }

    protected void EnableBoosterButton(int index, bool enable) {
        if (index < BoosterButtons.Count)
        {
            if (levelData.ShowLevelInfoTutorial)
            {
                if (enable)
                {
                    BoosterButtons[0].GetComponent<Button>().enabled = true;
                    BoosterButtons[index].GetComponent<Button>().enabled = false;
                }
                else
                {
                    // Locks the button just used and unlocks the next one, if there is one.
                    BoosterButtons[index].GetComponent<Button>().enabled = false;
                    if (index < BoosterButtons.Count - 1)
                    {
                        BoosterButtons[index+1].GetComponent<Button>().enabled = true;
                    }
                }
            }
            else
            {
                // Outside the tutorial, the button at index is simply enabled.
                BoosterButtons[index].GetComponent<Button>().enabled = true;
            }
        }
    }
}
