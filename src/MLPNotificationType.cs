/// <summary>
/// Kind of a local notification (see MLPNotificationData).
/// </summary>
public enum MLPNotificationType
{
}
