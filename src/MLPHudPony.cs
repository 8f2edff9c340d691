/*
 * Drives the HUD pony's Animator from gameplay events. It idles, takes random breaks, turns happy
 * when one score update clears enough tiles, turns worried as the lose condition runs low, and
 * wins on win-extra actions. Start subscribes to score and win events and begins a three-second
 * check loop. OnDestroy removes those subscriptions. Every DoAnimation call also plays the first
 * matching entry from SoundsForStates and re-arms the random break timer. isWorried blocks breaks
 * and changes the happy threshold. Only the Idle animation clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class MLPHudPony : MonoBehaviour
{
	/// <summary>
	/// These strings are Animator parameter names.
	/// </summary>
	private const string BREAK_IDLE = "startBreak";

	private const string BREAK_STATE = "break";

	private const string HAPPY = "happy";

	private const string WORRIED = "worried";

	private const string WORRIED_IDLE = "idleWorried";

	private const string WIN = "win";

	private const string LOSE = "lose";

	private const float CHECK_GAME_TIME = 3f;

	public string RechargablePU_ID;

	public float minBreakIdleTimer = 4f;

	public float maxBreakIdleTimer = 10f;

	public int minTilesForHappy = 6;

	public int minTilesForHappyInWorriedState = 6;

	public float minTimeBetweenHappy = 4f;

	public float minTimeBetweenWorried = 4f;

	protected float currentBreakIdleTimer;

	protected float currentHappyTimer;

	protected AbstractLoseCondition loseCondition;

	/// <summary>
	/// This is a fraction from 0 to 1 of the lose condition used up. Once it is reached, the pony
	/// turns worried.
	/// </summary>
	public float worriedProgress;

	protected float currentWorriedTimer;

	protected Animator animator;

	protected SkeletonAnimation skeletonAnimator;

	protected bool isWorried;

	protected int currentTilesDestroyed;

	public List<AnimationsSounds> SoundsForStates;

	protected virtual void Awake()
	{
		this.animator = base.GetComponentInChildren<Animator>();
		this.skeletonAnimator = base.GetComponentInChildren<SkeletonAnimation>();
		this.currentBreakIdleTimer = UnityEngine.Random.Range(this.minBreakIdleTimer, this.maxBreakIdleTimer);
		this.DoAnimation(HUDAnimationType.Idle);
	}

	protected virtual void OnDestroy()
	{
		MLPScoreManager.OnScoreUpdatedWithTiles -= new Action<float, List<MLPScoreTileData>>(this.HandleOnScoreUpdatedWithTiles);
		base.StopAllCoroutines();
		Match3BoardGameLogic.OnWinExtraActions -= new Action<WinExtraAction>(this.HandleOnWinExtraActions);
	}

	protected virtual void Start()
	{
		MLPScoreManager.OnScoreUpdatedWithTiles += new Action<float, List<MLPScoreTileData>>(this.HandleOnScoreUpdatedWithTiles);
		base.StartCoroutine(this.CheckGameTime());
		Match3BoardGameLogic.OnWinExtraActions += new Action<WinExtraAction>(this.HandleOnWinExtraActions);
		this.loseCondition = Match3BoardGameLogic.Instance.LoseConditions;
	}

	protected virtual void Update()
	{
		// All three timers count down and stop at zero. The happy and worried timers are cooldowns
		// checked in DoAnimation.
		this.currentHappyTimer = ((this.currentHappyTimer > 0f) ? (this.currentHappyTimer - Time.deltaTime) : 0f);
		this.currentBreakIdleTimer = ((this.currentBreakIdleTimer > 0f) ? (this.currentBreakIdleTimer - Time.deltaTime) : 0f);
		this.currentWorriedTimer = ((this.currentWorriedTimer > 0f) ? (this.currentWorriedTimer - Time.deltaTime) : 0f);
		// This fires every frame while the timer is zero. DoAnimation then re-arms the timer, even
		// when the break is refused because the Animator is not in Idle.
		if (this.currentBreakIdleTimer <= 0f && !this.isWorried)
		{
			this.DoAnimation(HUDAnimationType.Break);
		}
	}

	public virtual void DoAnimation(HUDAnimationType animation)
	{
		// With no Animator, no sound plays and the break timer is not re-armed.
		if (this.animator == null)
		{
			return;
		}
		switch (animation)
		{
		case HUDAnimationType.Idle:
			this.isWorried = false;
			this.animator.SetFloat("idleWorried", 0f);
			break;
		case HUDAnimationType.IdleWorried:
		{
			Match3BoardGameLogic instance = Match3BoardGameLogic.Instance;
			if (instance.levelWon)
			{
				// After a win, the worried idle is skipped, and so are its sound and the timer
				// reset.
				return;
			}
			this.animator.SetFloat("idleWorried", 1f);
			this.isWorried = true;
			break;
		}
		case HUDAnimationType.Break:
			if (this.animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && !this.isWorried)
			{
				// This picks one of two break variants with equal odds.
				float value = (UnityEngine.Random.Range(0f, 10f) >= 5f) ? 1f : 0f;
				this.animator.SetTrigger("startBreak");
				this.animator.SetFloat("break", value);
			}
			break;
		case HUDAnimationType.Happy:
			// Happy and Worried only start from the Idle state and respect their cooldowns. A
			// refused request still plays the state's sound below.
			if (this.animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && this.currentHappyTimer <= 0f)
			{
				this.animator.SetTrigger("happy");
				this.currentHappyTimer = this.minTimeBetweenHappy;
			}
			break;
		case HUDAnimationType.Worried:
			if (this.animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && this.currentWorriedTimer <= 0f)
			{
				this.isWorried = true;
				this.animator.SetTrigger("worried");
				this.currentWorriedTimer = this.minTimeBetweenWorried;
				this.animator.SetFloat("idleWorried", 1f);
			}
			break;
		case HUDAnimationType.Win:
			this.animator.SetTrigger("win");
			break;
		case HUDAnimationType.Lose:
			this.animator.SetTrigger("lose");
			break;
		}
		this.PlayAnimationSound(animation);
		this.currentBreakIdleTimer = UnityEngine.Random.Range(this.minBreakIdleTimer, this.maxBreakIdleTimer);
	}

	public void PlayAnimationSound(HUDAnimationType animation)
	{
		// Only the first entry whose key matches and which may still play is used. The loop stops
		// at that entry even if its clip fails to load.
		if (this.SoundsForStates != null && this.SoundsForStates.Count > 0)
		{
			foreach (AnimationsSounds current in this.SoundsForStates)
			{
				if (current.KeyAnimation == animation && current.CanPlaySound())
				{
					if (current.ValueClip == null)
					{
						// The clip is loaded once from Resources (path plus name) and cached on
						// the entry.
						current.ValueClip = Resources.Load<AudioClip>(current.SoundPath + current.ValueSound);
					}
					if (current.ValueClip != null)
					{
						Singleton<SoundManager>.Instance.PlayOneShot(current.ValueClip, 1f);
						// Marking the entry keeps one-shot entries from playing again.
						current.WasPlayed = true;
					}
					break;
				}
			}
		}
	}

	protected virtual void HandleOnScoreUpdatedWithTiles(float score, List<MLPScoreTileData> tiles)
	{
		if (tiles == null)
		{
			return;
		}
		// This counts tiles in this single score update, not a running total.
		this.currentTilesDestroyed = tiles.Count;
		this.CheckConditions(MLPHudPony.ConditionType.DestroyTile);
	}

	protected virtual IEnumerator CheckGameTime()
	{
		yield return new WaitForSeconds(3f);
		this.CheckConditions(MLPHudPony.ConditionType.CheckTime);
		// The loop re-schedules itself every 3 seconds for as long as the object lives. OnDestroy
		// stops it.
		base.StartCoroutine(this.CheckGameTime());
		yield break;
	}

	protected virtual void HandleOnWinExtraActions(WinExtraAction obj)
	{
		this.DoAnimation(HUDAnimationType.Win);
	}

	protected virtual void CheckConditions(MLPHudPony.ConditionType conditionType)
	{
		switch (conditionType)
		{
		case MLPHudPony.ConditionType.DestroyTile:
			// A big enough clear makes the pony happy, using a separate threshold while worried. A
			// small clear while worried replays the worried reaction.
			if ((!this.isWorried && this.currentTilesDestroyed >= this.minTilesForHappy) || (this.isWorried && this.currentTilesDestroyed >= this.minTilesForHappyInWorriedState))
			{
				this.DoAnimation(HUDAnimationType.Happy);
			}
			else if (this.isWorried)
			{
				this.DoAnimation(HUDAnimationType.Worried);
			}
			break;
		case MLPHudPony.ConditionType.CheckTime:
		{
			float loseConditionProgress = this.GetLoseConditionProgress();
			if (!this.isWorried && loseConditionProgress >= this.worriedProgress)
			{
				// isWorried is set before the call, so it stays set even if the Animator refuses
				// the Worried trigger.
				this.isWorried = true;
				this.DoAnimation(HUDAnimationType.Worried);
			}
			break;
		}
		}
	}

	protected virtual float GetLoseConditionProgress()
	{
		float result = 0f;
		if (this.IsValid(this.loseCondition))
		{
			if (this.loseCondition is MoveLoseCondition)
			{
				MoveLoseCondition moveLoseCondition = (MoveLoseCondition)this.loseCondition;
				// For example, 20 max moves with 5 left gives 0.75. Time works the same way: 45 of
				// 60 seconds left gives 0.25.
				result = 1f - (float)moveLoseCondition.MovesLeft / (float)moveLoseCondition.MaxMoves;
			}
			else if (this.loseCondition is RescueLoseCondition)
			{
				RescueLoseCondition rescueLoseCondition = (RescueLoseCondition)this.loseCondition;
				result = 1f - (float)rescueLoseCondition.MovesLeft / (float)rescueLoseCondition.MaxMoves;
			}
			else if (this.loseCondition is TimeLoseCondition)
			{
				TimeLoseCondition timeLoseCondition = (TimeLoseCondition)this.loseCondition;
				result = 1f - timeLoseCondition.TimeLeft / timeLoseCondition.MaxTime;
			}
		}
		return result;
	}

	/// <summary>
	/// Only move, rescue and time lose conditions can produce progress. Any other type leaves
	/// progress at 0, so the pony never turns worried.
	/// </summary>
	protected virtual bool IsValid(AbstractLoseCondition loseCondition)
	{
		return loseCondition != null && (loseCondition is MoveLoseCondition || loseCondition is RescueLoseCondition || loseCondition is TimeLoseCondition);
	}

	protected enum ConditionType
	{
		DestroyTile,
		CheckTime
	}
}
