/*
 * Shows a dialog bubble configured from a FillTextBubbleData. It sets the localized text and
 * character sprite, plays a voice line and advances either when the voice ends or after a timeout.
 * Advancing closes this bubble and, once the close animation ends, activates the next bubble in
 * the chain. The last bubble calls DismissMe instead, which notifies the data object and schedules
 * ShowNextLevel to highlight the current map level. Text size is reapplied whenever the
 * orientation changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPUIFillTextBubble : MLPUIManager {
	
	private FillTextBubbleData 	fillTextBubbleData;
	public LocalizedText		localizedText;
	
	private Sprite 				spriteCharacterCached = null;
	public Image 				imageCharacter;
	
	protected Vector3 offset = Vector3.zero;

	/// <summary>
	/// Set by DismissMe; stops the close callback from opening a following bubble.
	/// </summary>
	private	bool		isEnd	= false;


	protected override void OnEnable ()
	{
		base.OnEnable ();
		
		base.Init ();
		
		// Voice-end notifications come from a static event, which is removed in OnDisable.
		MLPVoiceManager.OnVoiceEnded 	+= HandleOnVoiceEnded;
	}
	
	protected override void OnDisable ()
	{
		base.OnDisable ();
		
		MLPVoiceManager.OnVoiceEnded 	-= HandleOnVoiceEnded;
	}
	
	private void HandleOnVoiceEnded ()
	{
		NextBubbleByTime();
	}
	
	public void InitTextBubble (FillTextBubbleData fillTextBubble)
	{
		this.fillTextBubbleData = fillTextBubble;
		
		SetText (fillTextBubbleData.localizedTextKey);
		
		if(fillTextBubbleData.dialogCharacterSprite != null)
		{
			CacheDialogCharacter (fillTextBubbleData.dialogCharacterSprite);
		}
		
		if(localizedText != null)
		{
			localizedText.UpdateLocalize();
		}
		
		if(imageCharacter != null)
		{
			imageCharacter.sprite = spriteCharacterCached;
		}
		
		// The timer is used only when no voice started and timeToDissapear is positive; otherwise
		// the voice-end event advances the bubble.
		if(!MLPVoiceManager.Instance.PlayVoice(fillTextBubbleData.localizedTextKey, MLPVoiceType.Adventure) &&
		   fillTextBubbleData.timeToDissapear > 0)
		{
			Invoke("NextBubbleByTime", fillTextBubbleData.timeToDissapear);
		}
		
		UpdateTextUI(GM3OrientationManager.Instance.CurrentOrientation);
	}
	
	public void SetText (string localizedKey)
	{
		// localizedText is looked up again among the children on every call, replacing the
		// assigned field.
		localizedText = GetComponentInChildren<LocalizedText>();
		
		if (localizedText != null)
		{
			localizedText.localizedKey = localizedKey;
		}
		else
		{
			Debug.LogError (name+" No se encontro el LocalizedText");
		}
	}
	
	public void CacheDialogCharacter (Sprite spriteCharacterCached)
	{
		this.spriteCharacterCached = spriteCharacterCached;
	}
	
	public void UpdateTextUI (GM3ScreenOrientation orientation)
	{
		if(localizedText != null)
		{
			localizedText.UpdateLocalize();
			
			Text textUI = localizedText.gameObject.GetComponent<Text>();
			
			if(textUI != null)
			{
				int textSize = MLPUIUtils.GetTextSizeByLanguage(orientation);
				int minSize = MLPUIUtils.GetTextSizeByLanguage(orientation, true);

				// A size of zero or less from MLPUIUtils keeps the prefab's font sizes.
				if(textSize > 0)
				{
					textUI.fontSize = textSize;
					textUI.resizeTextMinSize = minSize;
				}
			}
		}
		
		if(imageCharacter != null)
		{
			imageCharacter.sprite = spriteCharacterCached;
		}
	}
	
	public void DismissMe () {
		isEnd = true;

		fillTextBubbleData.RaiseOnDestroyedObject();
		// Cancels a pending timed advance before closing.
		CancelInvoke ();
		ClosePopUp ();
		Invoke ("ShowNextLevel", fillTextBubbleData.ShowNextLevelTimeDelay);
	}
	
	protected override void HandleOnPopUpShowed (MLPUIManager uiManager)
	{
		Debug.Log ("PopUpShowed");
	}
	
	protected override void HandleOnPopUpDismissed (MLPUIManager uiManager)
	{
	}
	
	protected override void HandLeOnOrientationChanged (GM3ScreenOrientation newOrientation)
	{
		base.HandLeOnOrientationChanged (newOrientation);
		
		UpdateTextUI(newOrientation);
	}

	public override void ClosePopUp ()
	{
		base.ClosePopUp ();
		
		MLPVoiceManager.Instance.StopCurrentVoice();
		
		MLPAnalyticsManager.FlowTracker.MapClosePopUp(fillTextBubbleData.localizedTextKey);
		
		AnimationFinishedCallback = (uimanager)=>
		{
			Dismiss(true);

			// Opens the next bubble while the chain continues, warns when the data is missing, and
			// otherwise schedules ShowNextLevel.
			if(fillTextBubbleData != null && fillTextBubbleData.nextTextBubble != null && !isEnd)
			{
				fillTextBubbleData.nextTextBubble.SetActive(true);
				fillTextBubbleData.nextTextBubble.GetComponent<FillTextBubbleData>().HandleOnSceneLoaded(0);
			}
			else if(fillTextBubbleData == null && !isEnd)
			{
				Debug.LogWarning ("ACTUAL fillTextBubbleData null "+ name);
			}
			else
			{
				Invoke ("ShowNextLevel", fillTextBubbleData.ShowNextLevelTimeDelay);
			}
		};
	}
	
	public void ShowNextLevel ()
	{
		if(MLPMapUIManager.Instance.MapPlayer != null)
		{
			if(MLPMapUIManager.Instance.CurrentMapBase != null)
			{
				int lastCompleted = MLPPlayerManager.Instance.GetLastCompletedLevelId();
				
				// The player marker shows the current level only when that level is beyond the
				// last played one and not all levels are completed; with 20 levels, lastCompleted
				// must be below 19.
				if(MLPMapUIManager.Instance.CurrentMapBase.LevelId > MLPPlayerManager.Instance.GetLastPlayedLevelId() &&
				   lastCompleted < MLPLevelManager.Instance.TotalLevels - 1)
				{
					MLPMapUIManager.Instance.MapPlayer.MustShowActualLevel = true;
					MLPMapUIManager.Instance.MapPlayer.Notify();
				}
			}
		}
		else
		{
			// Without a map player, the map manager selects the current map base level itself.
			MLPMapUIManager.Instance.SelectCurrentMapBaseLevel();
		}
	}

	public void NextBubbleByTime ()
	{
		// A bubble with a successor closes and hands over; the last one ends the chain through
		// DismissMe.
		bool hasNext = fillTextBubbleData.nextTextBubble != null;
		
		if(hasNext)
		{
			ClosePopUp();
		}
		else
		{
			DismissMe();
		}

		CancelInvoke ();
	}
}
