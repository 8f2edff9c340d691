/*
 * Shows the level score in the HUD, as the star bar in adventure mode or as plain text otherwise,
 * and keeps it current through MLPScoreManager events.
 */
using UnityEngine;

using UnityEngine.UI;

public class MLPHudScoreController : MonoBehaviour
{
	public Text ScoreText;
	public MLPHudStarBar HudStarBar;
	public GameObject ScoreBarContainer;

	public AudioClip StarSound;

	public Image bgImage;

	public void Init()
	{
		bgImage = GetComponent<Image>();

		if (MLPGameConfig.Instance != null && MLPGameConfig.Instance.IsAdventureMode())
		{
			if (ScoreBarContainer != null)
			{
				ScoreBarContainer.SetActive(true);
			}

			ScoreText.gameObject.SetActive(false);
			HudStarBar.Init();

			if (bgImage != null)
			{
				bgImage.enabled = false;
			}
		}
		else
		{
			if (ScoreBarContainer != null)
			{
				ScoreBarContainer.SetActive(false);
			}

			ScoreText.text = MLPScoreManager.Instance.CurrentScore.ToString();
			ScoreText.gameObject.SetActive(true);

			if (bgImage != null)
			{
				bgImage.enabled = true;
			}
		}
	}

	private void Awake()
	{
		// Init runs from Awake, but events are subscribed only when BindEvents is called;
		// OnDestroy unsubscribes, which does nothing if they were never bound.
		Init();
	}
	
	private void OnDestroy()
	{
		UnBindEvents();
	}

	public virtual void BindEvents()
	{
		MLPScoreManager.OnScoreUpdated += HandleOnScoreUpdated;
		MLPScoreManager.OnStarsUpdated += HandleOnStarsUpdated;
	}

	public virtual void UnBindEvents()
	{
		MLPScoreManager.OnScoreUpdated -= HandleOnScoreUpdated;
		MLPScoreManager.OnStarsUpdated -= HandleOnStarsUpdated;
	}

	public virtual void HandleOnScoreUpdated(float score)
	{
		ScoreText.text = score.ToString();
		// Score updates refill both the bar and the stars; star updates also play StarSound when
		// one is set.
		HudStarBar.FillStarsBar(score);
		HudStarBar.FillStars(score);
	}

	public virtual void HandleOnStarsUpdated(float score)
	{
		HudStarBar.FillStars(score);

		if (StarSound != null)
		{
			SoundManager.Instance.Play(StarSound);
		}
	}
}
