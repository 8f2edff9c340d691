/*
 * Empty tap-action hook for map elements; subclasses override it.
 */
using UnityEngine;

public class ActionMLPMapInteractableElementGeneric : MonoBehaviour {
	
    public virtual void ExecuteAction(TapGesture gesture) {
    }
	
}
