/*
 * Shows a win condition's icon, fetched from a sprite atlas, and its count, both taken from an
 * MLPUILevelWinCondition. It refreshes on Init and on every enable. OnDisable is overridden to do
 * nothing, replacing the base behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPHudLevelInfoWinConditionCounter : MLPHudWinConditionCounter
{
	public MLPUILevelWinCondition UIWinCondition;
	public Image CounterImage;
	public Text CounterText;

	protected override void Init(){
		InitHUD();
	}

	protected override void OnEnable(){
		InitHUD();
	}

	protected override void OnDisable(){}

	/// <summary>
	/// CounterImage and CounterText must be assigned whenever UIWinCondition is set.
	/// </summary>
	public void InitHUD(){
		if (UIWinCondition != null) {
			Sprite sprite = Singleton<MLPSpriteProvider>.Instance.GetAtlasSprite (UIWinCondition.atlas, UIWinCondition.spriteName);
			CounterImage.overrideSprite = sprite;
			CounterText.text = UIWinCondition.Count.ToString();
		}
	}
}
