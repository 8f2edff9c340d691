// Stand-in for Unity's engine (UnityEngine): the running player (scene loading, data folder, platform, quitting).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>The folder of the setting UNITY_PERSISTENT_DATA_PATH, or one under the system's temporary folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Path.GetTempPath(), "mlp-puzzle-adventure");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string version
		{
			get { return "1.0"; }
		}

		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows())
				{
					return RuntimePlatform.WindowsPlayer;
				}
				return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		/// <summary>Reachable only when downloads are served (the setting WWW_MAP); offline otherwise.</summary>
		public static NetworkReachability internetReachability
		{
			get
			{
				return string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WWW_MAP")) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		public static int targetFrameRate { get; set; }

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		/// <summary>Sends OnApplicationQuit to the running scripts.</summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			PlayerLoop.Broadcast("OnApplicationQuit");
		}

		#region Scenes

		public static int loadedLevel
		{
			get { return PlayerLoop.loadedLevel; }
		}

		/// <summary>Loads scene index at the end of the current frame (at once between frames).</summary>
		public static void LoadLevel(int index)
		{
			PlayerLoop.LoadScene(index);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return new AsyncOperation(delegate { PlayerLoop.LoadScene(index); });
		}

		#endregion
	}
}
