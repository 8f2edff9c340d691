/*
 * Gets the Animator on Awake; Action turns it back on and fires the "Action" trigger, and does
 * nothing when there is no Animator.
 */
using UnityEngine;

public class MLPStarImageController : MonoBehaviour
{
    protected const string TRIGGER_ACTION = "Action";
    
    protected Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }    

    public void Action()
    {
        if (animator != null)
        {
            animator.enabled = true;
            animator.SetTrigger(TRIGGER_ACTION);
        }
    }
}
