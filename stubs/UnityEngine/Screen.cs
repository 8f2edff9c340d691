// Stand-in for Unity's engine (UnityEngine): the device screen, a portrait phone by default; the host may set its size.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
		public static float dpi = 420f;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}
}
