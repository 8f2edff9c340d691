// Stand-in for Unity's engine (UnityEngine): the simulated clock the player loop advances.
namespace UnityEngine
{
	public static class Time
	{
		public static float time
		{
			get { return PlayerLoop.time; }
		}

		public static float deltaTime
		{
			get { return PlayerLoop.deltaTime; }
		}

		public static float unscaledTime
		{
			get { return PlayerLoop.unscaledTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return PlayerLoop.unscaledDeltaTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return PlayerLoop.unscaledTime; }
		}

		public static float timeScale
		{
			get { return PlayerLoop.timeScale; }
			set { PlayerLoop.timeScale = value; }
		}

		public static int frameCount
		{
			get { return PlayerLoop.frameCount; }
		}

		public static float fixedDeltaTime
		{
			get { return PlayerLoop.FrameStep; }
		}
	}
}
