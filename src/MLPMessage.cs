/*
 * A base message view that turns its GameObject on in Show and off in Hide. If AutoHide is set, it
 * hides itself after AutoHideDelayInSeconds. Show points the first child Canvas at the
 * MLPUICamera's camera, passes Message to an overridable text hook, and starts the timer.
 */
using UnityEngine;using System.Collections;

public class MLPMessage : MonoBehaviour
{
	public MLPMessageType Type;
	public string Message;
	public bool AutoHide;
	public float AutoHideDelayInSeconds = 3;
	protected bool showed;
	protected float delayTime;

	protected virtual void Update()
	{
		if (showed && AutoHide)
		{
			float elapsedTime = Time.deltaTime;
			delayTime += elapsedTime;
			
			// The timer adds Time.deltaTime each frame. With the default of 3 seconds at 60 fps,
			// the message hides after about 180 frames.
			if (delayTime >= AutoHideDelayInSeconds)
			{
				Hide();
			}
		}
	}
	
	public virtual void Show()
	{
		SetCamera();
		ChangeMessageText(Message);
		gameObject.SetActive(true);
		NotifyMessageShowed();
	}
	
	public virtual void Hide()
	{
		Reset();
		gameObject.SetActive(false);
		NotifyMessageHidden();
	}
	
	protected virtual void ChangeMessageText(string newMessageText)
	{
	}
		
	protected virtual void NotifyMessageShowed()
	{
		delayTime = 0;
		showed = true;
	}
	
	protected virtual void NotifyMessageHidden()
	{
		Reset();
	}

	protected virtual void DestroyMessage()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Reset also clears AutoHide, so a reused message must set AutoHide again before Show.
	/// </summary>
	protected virtual void Reset()
	{
		showed = false;
		AutoHide = false;
		delayTime = 0;
	}

	protected Canvas SetCamera()
	{
		Canvas result = null;
		
		Canvas[] canvases = GetComponentsInChildren<Canvas>();
		if (canvases != null && canvases.Length > 0)
		{
			result = canvases[0];
			
			Camera camera = null;
			MLPUICamera uicam = FindObjectOfType<MLPUICamera>();
			if (uicam != null)
			{
				camera = uicam.GetComponent<Camera>();
			}
			// If no MLPUICamera exists, worldCamera is set to null.
			result.worldCamera = camera;
		}
		
		return result;
	}
}
