/*
 * Element whose action also starts the actions of listed elements, either at the same time, after
 * a delay, from the animation update callback, or when its own animation ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class MLPMapInteractableElementCombined:MLPMapInteractableElement {
    public List<MLPMapInteractableElement> CombinedElement;
    public AnimationCombinedType CombinedAt;
    public float CombinedAnimationDelayFromStart;
    public float CombinedAnimationPercentajeFromStart;

    public override void Init() {
        base.Init();
    }

    public override void PlayAction() {
        base.PlayAction();
        if (CombinedElement != null){
            if (CombinedAt == AnimationCombinedType.SameTime) {
                PlayCombinedAction();
            }
            else if (CombinedAt == AnimationCombinedType.Delayed) {
                // Invoke looks the method up by name, so renaming PlayCombinedAction silently
                // disables the delayed case.
                Invoke("PlayCombinedAction", CombinedAnimationDelayFromStart);
            }
            else if (CombinedAt == AnimationCombinedType.Percentaje) {
                // The delegate is handed to the base callback receiver, which decides when it
                // runs.
                AnimationUpdatedCallback = (MLPAnimatorCallbackReceiver receiver) => {
                    PlayCombinedAction();
                };
            }
        }
    }

    /// <summary>
    /// Unlike the base version, it does not re-hide the first child.
    /// </summary>
    public override void OnAnimationFinishedCallback(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (enabled) {
            PlayIdle();
        }
        playingAction = false;
        if (CombinedElement != null && CombinedAt == AnimationCombinedType.End) {
            PlayCombinedAction();
        }
        MLPAnalyticsManager.FlowTracker.MapInteract(animator.name);
    }

    public void PlayCombinedAction() {
        foreach (MLPMapInteractableElement element in CombinedElement) {
            if (element != null) {
                element.PlayAction();
            }
        }
    }
}
