/*
 * On tap, fires the animator trigger named triggerToThrow on the first child Animator. If
 * timeToDismiss is positive, it also schedules Dismiss, which raises the destroyed-object event
 * and then deactivates and destroys objectToDismiss.
 */
using UnityEngine;

public class MLPMapInteractableElementGenericThrowTrigger : MLPMapInteractableElementGeneric
{
    public GameObject objectToDismiss;
    public string triggerToThrow;
    public float timeToDismiss = -1;

    public override void ExecuteAction(TapGesture gesture)
    {
        // Zero or the default of -1 means this component never removes objectToDismiss.
        if (timeToDismiss > 0)
        {
            this.Invoke("Dismiss", timeToDismiss);
        }
        
        Animator animator =  this.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetTrigger(triggerToThrow);
        }
    }

    public void Dismiss()
    {
        if (objectToDismiss != null)
        {
            // The event is raised before the object goes away, so listeners can still reach it.
            this.RaiseOnDestroyedObject();
            objectToDismiss.SetActive(false);
            Destroy(objectToDismiss.gameObject);
        }
    }
}
