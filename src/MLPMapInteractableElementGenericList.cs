/*
 * Forwards a tap to each action in actionsToExecute, in list order, passing the same gesture to
 * every one.
 */
using UnityEngine;
using System.Collections.Generic;

public class MLPMapInteractableElementGenericList : MLPMapInteractableElementGeneric
{
    public List<ActionMLPMapInteractableElementGeneric> actionsToExecute;
    

    public override void ExecuteAction( TapGesture gesture)
    {
        foreach (var item in actionsToExecute)
        {
            item.ExecuteAction(gesture);
        }
    }
}
