// Stand-in for Unity's engine (UnityEngine): automatic-layout debug GUI. Nothing is drawn and nothing is ever pressed.
namespace UnityEngine
{
	public static class GUILayout
	{
		public static void BeginVertical()
		{
		}

		public static void EndVertical()
		{
		}

		public static bool Button(string text)
		{
			return false;
		}
	}
}
