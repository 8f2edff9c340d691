// Stand-in for Unity's engine (UnityEngine): immediate-mode debug GUI. OnGUI runs each frame after LateUpdate; nothing is drawn and nothing is ever pressed.
namespace UnityEngine
{
	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return false;
		}
	}
}
