/*
 * Shows and hides one message object. Guards stop repeated show or hide calls, and an event is
 * raised on each real change. Start caches the message's Text and hides the object. ShowController
 * clears the text before showing, so ShowMessage must come after it for the text to stay.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessageController : MonoBehaviour
{
	public bool isShowed = false;
	public MLPMessageType type;
	public GameObject currentMessageGO;

	public event System.Action messageShowed;
	public event System.Action messageHided;

	// Components
	protected Text messageText;

	#region LIFE CYCLE
	// Use this for initialization
	private void Start()
	{
		if (currentMessageGO != null)
		{
			messageText = currentMessageGO.GetComponentInChildren<Text>();
			currentMessageGO.SetActive(false);
		}
	}
	#endregion

	public void ShowMessage(string message)
	{
		if (messageText != null)
		{
			messageText.text = message;
		}
	}

	public void ShowController()
	{
		if (isShowed) return;

		// Because of the guard above, the flip always sets the flag to true here.
		isShowed = !isShowed;

		ResetControllers();

		// Subscribers run before the object is activated. On hide, the event runs after
		// deactivation.
		if (messageShowed != null) messageShowed();

		if (currentMessageGO != null) currentMessageGO.SetActive(true);
	}

	public void HideController()
	{
		if( !isShowed ) return;

		isShowed = !isShowed;

		if (currentMessageGO != null) currentMessageGO.SetActive(false);
		if (messageHided != null) messageHided();
	}

	public void ResetControllers()
	{
		if (messageText != null)
		{
			messageText.text = string.Empty;
		}
	}
}
