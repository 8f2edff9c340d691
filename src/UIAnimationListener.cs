using UnityEngine;

/// <summary>
/// Animator state behaviour that forwards the end and the updates of its state to the
/// receiver of type T found on the animator's GameObject (or above it).
/// </summary>
public class UIAnimationListener<T> : StateMachineBehaviour where T : MLPAnimatorCallbackReceiver
{
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		T receiver = GetReceiver(animator);
		if (receiver != null)
		{
			receiver.OnAnimationUpdatedCallback(animator, stateInfo, layerIndex);
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		T receiver = GetReceiver(animator);
		if (receiver != null)
		{
			receiver.OnAnimationFinishedCallback(animator, stateInfo, layerIndex);
		}
	}

	protected T GetReceiver(Animator animator)
	{
		T receiver = null;
		if (animator != null)
		{
			receiver = animator.GetComponent<T>();
			if (receiver == null)
			{
				receiver = animator.GetComponentInParent<T>();
			}
		}

		return receiver;
	}
}
