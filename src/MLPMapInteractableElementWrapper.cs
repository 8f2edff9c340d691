/*
 * Container element that forwards action, idle and animation calls to every interactable element
 * on itself or its children except itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class MLPMapInteractableElementWrapper : MLPMapInteractableElement {
    protected List<MLPMapInteractableElement> elements;

    /// <summary>
    /// Does not call base Init, so the wrapper loads no Animator and plays nothing itself. If no
    /// other elements are found, the list stays null and every call does nothing.
    /// </summary>
    public override void Init() {
        MLPMapInteractableElement[] children = GetComponentsInChildren<MLPMapInteractableElement>();
        if (children != null && children.Length > 0) {
            elements = new List<MLPMapInteractableElement>();
            elements.AddRange(children);
            elements.Remove(this);
        }
    }

    public override void PlayAction() {
        if (elements != null) {
            foreach (MLPMapInteractableElement element in elements) {
                element.PlayAction();
            }
        }
    }

    public override void PlayIdle() {
        if (elements != null) {
            foreach (MLPMapInteractableElement element in elements) {
                element.PlayIdle();
            }
        }
    }

    /// <summary>
    /// The children's results are dropped and the given index is returned as is.
    /// </summary>
    public override int PlayAnimation(List<InteractableAnimation> animationList, int lastIndex, bool randomize) {
        if (elements != null) {
            foreach (MLPMapInteractableElement element in elements) {
                element.PlayAnimation(animationList, lastIndex, randomize);
            }
        }

        return lastIndex;
    }
}
