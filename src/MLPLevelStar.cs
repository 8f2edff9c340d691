/*
 * Switches a star image between normal and highlighted sprites through overrideSprite. This leaves
 * the base sprite untouched, so RemoveOverrideSprite brings it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPLevelStar : MonoBehaviour {

	public Sprite NormalImage;
	public Sprite HighLightImage;
	public Image  CurrentImage;

	#region LIFE CYCLE
	public void Init() {
	}
	#endregion

	#region LIFE CYCLE
	private void Awake()
	{
		Init();
	}

	private void OnEnable()
	{
		Init();
	}
	#endregion

	public void Highlight(bool highlight)
	{
		if(CurrentImage != null)
		{
			// A missing sprite for the requested state leaves the current override in place.
			if(highlight && HighLightImage != null)
			{
				CurrentImage.overrideSprite = HighLightImage;
			}
			else if(!highlight && NormalImage != null)
			{
				CurrentImage.overrideSprite = NormalImage;
			}
		}
	}

	public void RemoveOverrideSprite()
	{
		// Requires CurrentImage, which Highlight does not.
		CurrentImage.overrideSprite = null;
	}
}
