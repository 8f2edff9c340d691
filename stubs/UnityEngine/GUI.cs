// Stand-in for Unity's engine (UnityEngine): immediate-mode debug GUI. Nothing is drawn and nothing is ever pressed (OnGUI is not run by the loop).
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
