/*
 * Passes an Animator's finished and updated callbacks on as C# events, with this receiver as the
 * first argument, so other code can subscribe without deriving from the base class. The base
 * handling runs before the event is raised.
 */
using System;
using UnityEngine;

public class MLPAnimatorController : MLPAnimatorCallbackReceiver
{
    #region Events

    public event Action<MLPAnimatorCallbackReceiver, Animator, AnimatorStateInfo, int> OnAnimationFinished;

    public event Action<MLPAnimatorCallbackReceiver, Animator, AnimatorStateInfo, int> OnAnimationUpdated;


    #endregion

    
    #region Callbacks

    public override void OnAnimationFinishedCallback(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The base callback runs first, so any handling the base class does is in place before
        // subscribers see the event.
        base.OnAnimationFinishedCallback(animator, stateInfo, layerIndex);

        // A null check is needed because raising an event with no subscribers would throw.
        if (OnAnimationFinished != null)
        {
            OnAnimationFinished(this, animator, stateInfo, layerIndex);
        }
    }

    public override void OnAnimationUpdatedCallback(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnAnimationUpdatedCallback(animator, stateInfo, layerIndex);

        if (OnAnimationUpdated != null)
        {
            OnAnimationUpdated(this, animator, stateInfo, layerIndex);
        }
    }

    #endregion
    
}
