/*
 * Pop-up whose OnEnable only calls Init, without calling the base OnEnable.
 */
using UnityEngine;

public class MLPUIEndGamePopUp : MLPUIManager
{
	protected override void OnEnable ()
	{
		Init ();
	}
}
