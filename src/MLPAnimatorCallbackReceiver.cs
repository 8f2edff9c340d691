using System;
using UnityEngine;

/// <summary>
/// Base of the objects told by an animator (through a UIAnimationListener) when an animation state
/// is updated or finished. The callbacks are one-shot: each is cleared before it is called, so a
/// callback may set a new one for the next animation.
/// </summary>
public class MLPAnimatorCallbackReceiver : MonoBehaviour
{
	#region Callbacks

	public Action<MLPAnimatorCallbackReceiver> AnimationFinishedCallback;

	public Action<MLPAnimatorCallbackReceiver> AnimationUpdatedCallback;

	#endregion

	#region Animator events

	public virtual void OnAnimationFinishedCallback(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Action<MLPAnimatorCallbackReceiver> callback = AnimationFinishedCallback;
		AnimationFinishedCallback = null;

		if (callback != null)
		{
			callback(this);
		}
	}

	public virtual void OnAnimationUpdatedCallback(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Action<MLPAnimatorCallbackReceiver> callback = AnimationUpdatedCallback;
		AnimationUpdatedCallback = null;

		if (callback != null)
		{
			callback(this);
		}
	}

	#endregion
}
