/*
 * Base class for tappable map elements. ExecuteAction does nothing here and is overridden by each
 * element type. RaiseOnDestroyedObject notifies listeners of the static OnDestroyedObject event.
 */
using UnityEngine;

public class MLPMapInteractableElementGeneric : MonoBehaviour
{
    public static event System.Action<MLPMapInteractableElementGeneric> OnDestroyedObject;

    public virtual void RaiseOnDestroyedObject()
    {
        if (OnDestroyedObject != null)
        {
            OnDestroyedObject(this);
            // Analytics are recorded only when at least one listener is subscribed.
            MLPAnalyticsManager.FlowTracker.ActionableInteraction(gameObject.name,"");
        }
    }

    public virtual void ExecuteAction( TapGesture gesture)
    {
    }
}
