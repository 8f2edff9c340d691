/*
 * Opens and closes the in-game settings menu. Showing activates MenuContent, fires the
 * DisplaySettings trigger and disables the TouchCamera2 so the board stops taking touches; hiding
 * fires a dismiss trigger and leaves the actual hide to AnimationFinishedCallback.
 */
using UnityEngine;

public class MLPHudSettingsController : MLPUIManager
{
	public RectTransform MenuContent;

	protected bool IsShowed = false;

	protected TouchCamera2 touchCamera;

	public override void Init()
	{
		base.Init();

		touchCamera = GameObject.FindObjectOfType<TouchCamera2>();

		// This runs before animator is fetched below, so its trigger fires only if animator was
		// already set; the hide callback is installed either way.
		this.HideMenuByButton();

		animator = GetComponent<Animator>();
	}

	public void ShowMenuAction()
	{
		touchCamera = GameObject.FindObjectOfType<TouchCamera2>();

		// IsShowed keeps a second tap from firing the show animation again.
		if (!IsShowed)
		{
			ShowMenu();
		}
	}

	public void SettingAction(int settingId)
	{
		switch (settingId)
		{
			case 0:

				break;

			case 1:

				break;

			case 2:

				break;

			case 3:

				break;

			default:

				break;
		}

		Debug.Log("[MLPHudSettingsController] Setting selected: " + settingId);
	}

	protected void ShowMenu()
	{
		Debug.Log("[MLPHudSettingsController] Showing Menu");

		if (MenuContent != null)
		{
			MenuContent.gameObject.SetActive(true);

			if (animator != null)
			{
				animator.SetTrigger("DisplaySettings");
			}
			
			if (touchCamera != null)
			{
				touchCamera.enabled = false;
			}
			
			IsShowed = true;
		}
	}

	protected void HideMenu()
	{
		Debug.Log("[MLPHudSettingsController] Hiding Menu");

		if (MenuContent != null)
		{
			MenuContent.gameObject.SetActive(false);
			
			if (touchCamera != null)
			{
				touchCamera.enabled = true;
			}
			
			IsShowed = false;
		}
	}

	public void HideMenuByButton()
	{
		if (animator != null)
		{
			animator.SetTrigger("DismissButton");
		}

		// HideMenu runs only when this callback is invoked, so IsShowed stays true until then.
		AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager) {
			HideMenu();
		};
	}

	public void HideMenuByBoard()
	{
		if (animator != null)
		{
			animator.SetTrigger("DismissBoard");
		}

		AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager) {
			HideMenu();
		};
	}
}
