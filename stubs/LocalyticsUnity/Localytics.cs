// Stand-in for the Localytics analytics SDK (LocalyticsUnity): each call is logged.
using System.Collections.Generic;

namespace LocalyticsUnity
{
	public static class Localytics
	{
		public enum ProfileScope
		{
			Application
		}

		private static bool loggingEnabled;
		private static double sessionTimeoutInterval;

		public static bool LoggingEnabled
		{
			get { return loggingEnabled; }
			set
			{
				loggingEnabled = value;
				Log("LoggingEnabled = " + value);
			}
		}

		public static double SessionTimeoutInterval
		{
			get { return sessionTimeoutInterval; }
			set
			{
				sessionTimeoutInterval = value;
				Log("SessionTimeoutInterval = " + value);
			}
		}

		public static void RegisterForAnalyticsEvents()
		{
			Log("RegisterForAnalyticsEvents");
		}

		public static void RegisterForMessagingEvents()
		{
			Log("RegisterForMessagingEvents");
		}

		public static void OpenSession()
		{
			Log("OpenSession");
		}

		public static void Upload()
		{
			Log("Upload");
		}

		public static void TagEvent(string eventName, Dictionary<string, string> attributes, long customerValueIncrease)
		{
			Log("TagEvent " + eventName + " " + MiniJsonExtensions.toJson(attributes) + " " + customerValueIncrease);
		}

		public static void TagScreen(string screen)
		{
			Log("TagScreen " + screen);
		}

		public static void SetProfileAttribute(string attributeName, string attributeValue, ProfileScope scope)
		{
			Log("SetProfileAttribute " + attributeName + " = " + attributeValue + " (" + scope + ")");
		}

		private static void Log(string message)
		{
			UnityEngine.Debug.Log("[Localytics] " + message);
		}
	}
}
