/*
 * Shows the player's coin count in a label and plays a coin effect when the count rises. Start
 * subscribes to the static OnMoneyChanged event and shows the current amount. OnDestroy removes
 * the subscription, so a destroyed label is not called by the static event.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPCoinsController : MonoBehaviour {
    protected const string ADD_COINS_TRIGGER = "Add_Coins_Fx";

    #region Variables
    public Text text;

    public Animator FxAnimator;

    /// <summary>
    /// The last amount that played the effect. It is changed only when the effect plays.
    /// </summary>
    protected int currentMoney =0 ;

    #endregion

    #region Initialization

    private void Start()
    {
        MLPPlayerManager.OnMoneyChanged += HandleOnMoneyChanged;

       
        currentMoney = Singleton<MLPPlayerManager>.Instance.GetMoney();

        if (text != null)
        {
            text.text = currentMoney.ToString();
        }
    }

    private void OnDestroy()
    {
        MLPPlayerManager.OnMoneyChanged -= HandleOnMoneyChanged;
    }

    #endregion

    #region Event Handling

    private void HandleOnMoneyChanged(int money)
    {
        if (text != null)
        {
            text.text = money.ToString();
        }

        // Only a rise above the stored amount plays the effect. For example, 100 falling to 80
        // leaves 100 stored, so 90 shows no effect and 120 does. When FxAnimator is null the
        // stored amount never changes.
        if (currentMoney < money && FxAnimator != null)
        {
            FxAnimator.enabled = true;
            FxAnimator.SetTrigger(ADD_COINS_TRIGGER);
            currentMoney = money;

            // The animator is turned off after one second, which is why it is enabled again before
            // each trigger.
            MLPUIUtils.DisableAnimator(FxAnimator, 1f);
            
        }
    }

    #endregion

    public void ShowBuyCoinsPopUp()
    {
        // Opens the Profile pop-up, with the landscape variant as the alternative.
        MLPUIManager.ShowCorrectPopUp(MLPPopUpType.Profile, MLPPopUpType.ProfileLandscape);
    }

}
