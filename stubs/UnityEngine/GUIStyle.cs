// Stand-in for Unity's engine (UnityEngine): how debug GUI text looks, kept as plain state.
namespace UnityEngine
{
	public class GUIStyle
	{
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle()
		{
		}

		/// <summary>A style named after one of the skin's styles ("box", "button"...).</summary>
		public GUIStyle(string styleName)
		{
		}
	}
}
