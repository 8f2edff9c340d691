using System;
using UnityEngine;

/// <summary>
/// Follows the screen's orientation (from its width and height) and tells the game when it changes.
/// </summary>
public class GM3OrientationManager : Singleton<GM3OrientationManager>
{
	public event Action<GM3ScreenOrientation> OnOrientationChanged;

	protected GM3ScreenOrientation currentOrientation = GM3ScreenOrientation.None;

	public GM3ScreenOrientation CurrentOrientation
	{
		get
		{
			if (currentOrientation == GM3ScreenOrientation.None)
			{
				currentOrientation = GetScreenOrientation();
			}
			return currentOrientation;
		}
	}

	protected void Update()
	{
		GM3ScreenOrientation screenOrientation = GetScreenOrientation();
		if (screenOrientation != CurrentOrientation)
		{
			currentOrientation = screenOrientation;
			if (OnOrientationChanged != null)
			{
				OnOrientationChanged(currentOrientation);
			}
		}
	}

	protected GM3ScreenOrientation GetScreenOrientation()
	{
		return Screen.width > Screen.height ? GM3ScreenOrientation.Landscape : GM3ScreenOrientation.Portrait;
	}
}
