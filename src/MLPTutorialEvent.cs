using System;
using UnityEngine;

/// <summary>
/// A tutorial step on screen. It tells when it starts and when it ends; ended (or swapped for the other
/// orientation), it destroys itself.
/// </summary>
public class MLPTutorialEvent : MLPAnimatorCallbackReceiver
{
	#region Events

	public static event Action<MLPTutorialEvent> OnTutorialEventStarted;
	public static event Action<MLPTutorialEvent, bool> OnTutorialEventEnded;
	public static event Action<MLPTutorialEvent, bool> OnTutorialEventDestroyed;

	#endregion

	public MLPTutorialEventData Data;

	/// <summary>
	/// The step has been shown to its end.
	/// </summary>
	public bool Showed { get; protected set; }

	protected bool cancelNextSteps;

	#region Unity

	protected virtual void OnEnable()
	{
	}

	#endregion

	#region Event

	public void InitWith(MLPTutorialEventData data)
	{
		Data = data;
	}

	public int GetId()
	{
		return Data != null ? Data.Id : -1;
	}

	public int GetNextId()
	{
		return Data != null ? Data.NextId : -1;
	}

	public virtual void StartEvent()
	{
		Showed = false;
		cancelNextSteps = false;
		gameObject.SetActive(true);

		if (OnTutorialEventStarted != null)
		{
			OnTutorialEventStarted(this);
		}
	}

	/// <summary>
	/// Hides the step without ending it; StartEvent shows it again.
	/// </summary>
	public void PauseEvent()
	{
		gameObject.SetActive(false);
	}

	public void EndEvent(bool cancelNextSteps)
	{
		EndEvent(cancelNextSteps, false);
	}

	/// <summary>
	/// Ends the step; forOrientationChange: it is only swapped for the other orientation's prefab.
	/// </summary>
	public void EndEvent(bool cancelNextSteps, bool forOrientationChange)
	{
		this.cancelNextSteps = cancelNextSteps;

		if (forOrientationChange)
		{
			DestroyForOrientationChanged();
		}
		else
		{
			End();
		}
	}

	/// <summary>
	/// The step is over: tells it and destroys it.
	/// </summary>
	public virtual void End()
	{
		Showed = true;

		if (OnTutorialEventEnded != null)
		{
			OnTutorialEventEnded(this, cancelNextSteps);
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Sets the step's message key (null keeps the one of its data).
	/// </summary>
	public virtual void SetMessage(string messageKey = null)
	{
		if (messageKey != null)
		{
			Data.Message = messageKey;
		}
	}

	public virtual void DestroyForOrientationChanged()
	{
		if (OnTutorialEventDestroyed != null)
		{
			OnTutorialEventDestroyed(this, cancelNextSteps);
		}

		Destroy(gameObject);
	}

	#endregion
}
