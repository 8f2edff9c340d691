/*
 * Map element that plays idle and action animations from inspector lists on the first Animator
 * found under it. It announces each started action through a static event and returns to idle when
 * the animator callback reports an animation finished. Setup runs once, from whichever of Start or
 * OnEnable comes first, through a coroutine that finds the Animator, optionally hides the first
 * child and plays an idle at the end of the frame. playingAction with WaitToFinishActions stops
 * actions from overlapping, and OneTapAction with wasPlayed allows a single action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MLPMapInteractableElement : MLPAnimatorCallbackReceiver {

    /// <summary>
    /// Raised with this element's object whenever an action animation starts; actionable elements
    /// count these to trigger themselves.
    /// </summary>
    public static event Action<GameObject> OnActionStarted;
        
    public bool PlayIdleOnStart = true;
    public bool RandomizeIdles = true;
    public bool RandomizeActions = true;
    public bool WaitToFinishActions = true;
    public bool HideOnStart;


    public List<InteractableAnimation> IdleAnimations;
    public List<InteractableAnimation> ActionAnimations;

    /// <summary>
    /// Index of the last played entry, -1 before any; sequential mode advances from it.
    /// </summary>
    protected int lastIdleIndex = -1;
    protected int lastActionIndex = -1;
    protected Animator animator;
    protected bool playingAction = false;

    protected Transform child;
    protected bool wasPlayed;
    public bool OneTapAction;
    /// <summary>
    /// Never cleared, so disabling and re-enabling does not repeat setup.
    /// </summary>
    protected bool initialized;
    
    public virtual void Init() {
        if (!initialized) {
            initialized = true;
            StartCoroutine(InitCoroutine());
        }
    }

    protected IEnumerator InitCoroutine() {
        lastIdleIndex = -1;
        lastActionIndex = -1;
        playingAction = false;
        wasPlayed = false;
        LoadAnimator();
        if (HideOnStart) {
            child = transform.GetChild(0);
            if (child != null) {
                child.gameObject.SetActive(false);
            }
        }
        yield return new WaitForEndOfFrame();
        if (PlayIdleOnStart) {
            PlayIdle();
        }
        yield return new WaitForEndOfFrame();
    }

    protected virtual void Start() {
        Init();
    }

    protected virtual void OnEnable() {
        Init();
    }

    protected virtual void OnDisable() {
    }

    public virtual void PlayIdle() {
        lastIdleIndex = PlayAnimation(IdleAnimations, lastIdleIndex, RandomizeIdles);
    }

    public virtual void PlayAction() {
        if (OneTapAction && wasPlayed) {
            return;
        }
        // The first child hidden during setup is shown again for the action.
        if (HideOnStart) {
            if (child == null) {
                child = transform.GetChild(0);
            }
            if (child != null) {
                child.gameObject.SetActive(true);
            }
        }

        // A new action starts only when none is running, unless WaitToFinishActions is off; the
        // event fires just for actions that start.
        if (!playingAction || !WaitToFinishActions) {
            lastActionIndex = PlayAnimation(ActionAnimations, lastActionIndex, RandomizeActions);
            playingAction = true;
            // The null check is needed because raising an event with no subscribers would throw.
            if (MLPMapInteractableElement.OnActionStarted != null) {
                MLPMapInteractableElement.OnActionStarted(gameObject);
            }
        }
        // wasPlayed is set even when the action was skipped because one was already running, so
        // that tap still uses up a one-tap element.
        if (OneTapAction) {
            wasPlayed = true;
        }
    }

    /// <summary>
    /// Returns the index to remember: either a random pick, or the next entry in order wrapping to
    /// 0, so with three entries 2 becomes 0 and -1 becomes 0. An empty list yields -1. A missing or
    /// inactive Animator, or a null list, returns the given index unchanged.
    /// </summary>
    public virtual int PlayAnimation(List<InteractableAnimation> animationList, int lastIndex, bool randomize) {
        if((animator != null) && animator.isActiveAndEnabled && (animationList != null)) {
            int nextIndex = 0;
            if(randomize) {
                // Random picks ignore the previous index, so the same entry can repeat; Range(0,
                // 0) gives 0, which the bounds check then rejects.
                nextIndex = UnityEngine.Random.Range(0, animationList.Count);
                lastIndex = nextIndex;
            }
            else {
                lastIndex++;
                if(lastIndex >= animationList.Count) {
                    lastIndex = 0;
                }
                nextIndex = lastIndex;
            }

            if(nextIndex >= 0 && nextIndex < animationList.Count) {
                InteractableAnimation anim = animationList[nextIndex];
                if(anim.IsTrigger) {
                    animator.SetTrigger(anim.Name);
                }
                else {
                    animator.Play(anim.Name);
                }
                PlaySound(anim);
            }
            else {
                lastIndex = -1;
            }
        }

        return lastIndex;
    }

    /// <summary>
    /// Idle resumes only while the component is enabled, but the busy flag is cleared either way so
    /// the next action can start.
    /// </summary>
    public override void OnAnimationFinishedCallback(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (enabled) {
            PlayIdle(); 
        }
        playingAction = false;
        if (HideOnStart) {
            child = transform.GetChild(0);
            if (child != null) {
                child.gameObject.SetActive(false);
            }
        }
        MLPAnalyticsManager.FlowTracker.MapInteract(animator.name);
    }

    protected virtual Animator LoadAnimator() {
        // Takes the first Animator on this object or its children; if there is none, the previous
        // reference stays.
        Animator[] children = GetComponentsInChildren<Animator>();;
        if(children != null && children.Length > 0) {
            animator = children[0];
        }

        return animator;
    }

    protected virtual void PlaySound(InteractableAnimation animation) {
        if(animation.RandomSounds != null && animation.RandomSounds.Count > 0) {
            int max = animation.RandomSounds.Count;
            int random = 0;
            if(max > 1) {
                random = UnityEngine.Random.Range(0, animation.RandomSounds.Count);
            }
            AudioClip clip = animation.RandomSounds[random];
            Singleton<SoundManager>.Instance.Play(clip);
        }
    }
}
