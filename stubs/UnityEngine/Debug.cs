// Stand-in for Unity's engine (UnityEngine): the console log. Logs go to standard output ("[Log] "), warnings and
// errors to standard error; the setting UNITY_LOG=0 silences plain logs.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return false; }
		}

		static void Write(bool error, string prefix, object message)
		{
			string text = prefix + (message == null ? "Null" : message.ToString());
			if (error)
			{
				Console.Error.WriteLine(text);
			}
			else if (Environment.GetEnvironmentVariable("UNITY_LOG") != "0")
			{
				Console.Out.WriteLine(text);
			}
		}

		public static void Log(object message)
		{
			Write(false, "[Log] ", message);
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Log(string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Write(true, "[Warning] ", message);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			LogWarning(string.Format(format, args));
		}

		public static void LogError(object message)
		{
			Write(true, "[Error] ", message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			LogError(string.Format(format, args));
		}

		public static void LogException(Exception exception)
		{
			Write(true, "[Exception] ", exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}
	}
}
