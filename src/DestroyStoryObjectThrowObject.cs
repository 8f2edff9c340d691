/*
 * Replaces the destroy animation with the throw action of a throw trigger found on this object or
 * its children.
 */
using UnityEngine;

public class DestroyStoryObjectThrowObject : DestroyStoryObject
{

    public override void DestroyMe()
    {
        MLPMapInteractableElementGenericThrowTrigger myScript = this.GetComponentInChildren<MLPMapInteractableElementGenericThrowTrigger>();
        // The trigger's ExecuteAction does not read the gesture, so passing null is accepted.
        myScript.ExecuteAction(null);
    }
}
