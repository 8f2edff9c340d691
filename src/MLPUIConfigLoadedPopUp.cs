/*
 * Shows the config-loaded popup, hides its close button when the current build config forces an
 * update, and opens the store page from UpdateVersion.
 */
using UnityEngine;
using UnityEngine.UI;
using HOTween;

public class MLPUIConfigLoadedPopUp : MLPUIManager
{
	public GameObject CloseButton;
	
	#region UnityLifeCircle
	
	protected override void OnEnable ()
	{
		if(Singleton<MLPConfigManager>.Instance.CurrentBuildConfig.ForceUpdate && CloseButton != null)
		{
			CloseButton.SetActive(false);
		}
		
		base.OnEnable();
		
		Init();
	}
	
	public void UpdateVersion()
	{
		Application.OpenURL("https://store.example/apps/details?id=com.example.puzzlegame");
	}
	
	#endregion
}
