/*
 * Shows the number of stars needed to unlock a locked map base, with negative values shown as 0.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class MLPVerticalMapLockController : MonoBehaviour {
    public Text StarsCounter;

    public void Init(int minStarsToUnlock)
    {
        if (minStarsToUnlock < 0)
        {
            minStarsToUnlock = 0;
        }

        if(StarsCounter != null) {
            StarsCounter.text = minStarsToUnlock.ToString();
        }
    }
}
