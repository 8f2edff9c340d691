/*
 * Map element that fires its own action only after every listed element has started an action.
 * While enabled it listens to the shared static action event and crosses each listed element off a
 * pending copy of the list. When the copy empties it plays its action, which refills the copy for
 * the next round.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class MLPMapActionableElement : MLPMapInteractableElement {
    public List<MLPMapInteractableElement> ActionableElements;

    public ParticleSystem ParticlesInAction;

    protected List<MLPMapInteractableElement> executedElements;


    public override void Init() {
        base.Init();
    }


    protected override void OnEnable() {
        base.OnEnable();
        if (ActionableElements != null) {
            executedElements = new List<MLPMapInteractableElement>(ActionableElements);
        }
        // Unsubscribing in OnDisable keeps the static event from calling into this component while
        // it is disabled.
        MLPMapInteractableElement.OnActionStarted += HandleOnActionStarted;
    }

    protected override void OnDisable() {
        base.OnDisable();
        MLPMapInteractableElement.OnActionStarted -= HandleOnActionStarted;
    }

    void HandleOnActionStarted(GameObject obj) {
        if (executedElements != null && executedElements.Count > 0) {
            MLPMapInteractableElement element = obj.GetComponent<MLPMapInteractableElement>();
            if (element != null) {
                // Only listed elements count, and each is crossed off once per round; an element
                // listed twice must start twice.
                if (ActionableElements.Contains(element) && executedElements.Contains(element)) {
                    MLPAnalyticsManager.FlowTracker.ActionableInteraction(element.name, gameObject.name);
                    executedElements.Remove(element);
                }
            }
            // Example: with A and B listed, A starting leaves B pending, then B starting empties
            // the copy and plays this element's action.
            if (executedElements.Count == 0) {
                PlayAction();
            }
        }
    }

    public override void OnAnimationUpdatedCallback(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        base.OnAnimationUpdatedCallback(animator, stateInfo, layerIndex);
        TryParticles();
    }

    public void TryParticles() {
        // Restarts the particles on an animation update only once the previous burst has died out.
        if (ParticlesInAction != null && !ParticlesInAction.IsAlive()) {
            ParticlesInAction.Play();
        }
    }

    public override void PlayAction() {
        executedElements = new List<MLPMapInteractableElement>(ActionableElements);
        base.PlayAction();
    }
}
