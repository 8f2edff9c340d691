/*
 * Shows the level's score progress as a fill bar with three star markers placed along it at the
 * star thresholds. Init reads the thresholds and max score from the level data, positions the
 * markers, resets them and applies the current score. FillStarsBar sets a target that Update
 * approaches one step per frame, and FillStars lights each star whose threshold the score has
 * reached.
 */
using UnityEngine;
using UnityEngine.UI;


// NOTE ScoreStar03 can not be higher than MaxScore. If that happends MaxScore will be equals to ScoreStar03
public class MLPHudStarBar : MonoBehaviour 
{
	#region Inspector Variables

	public Image starsBar;
	public Image[] stars;
	public RectTransform[] starsPanels;
	public GameObject[] starsFX;
	public Image[]	indicators;
	public Sprite redSpriteIndicator;
	public Sprite yellowSpriteIndicator;
	public Sprite StarOn;
	public Sprite StarOff;

	#endregion

	#region Protected Members

	protected float scoreStar01;
	protected float scoreStar02;
	protected float scoreStar03;
	/// <summary>
	/// Denominator for both bar fill and marker positions; Init raises it to scoreStar03 so the
	/// third marker never sits past the bar end.
	/// </summary>
	protected float maxPointsLevel;
	protected MLPLevelData levelData;

	#endregion

	#region Star Bar
	private bool updatingStarBar;
	private float targetStarBar;
	/// <summary>
	/// Fill added per frame, so an empty bar needs 200 frames to fill completely.
	/// </summary>
	private float counterTargetStarBar = 0.005f;
	#endregion

	#region Public Methods
	
	public virtual void Init()
	{
		starsBar.fillAmount = 0;

		for(int i = 0; i < stars.Length; ++i)
		{
			stars[i].overrideSprite = StarOff;
			indicators[i].overrideSprite = yellowSpriteIndicator;
		}

		// If no level data is found, the thresholds and max score from the previous Init are kept.
		levelData = MLPLevelManager.Instance.GetLevelInfo(MLPLevelManager.Instance.CurrentChapter, MLPLevelManager.Instance.CurrentLevel);

		if (levelData != null)
		{
			scoreStar01 = levelData.ScoreStar1;
			scoreStar02 = levelData.ScoreStar2;
			scoreStar03 = levelData.ScoreStar3;
			maxPointsLevel = levelData.MaxScore;
		}

		if (maxPointsLevel < scoreStar03)
		{
			Debug.LogWarning("[MLPHudStarBar] Max Score can not be lower than ScoreStar3. Please and thank you....  :D");
			maxPointsLevel = scoreStar03;
		}
		
		SetStars();
		
		ResetStars();
		FillStarsBar(Singleton<MLPScoreManager>.Instance.CurrentScore);
		FillStars(Singleton<MLPScoreManager>.Instance.CurrentScore);
	}

	public virtual void OnDisable()
	{
		if(stars != null && stars.Length > 0)
		{
			foreach(Image star in stars)
			{
				star.overrideSprite = StarOff;
			}
		}
		
		if(indicators != null && indicators.Length > 0)
		{
			foreach(Image indicator in indicators)
			{
				indicator.overrideSprite = yellowSpriteIndicator;
			}
		}
	}

	#region Star Bar
	void Update()
	{
		if(!updatingStarBar)
		{
			return;
		}
		
		float fill = starsBar.fillAmount;
		// Rises by counterTargetStarBar while below the target, possibly ending up to one step
		// above it; a bar above the target snaps down to it in one frame.
		starsBar.fillAmount = fill < targetStarBar ? fill + counterTargetStarBar : targetStarBar;
		
		if(starsBar.fillAmount >= targetStarBar)
		{
			updatingStarBar = false;
		}
	}
	#endregion

	public virtual void FillStarsBar (float score)
	{
		updatingStarBar = true;
		// Example: a score of 1500 with a max of 3000 gives a target of 0.5.
		targetStarBar = score / maxPointsLevel;
	}

	/// <summary>
	/// Only turns stars on, so a lower score needs ResetStars first; indexes 0 to 2 require three
	/// entries in each array.
	/// </summary>
	public virtual void FillStars (float score)
	{
		if (score >= scoreStar01)
		{
			stars[0].overrideSprite = StarOn;
			indicators[0].overrideSprite = redSpriteIndicator;
			starsFX[0].gameObject.SetActive(true);
		}

		if (score >= scoreStar02)
		{
			stars[1].overrideSprite = StarOn;
			indicators[1].overrideSprite = redSpriteIndicator;
			starsFX[1].gameObject.SetActive(true);
		}

		if (score >= scoreStar03)
		{
			stars[2].overrideSprite = StarOn;
			indicators[2].overrideSprite = redSpriteIndicator;
			starsFX[2].gameObject.SetActive(true);
		}
	}

	#endregion

	#region Protected Methods

	/// <summary>
	/// Centres each panel on its threshold fraction, reusing the first panel's width for all three.
	/// Example: thresholds 1000, 2000 and 3000 with max 4000 and width 0.1 give anchors 0.2–0.3,
	/// 0.45–0.55 and 0.7–0.8.
	/// </summary>
	protected virtual void SetStars()
	{
		float AnchorMinX01 = scoreStar01/maxPointsLevel;
		float AnchorMinX02 = scoreStar02/maxPointsLevel;
		float AnchorMinX03 = scoreStar03/maxPointsLevel;
		
		float halfWidth01 = (starsPanels[0].anchorMax.x - starsPanels[0].anchorMin.x)/2;
		
		starsPanels[0].anchorMax = new Vector2(AnchorMinX01 + halfWidth01, starsPanels[0].anchorMax.y);
		starsPanels[0].anchorMin = new Vector2(AnchorMinX01 - halfWidth01, starsPanels[0].anchorMin.y);
		
		starsPanels[1].anchorMax = new Vector2(AnchorMinX02 + halfWidth01, starsPanels[1].anchorMax.y);
		starsPanels[1].anchorMin = new Vector2(AnchorMinX02 - halfWidth01, starsPanels[1].anchorMin.y);
		
		starsPanels[2].anchorMax = new Vector2(AnchorMinX03 + halfWidth01, starsPanels[2].anchorMax.y);
		starsPanels[2].anchorMin = new Vector2(AnchorMinX03 - halfWidth01, starsPanels[2].anchorMin.y);
	}

	/// <summary>
	/// Unlike OnDisable, this also hides the star effects.
	/// </summary>
	protected virtual void ResetStars ()
	{
		for (int i = 0; i < 3; ++i)
		{
			stars[i].overrideSprite = StarOff;
			indicators[i].overrideSprite = yellowSpriteIndicator;
			starsFX[i].gameObject.SetActive(false);
		}
	}

	#endregion
}
