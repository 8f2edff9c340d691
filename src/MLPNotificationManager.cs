using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's local notifications: scheduled on the phone while the player has them on.
/// </summary>
public class MLPNotificationManager : Singleton<MLPNotificationManager>
{
	/// <summary>
	/// The notifications scheduled when the game starts.
	/// </summary>
	public List<MLPNotificationData> Notifications = new List<MLPNotificationData>();

	/// <summary>
	/// Notifications are on.
	/// </summary>
	public bool IsEnabled { get; set; }

	protected MLPNotificationManager()
	{
	}

	/// <summary>
	/// Takes the on/off from the player's settings and schedules the notifications.
	/// </summary>
	public void Init()
	{
		IsEnabled = CheckNotification();
		ChangeNotifications(IsEnabled);
	}

	/// <summary>
	/// Whether the player's settings have notifications on.
	/// </summary>
	public bool CheckNotification()
	{
		return Singleton<MLPPlayerManager>.Instance.GetSettings().NotificationsEnabled;
	}

	/// <summary>
	/// Turns the notifications on or off: saves the choice and schedules or cancels them.
	/// </summary>
	public void ChangeNotifications(bool enabled)
	{
		MLPSettingsData settings = Singleton<MLPPlayerManager>.Instance.GetSettings();
		if (settings.NotificationsEnabled != enabled)
		{
			settings.NotificationsEnabled = enabled;
			Singleton<MLPPlayerManager>.Instance.UpdateSettings(settings);
		}

		CancelAll();
		if (enabled)
		{
			foreach (MLPNotificationData notification in Notifications)
			{
				Schedule(notification);
			}
		}
	}

	protected void Schedule(MLPNotificationData notification)
	{
		Debug.Log("[MLPNotificationManager] Schedule " + notification.Type + " " + notification.Id + " in " + notification.Delay + " s: " + notification.Title + " - " + notification.Message);
	}

	protected void CancelAll()
	{
		Debug.Log("[MLPNotificationManager] Cancel all notifications");
	}
}
