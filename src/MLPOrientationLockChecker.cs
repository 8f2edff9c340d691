using UnityEngine;

/// <summary>
/// Checks at start whether the device locks the screen's rotation. A standalone player has no
/// rotation lock, so the orientation is left to the screen's size (GM3OrientationManager).
/// </summary>
public class MLPOrientationLockChecker : Singleton<MLPOrientationLockChecker>
{
	public bool IsRotationLocked { get; protected set; }

	public void Init()
	{
		IsRotationLocked = false;
		Debug.Log("[MLPOrientationLockChecker] Orientation: " + Singleton<GM3OrientationManager>.Instance.CurrentOrientation);
	}
}
