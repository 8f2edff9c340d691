/*
 * Relays pause-screen button presses: two methods fire dismiss triggers on the animator, and
 * Dismiss closes the linked pause popup with true. Each method does nothing if its reference is
 * missing.
 */
using UnityEngine;

public class PauseRainbow : MonoBehaviour
{
    public Animator anim;
    public MLPUIPausePopUp pausePopup;
    
    public void QuitPauseButton()
    {
        if (anim != null)
        {
            anim.SetTrigger("PauseDismiss");
        }
    }

    public void QuitPauseBoard()
    {
        if (anim != null)
        {
            anim.SetTrigger("PauseDismissBoard");
        }
    }

    public void Dismiss()
    {
        if (pausePopup != null)
        {
            pausePopup.Dismiss(true);
        }
    }
}
