/*
 * Tutorial panel that binds a localized message key, optionally plays the matching voice line, and
 * slides in and out with animator triggers. End plays the Out trigger and defers base End until
 * the animation finishes, or ends at once without an animator. The continue button is hidden for
 * TouchBoardPiece tutorials and shown for all other types.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class MLPUIInGameTutorial : MLPTutorialEvent
{
	public const string SCROLL_IN_ANIMATION_TRIGGER = "In";
	public const string SCROLL_OUT_ANIMATION_TRIGGER = "Out";
	public Text message;
	public Text outMessage;
	
	protected int tutorialId;
	protected MLPLevelData level;
	
	public Animator animator;
	public GameObject continueButton;
	
	protected string messageKey = string.Empty;

	protected override void OnEnable()
	{
		// Overwrites the inspector animator with the one on this GameObject before base.OnEnable
		// runs.
		animator = GetComponent<Animator>();
		base.OnEnable();
		
		// Data must already be set when the panel is enabled, since its Id is read here.
		tutorialId = Data.Id;
		
		CheckContinueButton();
	}

	public override void StartEvent()
	{
		base.StartEvent();
		
		CheckContinueButton();
		
		if (message != null && Data != null)
		{
			messageKey = Data.Message;
			
			message.gameObject.GetComponent<LocalizedText>().LocalizedKey = messageKey;
			
			if (Data.showMessage)
			{
				Singleton<MLPVoiceManager>.Instance.PlayVoice(messageKey, MLPVoiceType.Tutorial);
			}
		}

		if (animator != null)
		{
			animator.enabled = true;
			animator.SetTrigger(SCROLL_IN_ANIMATION_TRIGGER);
		}
		// An empty callback replaces any earlier one, so finishing the In animation triggers
		// nothing.
		AnimationFinishedCallback = (callback) => 
		{
		};
	}

	public override void End()
	{
		if (animator != null)
		{
			animator.enabled = true;
			animator.SetTrigger(SCROLL_OUT_ANIMATION_TRIGGER);
			AnimationFinishedCallback = (callback) => 
			{
				base.End();
			};
		}
		else
		{
			base.End();
		}
	}

	public void Hide()
	{
		Singleton<MLPVoiceManager>.Instance.StopCurrentVoice();
		End();
	}

	private void CheckContinueButton()
	{
		Debug.Log("--- ID: "+tutorialId);
		if (continueButton == null)
		{
			return;
		}

		if (Data.Type == MLPTutorialType.TouchBoardPiece)
		{
			continueButton.SetActive(false);
		}
		else
		{
			continueButton.SetActive(true);
		}
	}

	public override void SetMessage(string _messageKey = null)
	{
		// A null key falls back to the tutorial data's message; the voice plays only when
		// Data.showMessage is set.
		if(_messageKey == null)
		{
			messageKey = Data.Message;
		} else
		{
			messageKey = _messageKey;
		}
		
		message.gameObject.GetComponent<LocalizedText>().LocalizedKey = messageKey;
		
		if (Data.showMessage)
		{
			Singleton<MLPVoiceManager>.Instance.PlayVoice(messageKey, MLPVoiceType.Tutorial);
		}
	}

	public override void DestroyForOrientationChanged()
	{
		base.DestroyForOrientationChanged();
	}
}
