/*
 * Hides its own object once TimeToDisappear seconds pass after being enabled, or when tapped;
 * GoToLegalAdvice opens a privacy-policy page in the browser.
 */
using UnityEngine;

public class MLPLegalAdviceButton : MonoBehaviour
{
    protected float CurrentTime;
    public float TimeToDisappear = 5;

    #region MonoBehaviour
    private void OnEnable()
    {
        // Reset on every enable, so each time the object is shown the countdown starts again.
        CurrentTime = 0;
    }

    private void Update()
    {
        CurrentTime += Time.deltaTime;
        if (CurrentTime >= TimeToDisappear)
        {
            Disappear();
        }
    }

    private void OnTap(TapGesture gesture)
    {
        Disappear();
    }
    #endregion MonoBehaviour

    public void GoToLegalAdvice()
    {
        Application.OpenURL("http://www.studio.example/help/privacy-policy-3/");
    }

    protected void Disappear()
    {
        gameObject.SetActive(false);
    }
}
