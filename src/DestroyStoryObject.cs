/*
 * Starts removing a story object by firing the "destroy" trigger on the first Animator found on
 * this object or its children; subclasses can replace this, and nothing happens when there is no
 * Animator.
 */
using UnityEngine;

public class DestroyStoryObject : MonoBehaviour
{
    public virtual void DestroyMe()
    {
        Animator animator = this.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetTrigger("destroy");
        }
    }
}
