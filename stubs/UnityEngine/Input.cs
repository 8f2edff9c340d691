// Stand-in for Unity's engine (UnityEngine): touches, mouse and keys as plain state the host may set; nothing is pressed by default.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition = Vector3.zero;

		/// <summary>The fingers on the screen this frame.</summary>
		public static Touch[] touches = new Touch[0];

		/// <summary>True on the frame the key went down: the host sets it before a frame and clears it after.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static void SetKeyDown(KeyCode key, bool down)
		{
			if (down)
			{
				keysDown.Add(key);
			}
			else
			{
				keysDown.Remove(key);
			}
		}
	}
}
