/*
 * Drives one booster toggle button in a level's booster bar. Init must run first. It stores the
 * controller, looks up the booster in the store and the player's owned count, takes the first
 * child Button and sets the starting sprites through InitHUD. SelectBooster asks the controller to
 * toggle the booster by id. When the controller accepts, the selected state flips and the frame
 * sprite, icon sprite and sound follow it. Otherwise the buy pop-up for BoosterPackID is
 * requested.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPBoosterButton : MonoBehaviour {

	/// <summary>
	/// Id sent to the buy pop-up; BoosterID, not this, is used for the store, player inventory and
	/// image-set lookups.
	/// </summary>
	public string	    BoosterPackID;
	public string       BoosterID;
	public Sprite       ButtonNormalImage;
	public Sprite       ButtonSelectedImage;
	public Image        ButtonImage;
	public Text			CountText;
	/// <summary>
	/// When left empty, ButtonData stays null and neither the icon sprite nor the count text is
	/// set.
	/// </summary>
	public MLPBoosterButtonImageSet BoosterButtonsSet;

	public AudioClip SelectSound;
	public AudioClip UnselectSound;

	#region protected vars
	protected Button CurrentButton;
	protected MLPLevelBoostersController Controller;
	protected MLPStoreItemData CurrentBooster;
	protected MLPBoosterButtonImageData ButtonData;
	#endregion

	#region public vars
	/// <summary>
	/// Cleared by every Init and flipped only when the controller accepts a selection.
	/// </summary>
	public bool IsSelected = false;
	#endregion

	// Use this for initialization
	public void Init(MLPLevelBoostersController controller)
	{
		IsSelected = false;
		Controller = controller;

		// Null when the store has no item with this id, and SelectBooster then always goes to the
		// buy pop-up.
		CurrentBooster = Singleton<MLPStoreManager>.Instance.GetItem(BoosterID);

		if (BoosterButtonsSet != null && CurrentBooster != null)
		{
			ButtonData = BoosterButtonsSet.GetButtonData(BoosterID);
			// A missing player entry counts as zero, so a booster never owned shows "0".
			var m_PlayerItem = Singleton<MLPPlayerManager>.Instance.GetItem(BoosterID);

			var itemCount = 0;
			if (m_PlayerItem != null)
				itemCount = m_PlayerItem.Count;

			CountText.text = itemCount.ToString();
		}

		var buttons = GetComponentsInChildren<Button>();
		if(buttons != null && buttons.Length > 0)
		{
			// Only the first Button found gets the frame sprite; GetComponentsInChildren also
			// includes this object's own components.
			CurrentButton = buttons[0];
		}

		InitHUD();
	}

	/// <summary>
	/// When called from Init, IsSelected has just been cleared, so the frame gets ButtonNormalImage
	/// and the icon its normal sprite.
	/// </summary>
	protected void InitHUD()
	{
		if (CurrentButton != null)
		{
			CurrentButton.image.sprite = IsSelected ? ButtonSelectedImage : ButtonNormalImage;
		}

		if(ButtonImage != null && ButtonData != null)
		{
			ButtonImage.sprite = ButtonData.normalSprite;
		}
	}

	public void SelectBooster()
	{
		// Select booster
		if (Controller != null && CurrentBooster != null && Controller.SelectBooster(CurrentBooster.Id))
		{
			IsSelected = !IsSelected;

			//Botón imagen general
			if (CurrentButton != null)
			{
				CurrentButton.image.sprite = IsSelected ? ButtonSelectedImage : ButtonNormalImage;
			}

			//Limpia el frame y hace el flip a imagen toggle
			if(ButtonImage != null && ButtonData != null)
			{
				// If the sprite for the new state is missing, the icon and sound are skipped, but
				// IsSelected and the frame sprite have already changed.
				if(IsSelected && ButtonData.selectedSprite != null)
				{
					ButtonImage.sprite = ButtonData.selectedSprite;

					if (SelectSound != null)
						Singleton<SoundManager>.Instance.Play(SelectSound);
				}
				else if(!IsSelected && ButtonData.normalSprite != null)
				{
					ButtonImage.sprite = ButtonData.normalSprite;

					if (UnselectSound != null)
						Singleton<SoundManager>.Instance.Play(UnselectSound);
				}
			}
		}
		else
		{
			// Show buy booster pop up..
			ShowBuyBoosterPopUp();
		}
	}

	protected virtual void ShowBuyBoosterPopUp()
	{
		if (Controller != null)
		{
			Controller.ShowBuyBoosterPopUp(this.BoosterPackID);
		}
	}
}
