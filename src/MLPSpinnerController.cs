/*
 * Runs a prize wheel by driving its Animator through triggers and a "speed" float, and sequences
 * four registered sound effects. Spine resets speed to 0, and Update ramps it along
 * SpeedCurveForSpin_In until it reaches 1, then swaps the start sound for the loop. A prize
 * animation stops the loop, plays the stop sound and schedules the prize sound. Triggers fire
 * after the given delay through a coroutine. A callback from the child MLPAnimatorController marks
 * the wheel stopped and raises OnSpinStopped for states tagged "prize".
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Controls the animations
/// </summary>
public class MLPSpinnerController : MonoBehaviour
{
	/// <summary>
	/// Sampled with seconds since the spin began. The loop sound starts only if the curve reaches 1
	/// within TimeForStartSpin. Past that time Update stops changing the speed.
	/// </summary>
	public AnimationCurve SpeedCurveForSpin_In;
	/// <summary>
	/// sound for spinning, starts when the spine has spin
	/// </summary>
	public AudioClip SoundLoop;
	/// <summary>
	/// sound when the spinning starts to the end
	/// </summary>
	public AudioClip SoundStop;
	/// <summary>
	/// Sound after the spin, to congratulate the user
	/// </summary>
	public AudioClip SoundPrize;
	public AudioClip SoundStartLoop;
	/// <summary>
	/// Seconds added to the PlayAnim delay before the prize sound plays.
	/// </summary>
	public float PrizeSoundDelay;

	[Range(0, 1)]
	public float Speed = 1;
	public float TimeForStartSpin = 2;
	/// <summary>
	/// Set by prize animations; while true, PlaySoundLoop does nothing.
	/// </summary>
	public bool isStopped = false;
	public MLPSpinnerState state = MLPSpinnerState.NotInitialized;


	protected SoundEffect SoundEffectLoop;
	protected SoundEffect SoundEffectStop;
	protected SoundEffect SoundEffectPrize;
	protected SoundEffect SoundEffectStartLoop;

	protected float currentSoundDelay;

	protected Animator animator;
	protected float currentTimer;
	MLPAnimatorController controller;
	protected bool isStartingSpin = false;

	// Use this for initialization
	private void Awake()
	{
		isStopped = false;
		state = MLPSpinnerState.NotInitialized;

		animator = GetComponentInChildren<Animator>();

		controller = GetComponentInChildren<MLPAnimatorController>();

		if(controller != null)
		{
			controller.OnAnimationUpdated += Controller_OnAnimationUpdated;
		}

		// Each clip is wrapped and registered only if its effect is not yet created; later calls
		// play and stop these effects by clip name.
		if (SoundEffectLoop == null && SoundLoop != null)
		{
			SoundEffectLoop = new SoundEffect(SoundLoop);
			SoundEffectLoop.loop = true;
			Singleton<SoundManager>.Instance.RegisterSound(SoundEffectLoop, true);
		}

		if (SoundEffectStop == null && SoundStop != null)
		{
			SoundEffectStop = new SoundEffect(SoundStop);
			SoundEffectStop.loop = false;
			Singleton<SoundManager>.Instance.RegisterSound(SoundEffectStop, true);
		}

		if (SoundEffectPrize == null && SoundPrize != null)
		{
			SoundEffectPrize = new SoundEffect(SoundPrize);
			SoundEffectPrize.loop = false;
			Singleton<SoundManager>.Instance.RegisterSound(SoundEffectPrize, true);
		}

		if (SoundEffectStartLoop == null && SoundStartLoop != null)
		{
			SoundEffectStartLoop = new SoundEffect(SoundStartLoop);
			SoundEffectStartLoop.loop = false;
			Singleton<SoundManager>.Instance.RegisterSound(SoundEffectStartLoop, true);
		}
	}

	/// <summary>
	/// Actions on the spinner
	/// </summary>
	public void PlayAnim(MLPSpinnerAnimType animation, float delay = 0)
	{
		string trigger = string.Empty;
		// Computed before the switch so the Invoke in PlaySoundStop uses it. Example:
		// PrizeSoundDelay 0.5 and delay 1 play the prize sound 1.5 s after the call.
		currentSoundDelay = PrizeSoundDelay + delay;

		switch (animation)
		{
			case MLPSpinnerAnimType.Spine:
				// Resets speed and sets the ramp flag so Update takes over the acceleration from
				// zero.
				Speed = 0;
				isStopped = false;
				isStartingSpin = true;
				state = MLPSpinnerState.Spinning;
				animator.SetFloat("speed", Speed);
				trigger = "spin";
				currentTimer = 0;
				if (SoundEffectStartLoop != null)
				{
					Singleton<SoundManager>.Instance.Play(SoundEffectStartLoop.audioClip.name);
				}
				break;
			case MLPSpinnerAnimType.Prize1:
				PlaySoundStop();
				trigger = "prize1";
				break;
			case MLPSpinnerAnimType.Prize2:
				PlaySoundStop();
				trigger = "prize2";
				break;
			case MLPSpinnerAnimType.Prize3:
				PlaySoundStop();
				trigger = "prize3";
				break;
			case MLPSpinnerAnimType.Prize4:
				PlaySoundStop();
				trigger = "prize4";
				break;
			case MLPSpinnerAnimType.Prize5:
				PlaySoundStop();
				trigger = "prize5";
				break;
			case MLPSpinnerAnimType.Prize6:
				PlaySoundStop();
				trigger = "prize6";
				break;
			case MLPSpinnerAnimType.Prize7:
				PlaySoundStop();
				trigger = "prize7";
				break;
			case MLPSpinnerAnimType.Prize8:
				PlaySoundStop();
				trigger = "prize8";
				break;
			default:
				break;
		}

		// Every case, including the default with an empty trigger, goes through the delayed
		// coroutine.
		StartCoroutine(PlayAnimCoroutine(trigger, delay));
	}

	private IEnumerator PlayAnimCoroutine(string trigger, float delay)
	{
		yield return new WaitForSeconds(delay);
		animator.SetTrigger(trigger);
	}

	/// <summary>
	/// it returns the rotation to 0°
	/// </summary>
	public void Reset()
	{
		animator.SetTrigger("reset");
	}

	/// <summary>
	/// it deactivates all the options and animations of the spinner
	/// </summary>
	public void Disable()
	{
		animator.SetTrigger("disable");
	}

	/// <summary>
	/// it closes the spinner wheel
	/// </summary>
	public void Close()
	{
		if (SoundEffectLoop != null)
		{
			Singleton<SoundManager>.Instance.Stop(SoundEffectLoop.audioClip.name);
		}

	}

	/// <summary>
	/// Loop sound
	/// </summary>
	public void PlaySoundLoop()
	{
		if (!isStopped)
		{
			if (SoundEffectLoop != null)
			{
				Singleton<SoundManager>.Instance.Play(SoundEffectLoop.audioClip.name);
			}

			if (SoundEffectStartLoop != null)
			{
				Singleton<SoundManager>.Instance.Stop(SoundEffectStartLoop.audioClip.name);
			}
		}
	}

	/// <summary>
	/// Prize sound
	/// </summary>
	public void PlaySoundPrize()
	{
		if (SoundEffectStop != null)
		{
			Singleton<SoundManager>.Instance.Stop(SoundEffectStop.audioClip.name);
		}

		if (SoundEffectPrize != null)
		{
			Singleton<SoundManager>.Instance.Play(SoundEffectPrize.audioClip.name);
		}
	}

	/// <summary>
	/// Play the sound when the spin animation is stopping
	/// </summary>
	public void PlaySoundStop()
	{
		// Marks the wheel as stopping before any sound change, so a later ramp step cannot start
		// the loop.
		isStopped = true;
		state = MLPSpinnerState.Stopping;

		// The loop is swapped for the stop sound only when both effects exist.
		if (SoundEffectStop != null && SoundEffectLoop != null)
		{
			Singleton<SoundManager>.Instance.Stop(SoundEffectLoop.audioClip.name);
			Singleton<SoundManager>.Instance.Play(SoundEffectStop.audioClip.name);
		}

		// Invoke works by method name, so PlaySoundPrize must keep its name.
		Invoke("PlaySoundPrize", currentSoundDelay);
	}

	// Update is called once per frame
	private void Update()
	{
		if (animator != null && isStartingSpin)
		{
			// Example: a linear curve from 0 at 0 s to 1 at 2 s, with TimeForStartSpin 2, reaches
			// speed 1 at about 2 s. That ends the ramp and starts the loop.
			if (Speed <= 1f)
			{
				currentTimer += Time.deltaTime;

				if (currentTimer <= TimeForStartSpin)
				{
					Speed = SpeedCurveForSpin_In.Evaluate(currentTimer);

					animator.SetFloat("speed", Speed);
					if(Speed >= 1f)
					{
						isStartingSpin = false;
						PlaySoundLoop();
					}
				}
			}
		}
	}

	public event System.Action OnSpinStopped;

	private void Controller_OnAnimationUpdated(MLPAnimatorCallbackReceiver callbackReciber, Animator animator, AnimatorStateInfo stateInfo, int layer)
	{
		// Every callback sets Stopped, but only states tagged "prize" raise OnSpinStopped.
		state = MLPSpinnerState.Stopped;

		if (stateInfo.IsTag("prize"))
		{
			if (OnSpinStopped != null)
				OnSpinStopped();
		}
	}
}
