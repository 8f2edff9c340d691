/*
 * Shows a short-lived text image over the board: either a combo text chosen by shield id, which
 * also plays a matching voice, or a named party text from the sprite atlas. Both InitWithData
 * overloads set the sprite, activate the image, call Init and schedule HideTextBoard after one
 * second, and HideTextBoard dismisses the popup. The stored id, shield and super-combo flag let
 * ChangeBetweenOrientations replay the same text on the popup for the new orientation.
 */
using UnityEngine;
using UnityEngine.UI;
using HOTween;
using System;
using JsonFx.Json;

public class MLPUIBoardTexts : MLPUIManager
{
	public MLPUIBoardTextsImageSet BoardTextImageSet;
	public Image BoardTextImage;
	
	protected Sprite overrideImage;
	/// <summary>
	/// Set only by the string overload; a non-empty Id makes an orientation change replay the party
	/// text instead of the combo text.
	/// </summary>
	protected string Id;
	
	protected string RechageableId;
	protected bool IsSuperCombo;
	
	#region UnityLifeCircle

	public override void Init ()
	{
		base.Init ();
	}
	
	public void InitWithData(bool isSuperCombo, string rechargeableId)
	{
		IsSuperCombo = isSuperCombo;
		
		RechageableId = rechargeableId;
		if(BoardTextImageSet != null && BoardTextImageSet.textsData.Length > 0)
		{
			for(int i = 0, count = BoardTextImageSet.textsData.Length; i < count; i++)
			{
				MLPUIBoardTextsImageData boardTextImageData = BoardTextImageSet.textsData[i];
				
				// Every entry whose Shield matches runs this block, so duplicate entries would
				// each play a voice and schedule a hide.
				if(boardTextImageData != null && boardTextImageData.Shield.Equals(rechargeableId))
				{
					overrideImage = Singleton<MLPSpriteProvider>.Instance.GetAtlasSprite(boardTextImageData, isSuperCombo);
					BoardTextImage.overrideSprite = overrideImage;
					BoardTextImage.gameObject.SetActive(true);
					
					// This Voice depends on the Atlas
					string voiceKey = boardTextImageData.VoiceKey + overrideImage.name;	
					
					Singleton<MLPVoiceManager>.Instance.PlayVoice(voiceKey, MLPVoiceType.InGame);
					
					Init();
					
					// Invoked by method name; one second is how long the text stays on screen.
					Invoke("HideTextBoard", 1.0f);
				}
			}
		}
	}

	public void InitWithData(string id)
	{
		Id = id;
		
		if(BoardTextImage != null)
		{
			overrideImage = Singleton<MLPSpriteProvider>.Instance.GetAtlasSprite(SpriteAtlas.PartyText, id);
					
			if(overrideImage != null)
			{
				BoardTextImage.overrideSprite = overrideImage;
				BoardTextImage.gameObject.SetActive(true);
				
				Init();
				
				Invoke("HideTextBoard", 1.0f);
			}
			else
			{
				// When no sprite is found, the popup is dismissed at once instead of showing an
				// empty image.
				HideTextBoard();
			}
		}
	}
	
	#endregion
	
	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.BoardTexts;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.BoardTextsLandscape;
	}
	
	protected override void ChangeBetweenOrientations (GM3ScreenOrientation newOrientation)
	{
		base.ChangeBetweenOrientations (newOrientation);
		
		// The returned popup must carry an MLPUIBoardTexts component; it is re-initialised from
		// this instance's stored data.
		MLPUIManager previousPopUp = Singleton<MLPPopUpManager>.Instance.GetPreviousPopUp(MLPPopUpType.Test, false);
		
		if(!string.IsNullOrEmpty(Id))
		{
			previousPopUp.GetComponent<MLPUIBoardTexts>().InitWithData(Id);
		}
		else
		{
			previousPopUp.GetComponent<MLPUIBoardTexts>().InitWithData(IsSuperCombo, RechageableId);
		}
	}

	public void HideTextBoard()
	{
		Dismiss(false, null);
	}
}
