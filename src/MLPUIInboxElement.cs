using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One request of the inbox: who sent it, and a toggle to select it.
/// </summary>
public class MLPUIInboxElement : MLPUIScrollElementController<MLPInboxElementData>
{
	public Text NameText;

	public override void Init(MLPInboxElementData data)
	{
		base.Init(data);

		if (NameText != null && data != null && data.Request != null && data.Request.Player != null)
		{
			NameText.text = data.Request.Player.FirstName;
		}
	}
}
