/*
 * Specializes the generic animation listener for map interactable elements, adding nothing.
 */
using UnityEngine;

public class MLPMapInteractableElementAnimationListener : UIAnimationListener<MLPMapInteractableElement> {
}
